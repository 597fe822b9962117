/// <summary>
/// Flags that live as long as the app runs and are never saved.
/// </summary>
public class CommonVariables
{
    private static CommonVariables instance;

    public bool IsFirstOpen { get; set; } = true;

    public static CommonVariables Instance => instance ?? (instance = new CommonVariables());
}
