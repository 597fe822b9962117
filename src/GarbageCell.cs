/// <summary>
/// Throws away whatever is dropped on it.
/// </summary>
public class GarbageCell : DragAndDropCell
{
    private void Start()
    {
        GamePlayController.Instance.GarbageCell = this;
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        // The drag is ended before the item goes back to its pool, since a disabled item skips
        // its own end of drag.
        DragAndDropItem.isDropped = true;
        draggedItem.EndDragJob();
        draggedItem.RemoveTheItem();
        return true;
    }
}
