/// <summary>
/// Locks only rollable plates that have not been rolled. Its empty CheckToUnlock means item
/// placement never unlocks them here.
/// </summary>
public class RollablePlateLockCell : PlateLockCell
{
	protected override bool CanAcceptItem(DragAndDropItem draggedItem)
	{
		return base.CanAcceptItem(draggedItem) && draggedItem.RootTransform.GetComponentInChildren<RollablePlateCell>() != null && !draggedItem.RootTransform.GetComponentInChildren<RollablePlateCell>().rolled;
	}

	protected override void CheckToUnlock()
	{
	}
}
