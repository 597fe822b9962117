/// <summary>
/// Accepts only prepared items whose isPrepared flag is set, then applies the base holder checks.
/// </summary>
public class PrepCondItemHolderCell : ItemHolderCell
{
	protected override bool CanAcceptItem(DragAndDropItem draggedItem)
	{
		return draggedItem is PreparedItem && (draggedItem as PreparedItem).isPrepared && base.CanAcceptItem(draggedItem);
	}
}
