/*
 * Drags UI items between cells with the pointer, using static fields for the one dragged item, the
 * cell it came from and the cell under it. OnPointerDown finds the item's cell under its root's
 * parent. BeginDragJob reparents the root to a drag canvas and makes it follow the finger, and
 * OnDrag tracks the hovered cell by raycasting. OnPointerUp drops the item on the hovered cell,
 * and EndDragJob then either returns it or flushes the cell, cloning a replacement from an
 * unlimited source. A static event switches raycast targets off on every enabled item during a
 * drag and back on afterwards, unless a raycast or tutorial lock is set.
 */
using System;
using Garnorex;
using Garnorex.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragAndDropItem : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler, IEquatable<DragAndDropItem>,
    ITutorialize
{
    /// <summary>
    /// Static drag state shared by all items, so only one item is dragged at a time. This class
    /// only ever clears isDropped, and EndDragJob reads it to choose between returning the item and
    /// flushing the cell.
    /// </summary>
    public static DragAndDropItem draggedItem;
    public static DragAndDropCell attachedCell;
    public static DragAndDropCell hoveredCell;
    public static bool isDropped;

    public delegate void DragEvent(bool condition);

    /// <summary>
    /// Raised with false when a drag starts and true when it ends. Each enabled item subscribes
    /// MakeRaycast, so items stop blocking the raycast in GetCellDraggedOn during a drag.
    /// </summary>
    public static event DragEvent OnItemDragStartOrEndEvent;

    public Action OnBeforeDrag;
    public Action OnAfterDrag;
    public Action OnBeforeRemove;
    /// <summary>
    /// OnEquals narrows equality beyond the food type, and OnAdditionalPrice is added to the base
    /// price when set.
    /// </summary>
    public Func<DragAndDropItem, bool> OnEquals;
    public Func<int> OnAdditionalPrice;

    /// <summary>
    /// -1 marks an unpriced item; SetPriceOfTheItemFromData turns an unmatched -1 into 0.
    /// </summary>
    protected int priceOfTheItem = -1;
    public int GetPriceOfTheItem()
    {
        if (OnAdditionalPrice == null) return priceOfTheItem;
        return priceOfTheItem + OnAdditionalPrice();
    }

    public void SetPriceOfTheItem(int value)
    {
        priceOfTheItem = value;
    }

    protected int upgradeLevelOfTheItem;
    public int UpgradeLevelOfTheItem
    {
        get => upgradeLevelOfTheItem;
        set => upgradeLevelOfTheItem = value;
    }

    public FoodTypeData initialFoodTypeID;
    /// <summary>
    /// The working type; Awake sets it to the initial type, and ResetVariables restores the initial
    /// type if it has become garbage.
    /// </summary>
    protected FoodTypeData currentTypeID;

    [HideInInspector]
    public FoodTypeData CurrentTypeID
    {
        get => currentTypeID;
        set => currentTypeID = value;
    }

    protected SoundEffectHolder soundEffectHolder;

    //Attributes for Rotation-Scale artifacts
    private Vector2 initialSize;
    private Quaternion initialRotation;
    protected Transform rootTransform;
    /// <summary>
    /// Set by CreatedInCustomerOrderJobs and cleared on disable; it keeps customer-order copies out
    /// of the tutorial object list.
    /// </summary>
    private bool isOnCustomer = false;
    public float inOrderScale = 1f;
    protected Vector3 initialScaleOfTheItem;
    public float onHandScale = 1f;
    public float holdingPointPercentage = 0.1f;
    
    //Raycast lock aka 'isClickable'
    protected bool raycastLock;
    [HideInInspector]
    public bool RaycastLock { get => raycastLock; set => raycastLock = value; }

    /// <summary>
    /// Set while a tutorial targets another food type; it blocks MakeRaycast just as raycastLock
    /// does.
    /// </summary>
    protected bool tutorialLock;
    public void SetTutorialLock(bool setValue) => tutorialLock = setValue;
    protected ItemClickArea itemClickArea;

    [HideInInspector]
    public Transform RootTransform => rootTransform;

    protected virtual void Awake()
    {
        // Moving, scaling, reparenting and despawning all act on this parent root, not on this
        // object.
        rootTransform = transform.parent;
        // The first character of the second space-separated token gives the level minus one, so a
        // root named "Oven 2" gets upgrade level 1. int.Parse throws if that character is not a
        // digit.
        var splits = rootTransform.name.Split(' ');
        if (splits != null && splits.Length > 1)
        {
            upgradeLevelOfTheItem = int.Parse(splits[1].Substring(0, 1)) - 1;
        }

        // Records the root's authored size and rotation, which BeginDragJob restores on pickup.
        SetInitialScale(1f);
        SetInitialSize(RootTransform.GetComponent<RectTransform>().sizeDelta);
        SetInitialRotation(RootTransform.GetComponent<RectTransform>().rotation);

        currentTypeID = initialFoodTypeID;
        soundEffectHolder = GetComponent<SoundEffectHolder>();
        itemClickArea = RootTransform.GetComponentInChildren<ItemClickArea>();
    }
    
    /// <summary>
    /// Pricing runs after Awake has parsed the upgrade level that indexes the price data.
    /// </summary>
    protected virtual void Start()
    {
        SetPriceOfTheItemFromData();
    }

    protected virtual void OnEnable()
    {
        // Each subscription is removed in OnDisable, so disabled items stop reacting to drags,
        // restarts and tutorials.
        OnItemDragStartOrEndEvent += MakeRaycast;
        GamePlayController.OnResetGameMechanics += OnRestart;
        GameTutorialManager.OnTutorialize += StartOrEndTutorial;
        ResetVariables();
    }

    protected virtual void OnDisable()
    {
        isOnCustomer = false;
        OnItemDragStartOrEndEvent -= MakeRaycast;
        GamePlayController.OnResetGameMechanics -= OnRestart;
        GameTutorialManager.OnTutorialize -= StartOrEndTutorial;
    }

    /// <summary>
    /// Runs on every enable. It clears both locks and the static isDropped, resets the scale to one
    /// and turns raycasting back on.
    /// </summary>
    protected virtual void ResetVariables()
    {
        tutorialLock = false;
        raycastLock = false;
        isDropped = false;
        SetInitialScale(1f);
        if (currentTypeID.foodTypePart1 == FoodType_Part1.Garbage)
            currentTypeID = initialFoodTypeID;
        MakeRaycast(true);
    }

    protected virtual void OnRestart()
    {
        RemoveTheItem();
    }

    public virtual void RemoveTheItem()
    {
        OnBeforeRemove?.Invoke();
        
        // Uses Destroy instead only when the pool's Despawn returns false.
        if (!MF_AutoPool.Despawn(rootTransform.gameObject))
        {
            Destroy(rootTransform.gameObject);
        }
    }

    protected virtual void SetPriceOfTheItemFromData()
    {
        if (GamePlayController.Instance.DataManager.ItemInfoList != null)
        {
            foreach (ItemInfo itemInfo in GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos)
            {
                if (itemInfo.ItemFoodType == initialFoodTypeID)
                {
                    // Takes the first entry that matches the initial type and indexes its
                    // FirstDetail by upgrade level, so the level must lie within that array.
                    priceOfTheItem = itemInfo.FirstDetail[upgradeLevelOfTheItem];
                    break;
                }
            }

            // With no matching entry the price stays -1 and becomes 0.
            priceOfTheItem = (priceOfTheItem == -1) ? 0 : priceOfTheItem;
        }
        else Debug.LogError(" There is a problem with ItemInfoList Data");
    }

    public virtual void MakeRaycast(bool condition)
    {
        // While either lock is set, the image's raycast state is left unchanged.
        if (!raycastLock && !tutorialLock)
        {
            // Uses the click area's image when the root has an ItemClickArea child, and otherwise
            // this object's own image.
            Image image = null;
            if (itemClickArea != null)
            {
                image = itemClickArea.ClickImage;
            }
            else
            {
                image = GetComponent<Image>();
            }

            if (image != null)
            {
                image.raycastTarget = condition;
            }
        }
    }

    /// <summary>
    /// Plays the item's own placed sound if it has one, and otherwise the shared ingredient-put
    /// event.
    /// </summary>
    public void OnPlaceItemSound()
    {
        if (soundEffectHolder != null && soundEffectHolder.itemPlaced != null)
        {
            soundEffectHolder?.itemPlaced?.HandleEvent(gameObject);
        }
        else SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ingredient_put, gameObject);
    }

    public void OnTakeItemSound()
    {
        if (soundEffectHolder != null && soundEffectHolder.itemTaken != null)
        {
            soundEffectHolder?.itemTaken?.HandleEvent(gameObject);
        }
        else SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ingredient_taken, gameObject);
    }

    public virtual void SetScaleToCustomerRatio()
    {
        // Changes the scale only when a non-default order scale is set.
        if (inOrderScale != 1f && rootTransform != null)
        {
            SetInitialScale(inOrderScale);
        }
    }

    public void SetInitialRotation(Quaternion rotation)
    {
        initialRotation = rotation;
    }

    public void SetInitialSize(Vector2 size)
    {
        initialSize = size;
    }

    public void SetInitialScale(float ratio)
    {
        SetInitialScale(Vector3.one * ratio);
    }

    public void SetInitialScale(Vector3 scale)
    {
        initialScaleOfTheItem = scale;
        rootTransform.localScale = initialScaleOfTheItem;
    }
    
    /// <summary>
    /// Scales relative to the recorded initial scale, so repeated calls do not compound.
    /// </summary>
    public void MultiplyScale(float ratio)
    {
        rootTransform.localScale = initialScaleOfTheItem * ratio;
    }

    public virtual void CreatedInCustomerOrderJobs()
    {
        isOnCustomer = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Ignored while another item is being dragged.
        if (draggedItem == null)
        {
            // Searches the root's parent and its descendants for a cell. If there is no cell or it
            // is disabled, the pickup is cancelled and the static field is cleared.
            attachedCell =
                rootTransform.parent.GetComponentInChildren<DragAndDropCell>();
            if (attachedCell != null && attachedCell.cellType != DragAndDropCell.CellType.Disabled)
            {
                OnBeforeDrag?.Invoke();
                BeginDragJob(eventData);
            }
            else attachedCell = null;
        }
    }

    protected virtual void BeginDragJob(PointerEventData eventData)
    {
        draggedItem = this;

        var scale = rootTransform.localScale;
        // Dividing each axis by its absolute value keeps only its sign, so a mirrored item stays
        // mirrored. For example, (-0.8, 0.8, 1) becomes (-1, 1, 1) before the in-hand scale is
        // applied.
        SetInitialScale(new Vector3(scale.x / Mathf.Abs(scale.x), scale.y / Mathf.Abs(scale.y), scale.z / Mathf.Abs(scale.z)));
        MultiplyScale(onHandScale);

        RootTransform.GetComponent<RectTransform>().sizeDelta = initialSize;
        RootTransform.GetComponent<RectTransform>().rotation = initialRotation;

        isDropped = false;
        // Moves the root to the drag canvas, or to the main canvas if there is none, keeping its
        // world position. SetAsLastSibling makes it draw on top.
        if (CanvasInfo.canvasForDraggedObject != null)
        {
            rootTransform.SetParent(CanvasInfo.canvasForDraggedObject.transform, true);
            rootTransform.SetAsLastSibling();
        }
        else if(CanvasInfo.canvas != null)
        {
            rootTransform.SetParent(CanvasInfo.canvas.transform, true);
            rootTransform.SetAsLastSibling();
        }

        RepositionOnFinger(eventData.position);

        OnItemDragStartOrEndEvent?.Invoke(false);

        OnTakeItemSound();

        // The cell is told about the pickup only after the item has been reparented away from it.
        attachedCell.OnItemPicked();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (draggedItem != null && draggedItem == this && CanvasInfo.canvas != null)
        {
            RepositionOnFinger(eventData.position);

            UpdateHoveredCell(GetCellDraggedOn());
        }
    }

    private void RepositionOnFinger(Vector2 fingerScreenPosition)
    {
        if (draggedItem != null && draggedItem == this && CanvasInfo.canvas != null)
        {
            Vector2 pos;
            // Converts the finger's screen point into the main canvas's local space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                CanvasInfo.canvas.transform as RectTransform,
                fingerScreenPosition, CanvasInfo.canvas.worldCamera, out pos);

            // Outside the editors, the item is raised by height × onHandScale × (0.5 −
            // holdingPointPercentage). With height 100, scale 1 and 0.1 that is 40 units, which
            // for a centred pivot puts the finger 10% above the item's bottom.
            pos += (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                ? Vector2.zero
                : new Vector2(0, GetComponent<RectTransform>().rect.height * onHandScale * (0.5f - holdingPointPercentage));

            draggedItem.RootTransform.position = CanvasInfo.canvas.transform.TransformPoint(pos);
        }
    }

    /// <summary>
    /// Raycasts all UI at the dragged root's screen position and returns the first hit that has a
    /// DragAndDropCell, or null if none has.
    /// </summary>
    DragAndDropCell GetCellDraggedOn()
    {
        PointerEventData ped = new PointerEventData(EventSystem.current);
        ped.position = RectTransformUtility.WorldToScreenPoint(CanvasInfo.canvas.worldCamera,
            draggedItem.RootTransform.position);

        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(ped, results);

        DragAndDropCell cell = null;
        for (int i = 0; i < results.Count; i++)
        {
            cell = results[i].gameObject.GetComponent<DragAndDropCell>();
            if (cell != null) return cell;
        }

        return cell;
    }

    /// <summary>
    /// Sends exit and enter only on a change: leaving all cells, moving from one cell to another,
    /// or entering a cell from none. Staying on the same cell does nothing.
    /// </summary>
    private void UpdateHoveredCell(DragAndDropCell cell)
    {
        if (cell == null && hoveredCell != null)
        {
            hoveredCell.OnPointerExit();
            hoveredCell = null;
        }
        else if (cell != null && hoveredCell != null && cell != hoveredCell)
        {
            hoveredCell.OnPointerExit();
            hoveredCell = cell;
            hoveredCell.OnPointerEnter();
        }
        else if (cell != null && hoveredCell == null)
        {
            hoveredCell = cell;
            hoveredCell.OnPointerEnter();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (draggedItem != null && draggedItem == this)
        {
            // The hovered cell's OnDrop runs before EndDragJob, which then reads isDropped.
            if (hoveredCell != null)
            {
                hoveredCell.OnDrop();
                hoveredCell.OnPointerExit();
                hoveredCell = null;
            }

            if (attachedCell != null)
            {
                EndDragJob();
            }
        }
    }

    public virtual void EndDragJob()
    {
        if (isActiveAndEnabled)
        {
            // If the item was not dropped, it goes back under its original cell. If it was
            // dropped, an unlimited source gets a replacement clone and the origin cell is
            // flushed.
            if (!isDropped)
            {
                attachedCell.ArrangeTransformSettings(draggedItem.RootTransform, attachedCell.RootTransform);
            }
            else
            {
                if (attachedCell.cellType == DragAndDropCell.CellType.UnlimitedSource)
                {
                    CloneTheDraggedItem();
                }

                attachedCell.Flushed();
            }
            OnAfterDrag?.Invoke();
            ResetVariablesAtTheEndOfDrag();
            // The static drag state is cleared before the end event turns raycasts back on.
            OnItemDragStartOrEndEvent?.Invoke(true);
        }
    }
    
    private void ResetVariablesAtTheEndOfDrag()
    {
        draggedItem = null;
        isDropped = false;
        attachedCell = null;
    }

    protected virtual void CloneTheDraggedItem()
    {
        // Spawns a pooled copy of the dragged root and places it in the source cell.
        GameObject item = MF_AutoPool.Spawn(draggedItem.RootTransform.gameObject);
        item.name = "Item";
        attachedCell.ArrangeTransformSettings(item.transform, attachedCell.RootTransform);
    }

    public virtual bool Equals(DragAndDropItem other)
    {
        // Compares only the initial food type, plus OnEquals when it is set; the current type is
        // ignored.
        if (OnEquals == null) return other != null && initialFoodTypeID.Equals(other.initialFoodTypeID);
        return other != null && initialFoodTypeID.Equals(other.initialFoodTypeID) && OnEquals(other);
    }

    /// <summary>
    /// Handles the tutorial event. While a tutorial targets another food type, this item stops
    /// taking raycasts and gets locked. When the tutorial ends or targets this type, raycasts
    /// return.
    /// </summary>
    public void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
        if (isActiveAndEnabled)
        {
            if (!raycastLock)
            {
                // Cleared first because MakeRaycast does nothing while tutorialLock is set.
                tutorialLock = false;
                if (foodType != initialFoodTypeID)
                {
                    MakeRaycast(!condition);
                    if (condition)
                    {
                        tutorialLock = true;
                    }
                }
                else
                {
                    MakeRaycast(true);
                }
            }

            // Only items of the tutorial's type that are not part of a customer order are
            // registered.
            if (foodType == initialFoodTypeID && condition && !IsOnCustomer())
            {
                GamePlayController.Instance.TutorialManager.tutorializedObjects.Add(RootTransform.gameObject);
            }
        }
    }
    
    public bool IsOnCustomer()
    {
        return isOnCustomer;
    }
}
