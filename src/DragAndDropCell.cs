using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of every drop target: DragAndDropItem asks the hovered cell to place the dragged item,
/// and the cell the item came from is flushed once the item has landed elsewhere.
/// </summary>
public class DragAndDropCell : MonoBehaviour, ITutorialize
{
    public enum CellType
    {
        DragAndDrop,
        UnlimitedSource,
        Disabled
    }

    public CellType cellType;

    public UnityEvent OnItemDroppedForAnimation = new UnityEvent();

    protected Transform rootTransform;
    public Transform RootTransform => rootTransform;

    protected bool raycastLock;
    public bool RaycastLock { get => raycastLock; set => raycastLock = value; }

    private const float HOVER_SCALE = 1.1f;

    private Image image;
    private Vector3 initialScale;

    protected virtual void Awake()
    {
        // The cell and the items it holds are siblings under one root.
        rootTransform = transform.parent;
        image = GetComponent<Image>();
        initialScale = transform.localScale;
    }

    protected virtual void OnEnable()
    {
        GameTutorialManager.OnTutorialize += StartOrEndTutorial;
    }

    protected virtual void OnDisable()
    {
        GameTutorialManager.OnTutorialize -= StartOrEndTutorial;
    }

    public void MakeRaycast(bool makeIt)
    {
        if (!raycastLock && image != null)
        {
            image.raycastTarget = makeIt;
        }
    }

    public virtual bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        ArrangeTransformSettings(draggedItem.RootTransform, rootTransform);
        draggedItem.OnPlaceItemSound();
        DragAndDropItem.isDropped = true;
        return true;
    }

    public virtual void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
    {
        draggedItemTransform.SetParent(parentTransform, false);
        draggedItemTransform.localPosition = Vector3.zero;
        DragAndDropItem item = draggedItemTransform.GetComponentInChildren<DragAndDropItem>();
        // A dragged item was scaled for the hand; it rests at its own size again.
        if (item != null && item.RootTransform == draggedItemTransform)
        {
            item.SetInitialScale(1f);
        }
    }

    /// <summary>
    /// Called on the cell an item was taken from once that item was dropped elsewhere: the empty
    /// cell takes drops again.
    /// </summary>
    public virtual void Flushed()
    {
        MakeRaycast(makeIt: true);
    }

    /// <summary>
    /// The source cell stops taking raycasts while its item is away, so letting go over it is a
    /// return to the cell, not a drop that would flush it.
    /// </summary>
    public void OnItemPicked()
    {
        MakeRaycast(makeIt: false);
    }

    public void OnPointerEnter()
    {
        OnPointerEnterScaleJobs();
    }

    public void OnPointerExit()
    {
        OnPointerExitJobs();
    }

    public void OnDrop()
    {
        DragAndDropItem item = DragAndDropItem.draggedItem;
        if (item != null && PlaceItemForCells(item))
        {
            OnItemDroppedForAnimation.Invoke();
            // A cell that swapped the item has already ended the drag and told the tutorial.
            if (DragAndDropItem.draggedItem != null)
            {
                GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemDropped, item.RootTransform.gameObject, rootTransform.gameObject);
            }
        }
    }

    protected virtual void OnPointerEnterScaleJobs()
    {
        transform.localScale = initialScale * HOVER_SCALE;
    }

    protected virtual void OnPointerExitJobs()
    {
        transform.localScale = initialScale;
    }

    /// <summary>
    /// Drop targets stay open during a tutorial, as the items lock themselves; a tap board overrides
    /// this to block the boards of other slots.
    /// </summary>
    public virtual void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
    }
}
