/// <summary>
/// Lock cell that holds a plate until every location on it is filled.
/// </summary>
public class PlateLockCell : LockCell
{
	private PlateCell plateCell;

	public override bool PlaceItemForCells(DragAndDropItem draggedItem)
	{
		if (CanAcceptItem(draggedItem) && base.PlaceItemForCells(draggedItem))
		{
			plateCell = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
			// Subscribes after a successful placement; CheckToUnlock removes the subscription once
			// the plate unlocks, at once for a plate placed already full.
			plateCell.OnItemPlaced += CheckToUnlock;
			CheckToUnlock();
			return true;
		}
		return false;
	}

	protected override bool CanAcceptItem(DragAndDropItem draggedItem)
	{
		return base.CanAcceptItem(draggedItem) && draggedItem.RootTransform.GetComponentInChildren<PlateCell>() != null;
	}

	protected virtual void CheckToUnlock()
	{
		if (plateCell.LocationHolderManager.GetRemainingItemCount() <= 0)
		{
			UnlockItem(plateCell.RootTransform.GetComponentInChildren<DragAndDropItem>());
			plateCell.OnItemPlaced -= CheckToUnlock;
			plateCell = null;
		}
	}
}
