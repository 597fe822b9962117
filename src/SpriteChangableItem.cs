/*
 * Draggable item whose Image sprite follows its state: the initial sprite while resting,
 * inHandSprite during a drag, and readyToServeSprite after a drop or when created for an order.
 * Awake records the inspector sprites and OnEnable restores them, undoing SetSpriteIndex changes.
 * BeginDragJob saves the current sprite so a failed drop can return to it, and CloneTheDraggedItem
 * spawns a replacement into the ingredient cell the item came from.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems; // Required when using Event data.
using UnityEngine.Serialization;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Garnorex.Analytics;

public class SpriteChangableItem : DragAndDropItem
{
    public Sprite InitialSprite;
    [HideInInspector] public Sprite InitialInHandSprite, InitialReadyToServeSprite;
    [PropertyOrder(1)] public Sprite inHandSprite;
    [PropertyOrder(5)]
    [FormerlySerializedAs("preparedSprite")]
    [FormerlySerializedAs("onPlateSprite")]
    [FormerlySerializedAs("inPlateSprite")]
    [FormerlySerializedAs("cookedSprite")]
    public Sprite readyToServeSprite;
    [PropertyOrder(6)] public Sprite[] additionalServeSprites;
    protected Sprite beforeDragSprite;
    int spriteIndex;

    protected override void Awake()
    {
        base.Awake();
        if (InitialSprite == null)
        {
            // Without an inspector sprite, whatever the Image already shows becomes the initial
            // sprite.
            InitialSprite = GetComponent<Image>().sprite;
            ChangeImage(this.InitialSprite);
        }
        this.InitialInHandSprite = this.inHandSprite;
        this.InitialReadyToServeSprite = this.readyToServeSprite; ;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ChangeImage(this.InitialSprite);
        this.inHandSprite = this.InitialInHandSprite;
        this.readyToServeSprite = this.InitialReadyToServeSprite; ;
    }

    public void ChangeImage(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
    }

    protected override void BeginDragJob(PointerEventData eventData)
    {
        base.BeginDragJob(eventData);
        // Captured before switching to the in-hand sprite; ChangeSpriteOnEndDrag restores it when
        // the drop fails.
        this.beforeDragSprite = this.GetComponent<Image>().sprite;
        ChangeImage(this.inHandSprite);
    }

    public override void EndDragJob()
    {
        // The sprite is chosen from the inherited isDropped flag before base.EndDragJob runs.
        ChangeSpriteOnEndDrag(isDropped);
        base.EndDragJob();
    }

    public virtual void ChangeSpriteOnEndDrag(bool isDropped)
    {
        if (isDropped)
        {
            ChangeImage(readyToServeSprite);
        }
        else
        {
            ChangeImage(beforeDragSprite);
        }
    }
    public override void CreatedInCustomerOrderJobs()
    {
        base.CreatedInCustomerOrderJobs();
        ChangeImage(readyToServeSprite);
        // White clears any tint or lowered alpha, such as the alpha 0 set on an item during a
        // pour.
        GetComponent<Image>().color = Color.white;
    }
    public virtual bool SetSpriteIndex(int index)
    {
        // With three serve sprites only 0 to 2 succeed; -1 or 3 fail and leave readyToServeSprite
        // unchanged.
        if (index >= 0 && index < additionalServeSprites.Length)
        {
            spriteIndex = index;
            readyToServeSprite = additionalServeSprites[spriteIndex];
            return true;
        }
        return false;
    }

    protected override void CloneTheDraggedItem()
    {
        // A replacement is spawned only when the attached cell has an IngredientCell.
        if (DragAndDropItem.attachedCell.GetComponent<IngredientCell>() != null)
        {
            try
            {
                GameObject item = GamePlayController.Instance.SpawnNewItem(DragAndDropItem.attachedCell.GetComponent<IngredientCell>().foodTypeID);
                // During a tutorial the new item starts with raycasts off and the tutorial lock
                // set.
                if (GamePlayController.Instance.TutorialManager.IsTutorialActive)
                {
                    item.GetComponentInChildren<DragAndDropItem>().MakeRaycast(false);
                    item.GetComponentInChildren<DragAndDropItem>().SetTutorialLock(true);
                }
                DragAndDropItem.attachedCell.ArrangeTransformSettings(item.transform, DragAndDropItem.attachedCell.RootTransform);
            }
            catch (NullReferenceException e)
            {
                AnalyticsBroadcaster.LogCustomError(AnalyticsBroadcaster.ErrorSeverity.Error, e.ToString());
            }

        }
        else
        {
            Debug.Log("Ingredient Item is not placed as a child of ingredient cell");
        }
        ChangeImage(readyToServeSprite);
    }
}
