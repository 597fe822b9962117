/// <summary>
/// Read-only switches for testing and tutorial behaviour, fixed by the field initializers. The
/// values can only be changed by editing this class, because no property has a setter.
/// </summary>
public static class TesterOptions {
	private static bool unlockTheLevels = false;
	private static bool isTestActive = true;
	private static bool isTutorialActive = true;
	private static bool lessCustomer = true;
	private static bool takeUnlockedItemsFromTable = true;
	public static bool TakeUnlockedItemsFromTable
	{
		get {
			return takeUnlockedItemsFromTable;
		}
	}
	public static bool IsTestActive
	{
		get {
			return isTestActive;
		}
	}
	public static bool LessCustomer
	{
		get {
			return lessCustomer;
		}
	}
	public static bool IsTutorialActive
	{
		get {
			return isTutorialActive;
		}
	}
	public static bool UnlockTheLevels
	{
		get {
			return unlockTheLevels;
		}
	}
}
