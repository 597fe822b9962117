/// <summary>
/// Plain holder: takes one item while empty.
/// </summary>
public class ItemHolderCell : DragAndDropCell
{
    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        return CanAcceptItem(draggedItem) && base.PlaceItemForCells(draggedItem);
    }

    protected virtual bool CanAcceptItem(DragAndDropItem draggedItem)
    {
        return rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0;
    }
}
