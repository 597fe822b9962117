/// <summary>
/// A screen shown over the current one.
/// </summary>
public class PopUpMenu : MenuScreen
{
}
