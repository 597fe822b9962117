/// <summary>
/// Cell that locks a placed item where it is until the subclass's condition unlocks it.
/// </summary>
public class LockCell : DragAndDropCell
{
    public SlotType slotType;

    /// <summary>
    /// The item is locked only if the base cell actually took it; a refused drop leaves the item
    /// free.
    /// </summary>
    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        if (base.PlaceItemForCells(draggedItem))
        {
            LockItem(draggedItem);
            return true;
        }
        return false;
    }

    protected virtual bool CanAcceptItem(DragAndDropItem draggedItem)
    {
        return rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0;
    }

    protected virtual void LockItem(DragAndDropItem draggedItem)
    {
        draggedItem.MakeRaycast(false);
        draggedItem.RaycastLock = true;
    }

    /// <summary>
    /// Undoes LockItem's two steps in reverse order: it clears the lock before turning raycasts
    /// back on. It then reports the item to the tutorial, which may count it as the current step's
    /// item.
    /// </summary>
    protected virtual void UnlockItem(DragAndDropItem draggedItem)
    {
        draggedItem.RaycastLock = false;
        draggedItem.MakeRaycast(true);
        GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemUnlocked, draggedItem.RootTransform.gameObject);
    }
}
