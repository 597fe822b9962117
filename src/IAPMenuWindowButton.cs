/// <summary>
/// Button that plays the click sound and opens the in-app window on the tab of its menuType.
/// </summary>
public class IAPMenuWindowButton : ButtonType
{
    public IAPMenuType menuType;

    public IAPMenuWindowButton()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        IAPMenuManager.Instance.DisplayIAPWindow(menuType);
    }
}
