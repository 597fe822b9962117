using System;

/// <summary>
/// The developer cheats; each is read only while a Cheater is active.
/// </summary>
[Serializable]
public class CheaterOptions
{
    public bool EnableLessCustomer;
    public bool EnableTutorial;
    public bool EnableRemovalOfUnlockedItems;
    public bool NextButtonChanged;
    public bool EnableExpUnlock;
    public bool EnableEarnMore;
}
