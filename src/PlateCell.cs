/*
 * A plate that receives ingredients into slots tracked by its LocationHolderManager. Every drop
 * goes through PlaceTheItem. The manager must accept the item and return a holder, and a prefab
 * changer on that holder may swap the item for a spawned linked one. The remaining count is then
 * decreased, the price added, the item parented and locked, and OnItemPlaced raised. That event
 * fires OnAllItemsPlaced once every location is filled. In Awake, the plate's own drag item is
 * wired to this cell for drag raycasts, equality, removal and extra price.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PlateCell : DragAndDropCell
{
	public bool ShowItemsOnCustomer = true;

	/// <summary>
	/// Rebuilt on every enable and cleared on disable, so outside subscribers, such as a lock cell,
	/// are dropped whenever the plate is disabled.
	/// </summary>
	public Action OnItemPlaced;

	/// <summary>
	/// When false, OnAllItemsPlaced is held back while the plate's own item is on a customer.
	/// </summary>
	public bool CallOnAllItemsPlacedOnCustomer;

	[SerializeField]
	public UnityEvent OnAllItemsPlaced;

	[SerializeField]
	public UnityEvent OnItemReset;

	/// <summary>
	/// Running total of the prices of items placed on the plate. It is zeroed on enable and
	/// reported to the plate's item through OnAdditionalPrice.
	/// </summary>
	private int additionalPriceOnPlate;

	protected LocationHolderManager locationHolderManager;

	protected DragAndDropItem item;

	/// <summary>
	/// When set, enabling turns raycasts off and locks them, so the plate takes no drops until
	/// something clears RaycastLock.
	/// </summary>
	public bool isCellDeactiveOnEnable;

	public DragAndDropItem[] GetPlacedItems()
	{
		// Collects DragAndDropItems anywhere under the manager, so the result counts everything
		// placed in any holder.
		return locationHolderManager.GetComponentsInChildren<DragAndDropItem>();
	}

	public LocationHolderManager LocationHolderManager => locationHolderManager;

	public int GetAdditionalItemPrices()
	{
		return additionalPriceOnPlate;
	}

	public void AddItemPriceToPlate(int value)
	{
		additionalPriceOnPlate += value;
	}

	protected override void Awake()
	{
		base.Awake();
		// Takes the first DragAndDropItem under the root as the plate's own draggable, which the
		// handlers below are attached to.
		item = rootTransform.GetComponentInChildren<DragAndDropItem>();
		locationHolderManager = rootTransform.GetComponentInChildren<LocationHolderManager>();
		if (locationHolderManager == null)
		{
			Debug.LogError("There must be location holder manager under the plate!");
		}
		// OnDestroy detaches these same five handlers from the same item.
		item.OnBeforeDrag += OnBeforeDrag;
		item.OnAfterDrag += OnAfterDrag;
		item.OnEquals += Equals;
		item.OnBeforeRemove += locationHolderManager.RemoveTheItems;
		item.OnAdditionalPrice += GetAdditionalItemPrices;
	}

	private void OnDestroy()
	{
		item.OnBeforeDrag -= OnBeforeDrag;
		item.OnAfterDrag -= OnAfterDrag;
		item.OnEquals -= Equals;
		item.OnBeforeRemove -= locationHolderManager.RemoveTheItems;
		item.OnAdditionalPrice -= GetAdditionalItemPrices;
	}

	protected virtual void Start()
	{
		locationHolderManager.ResetTheValues();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Cleared on each enable so a re-enabled plate starts with fresh location counts.
		locationHolderManager.ResetTheValues();
		if (isCellDeactiveOnEnable)
		{
			MakeRaycast(makeIt: false);
			raycastLock = true;
		}
		else
		{
			MakeRaycast(makeIt: true);
		}
		if (OnItemReset != null)
		{
			OnItemReset.Invoke();
		}
		additionalPriceOnPlate = 0;
		// Assigning null first drops every earlier subscriber before the single all-filled handler
		// is added.
		OnItemPlaced = null;
		OnItemPlaced += delegate
		{
			// For example, with all locations filled and the plate not on a customer, the event
			// fires. The same plate on a customer fires only if CallOnAllItemsPlacedOnCustomer is
			// set.
			if (locationHolderManager.IsAllLocationsFilled() && OnAllItemsPlaced != null && (CallOnAllItemsPlacedOnCustomer || !item.IsOnCustomer()))
			{
				OnAllItemsPlaced.Invoke();
			}
		};
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		OnItemPlaced = null;
	}

	private void OnBeforeDrag()
	{
		MakeRaycast(makeIt: false);
	}

	private void OnAfterDrag()
	{
		MakeRaycast(makeIt: true);
	}

	public override bool PlaceItemForCells(DragAndDropItem draggedItem)
	{
		return PlaceTheItem(draggedItem, isDragged: true);
	}

	public bool PlaceTheItem(DragAndDropItem draggedItem, bool isDragged)
	{
		bool result = false;
		// The manager is told the item was not dragged (!isDragged true) when it comes from a
		// customer order rather than from the player.
		if (draggedItem != null && locationHolderManager.CanItemBeAccepted(draggedItem, !isDragged))
		{
			LocationHolder locationHolderForFoodType = locationHolderManager.GetLocationHolderForFoodType(draggedItem.CurrentTypeID, !isDragged);
			if (locationHolderForFoodType != null)
			{
				bool isReplaced = false;
				PrefabChangerForLocationHolder prefabChanger = locationHolderForFoodType.GetComponent<PrefabChangerForLocationHolder>();
				// When the holder has a prefab changer with a link for the dragged type, a linked
				// item is spawned and inherits the dragged item's price. The original is ended or
				// removed, and the rest of the method works on the spawned item.
				if (prefabChanger != null)
				{
					FoodTypeData linkedType = FoodTypeData.Create(FoodType_Part1.Garbage, FoodType_Part2._0);
					prefabChanger.PrefabLinkDictionary.TryGetValue(draggedItem.CurrentTypeID, out linkedType);
					if (linkedType != FoodTypeData.Create(FoodType_Part1.Garbage, FoodType_Part2._0))
					{
						GameObject spawnedObject = GamePlayController.Instance.SpawnNewItem(linkedType);
						DragAndDropItem spawnedItem = spawnedObject.GetComponentInChildren<DragAndDropItem>();
						spawnedItem.SetPriceOfTheItem(draggedItem.GetPriceOfTheItem());
						if (isDragged)
						{
							GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemDropped, draggedItem.RootTransform.gameObject, rootTransform.gameObject);
							draggedItem.EndDragJob();
						}
						else
						{
							draggedItem.RemoveTheItem();
						}
						draggedItem = spawnedItem;
						isReplaced = true;
					}
				}
				// One location is used per accepted item, whether or not it was replaced.
				locationHolderManager.DecreaseRemainingLocationItemCount();
				OnPointerExitJobs();
				// If the placed item is itself a plate, that nested plate is locked against
				// raycasts so nothing can be dropped onto it.
				PlateCell droppedPlate = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
				if (droppedPlate != null)
				{
					droppedPlate.MakeRaycast(makeIt: false);
					droppedPlate.RaycastLock = true;
				}
				// Only positive prices are added; free items leave the total unchanged.
				if (draggedItem.GetPriceOfTheItem() > 0)
				{
					AddItemPriceToPlate(draggedItem.GetPriceOfTheItem());
				}
				ArrangeTransformSettings(draggedItem.RootTransform, locationHolderForFoodType.transform);
				SpriteChangableItem spriteChangableItem = draggedItem.GetComponent<SpriteChangableItem>();
				if (spriteChangableItem != null)
				{
					spriteChangableItem.SetSpriteIndex(locationHolderManager.GetOnPlateSpriteIndex(spriteChangableItem.CurrentTypeID));
					// A spawned replacement never went through a drag, so its end-of-drag sprite
					// change is applied here.
					if (isReplaced)
					{
						spriteChangableItem.ChangeSpriteOnEndDrag(true);
					}
				}
				if (isDragged)
				{
					draggedItem.OnPlaceItemSound();
					DragAndDropItem.isDropped = true;
				}
				else
				{
					draggedItem.CreatedInCustomerOrderJobs();
				}
				// Every placed item is locked in place and no longer takes pointer input.
				draggedItem.MakeRaycast(false);
				draggedItem.RaycastLock = true;
				result = true;
				// Raised last, after the count was decreased, so the all-filled check sees the new
				// count.
				if (OnItemPlaced != null)
				{
					OnItemPlaced();
				}
			}
			if (!result)
			{
				Debug.Log("There is no space for the dragged Item in Here");
			}
		}
		return result;
	}

	protected override void OnPointerEnterScaleJobs()
	{
		// The hover enlargement appears only when the item currently being dragged would be
		// accepted here.
		if (locationHolderManager.CanItemBeAccepted(DragAndDropItem.draggedItem, false))
		{
			base.OnPointerEnterScaleJobs();
		}
	}

	/// <summary>
	/// Finds the first child of the other root that has a PlateCell and takes this root's child at
	/// the same index. It then compares the two plates holder by holder. For example, holders
	/// [cheese, empty] against [cheese, empty] give true. Different holder counts, or a plate
	/// missing on the other side, give false.
	/// </summary>
	private bool Equals(DragAndDropItem other)
	{
		PlateCell ownPlate = null;
		PlateCell otherPlate = null;
		for (int i = 0; i < other.RootTransform.childCount; i++)
		{
			otherPlate = other.RootTransform.GetChild(i).GetComponent<PlateCell>();
			ownPlate = rootTransform.GetChild(i).GetComponent<PlateCell>();
			if (otherPlate != null)
			{
				break;
			}
		}
		if (otherPlate != null)
		{
			LocationHolder[] otherHolders = otherPlate.locationHolderManager.GetLocationHolders();
			LocationHolder[] ownHolders = ownPlate.locationHolderManager.GetLocationHolders();
			if (otherHolders.Length == ownHolders.Length)
			{
				for (int j = 0; j < otherHolders.Length; j++)
				{
					DragAndDropItem otherItem = otherHolders[j].GetComponentInChildren<DragAndDropItem>();
					DragAndDropItem ownItem = ownHolders[j].GetComponentInChildren<DragAndDropItem>();
					// A holder empty on both sides counts as a match. A filled holder on either
					// side is compared against the item opposite, which may be null.
					if (otherItem != null)
					{
						if (!otherItem.Equals(ownItem))
						{
							return false;
						}
					}
					else if (ownItem != null && !ownItem.Equals(otherItem))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
		return false;
	}

	public void HidePlacedItems()
	{
		foreach (DragAndDropItem dragAndDropItem in GetPlacedItems())
		{
			// An item that is still being dragged has its drag ended first, so removal does not
			// leave a drag in progress.
			if (dragAndDropItem == DragAndDropItem.draggedItem)
			{
				DragAndDropItem.isDropped = true;
				dragAndDropItem.EndDragJob();
			}
			dragAndDropItem.RemoveTheItem();
		}
	}
}
