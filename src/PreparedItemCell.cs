/*
 * A lock cell that holds a prepared item while a timed preparation runs, then unlocks it.
 * Placement checks the item's plate against the chosen requirement mode. ArrangeTransformSettings
 * then starts the timer at once, or, with a DelayedPreparationCell present, defers it to the
 * plate's OnAllItemsPlaced. The coroutine counts waitingTimeLeft down in 0.1-second steps and
 * follows pause and resume events. When it finishes, it marks the items prepared, unlocks the main
 * item and raises events. Flushed clears all of this and runs on every enable and game reset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class PreparedItemCell : LockCell
{
	[Tooltip("Choose any other than OldSystem")]
	public RequirementForPreparations requirementForPreparations;

	private DelayedPreparationCell delayedPreparation;

	private PlateCell plateCellOfMainPreparedItem;

	[Tooltip("OldSystem(RequireFullIngredient) is invalid and deprecated")]
	public bool RequireFullIngredient;

	[FormerlySerializedAs("OnPrepared")]
	[SerializeField]
	public UnityEvent OnInitialized;

	public UnityEvent OnPrepare;

	public UnityEvent OnEndOfPrepared;

	/// <summary>
	/// Seconds given by SetPreparationTime; while the tutorial is active, 4 seconds is used
	/// instead.
	/// </summary>
	protected int preparationTime;

	[Tooltip("For Prepared Items it is deactive. For Burnable Items it is active. You can make it reverse by setting TRUE.")]
	public bool oppositeOfOrdinaryFoodReadySound;

	public PreparedItem[] preparedItems;

	protected PreparedItem mainPreparedItem;

	protected IEnumerator preparationEnumInstance;

	protected CellAnimState cellAnimState;

	/// <summary>
	/// -1 marks no timer in progress. A positive remainder survives StopPreparation, so a resume
	/// continues from where it stopped.
	/// </summary>
	protected float waitingTimeLeft = -1f;

	public enum RequirementForPreparations
	{
		OldSystem,
		RequireNone,
		RequireAtLeastOneLocation,
		RequireAllLocations
	}

	protected enum CellAnimState
	{
		StartDeactive,
		StartActive,
		EndActive,
		EndDeactive
	}

	protected override void OnEnable()
	{
		delayedPreparation = GetComponent<DelayedPreparationCell>();
		if (OnPrepare == null)
		{
			OnPrepare = new UnityEvent();
		}
		if (OnInitialized == null)
		{
			OnInitialized = new UnityEvent();
		}
		if (OnEndOfPrepared == null)
		{
			OnEndOfPrepared = new UnityEvent();
		}
		base.OnEnable();
		GamePlayController.OnGamePause += StopPreparation;
		GamePlayController.OnGameResume += StartPreparation;
		GamePlayController.OnResetGameMechanics += StopPreparationOnReset;
		// Flushing on enable makes a re-enabled cell start empty and unlocked from its event
		// links.
		Flushed();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		GamePlayController.OnGamePause -= StopPreparation;
		GamePlayController.OnGameResume -= StartPreparation;
		GamePlayController.OnResetGameMechanics -= StopPreparationOnReset;
	}

	private void DeactivateCell()
	{
		// Drag-and-drop cells keep raycasts on when empty; other cell types turn them off.
		if (cellType == CellType.DragAndDrop)
		{
			MakeRaycast(makeIt: true);
		}
		else
		{
			MakeRaycast(makeIt: false);
		}
		cellAnimState = CellAnimState.StartDeactive;
	}

	public void SetPreparationTime(int itemPreparationTime)
	{
		preparationTime = itemPreparationTime;
	}

	public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
	{
		base.ArrangeTransformSettings(draggedItemTransform, parentTransform);
		MakeRaycast(makeIt: false);
		preparedItems = draggedItemTransform.GetComponentsInChildren<PreparedItem>();
		if (preparedItems != null && preparedItems.Length > 0)
		{
			// The first PreparedItem under the dragged root decides availability, the plate lookup
			// and which item is unlocked.
			mainPreparedItem = preparedItems[0];
		}
		if (delayedPreparation == null)
		{
			InvokeStartPreperation();
			return;
		}
		// With delayed preparation, the slot's BurnableItemCell runs the timer. If the item is
		// available, it waits for the plate to fill; otherwise it starts at once.
		Slot slot = mainPreparedItem.GetComponentInParent<Slot>();
		BurnableItemCell burnableItemCell = slot.GetComponentInChildren<BurnableItemCell>();
		if (mainPreparedItem.CheckPreparationAvailability())
		{
			plateCellOfMainPreparedItem = mainPreparedItem.RootTransform.GetComponentInChildren<PlateCell>();
			// Re-reads the prepared items when the plate fills, so items added after placement are
			// also marked prepared. UnsubscribingFromEvent removes these listeners on flush.
			plateCellOfMainPreparedItem.OnAllItemsPlaced.AddListener(delegate
			{
				preparedItems = draggedItemTransform.GetComponentsInChildren<PreparedItem>();
			});
			plateCellOfMainPreparedItem.OnAllItemsPlaced.AddListener(burnableItemCell.InvokeStartPreperation);
		}
		else
		{
			burnableItemCell.StartPreparation();
		}
	}

	public virtual void InvokeStartPreperation()
	{
		if (waitingTimeLeft <= 0f)
		{
			// For example, preparationTime 12 loads 12 seconds, and an active tutorial loads 4. A
			// paused remainder such as 5.3 is kept, not reloaded.
			waitingTimeLeft = (GamePlayController.Instance.TutorialManager.IsTutorialActive ? 4 : preparationTime);
		}
		StartPreparation();
	}

	protected virtual void StartPreparation()
	{
		// Stopping first ensures a resume or repeated start never runs two timers at once.
		StopPreparation();
		if (mainPreparedItem != null && mainPreparedItem.CheckPreparationAvailability() && waitingTimeLeft > 0f)
		{
			preparationEnumInstance = StartPreparationEnum();
			StartCoroutine(preparationEnumInstance);
			OnPrepare.Invoke();
		}
	}

	protected virtual void StopPreparation()
	{
		if (preparationEnumInstance != null)
		{
			// Only stops the coroutine; waitingTimeLeft keeps its value, so progress is preserved.
			StopCoroutine(preparationEnumInstance);
		}
	}

	protected virtual void StopPreparationOnReset()
	{
		// The reset removes the item without a drag, so nothing else tells the cell it is empty.
		Flushed();
		if (OnInitialized != null)
		{
			OnInitialized.Invoke();
		}
	}

	protected virtual IEnumerator StartPreparationEnum()
	{
		foreach (PreparedItem preparedItem in preparedItems)
		{
			preparedItem.BeforePreparationJobs();
		}
		while (waitingTimeLeft > 0f)
		{
			yield return new WaitForSeconds(0.1f);
			// Each step removes 0.1 seconds and reports the elapsed time. For example, with 12
			// seconds the values sent are 0.1, 0.2 and so on, up to about 12.
			waitingTimeLeft -= 0.1f;
			SoundManagerWwise.Instance.ChangeTimePassedValue((float)preparationTime - waitingTimeLeft);
		}
		foreach (PreparedItem preparedItem in preparedItems)
		{
			preparedItem.SetItemAsPrepared();
		}
		if (oppositeOfOrdinaryFoodReadySound)
		{
			SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.food_ready, base.gameObject);
		}
		PlateCell plateCell = mainPreparedItem.RootTransform.GetComponentInChildren<PlateCell>();
		if (plateCell != null)
		{
			plateCell.LocationHolderManager.SetLocationHoldersPrepareCondition(true);
		}
		UnlockItem(mainPreparedItem);
		// Cleared before the events fire, so their listeners see no running timer.
		preparationEnumInstance = null;
		OnInitialized.Invoke();
		OnEndOfPrepared.Invoke();
	}

	protected virtual void ResetVariables()
	{
		preparationEnumInstance = null;
		preparedItems = null;
		mainPreparedItem = null;
		waitingTimeLeft = -1f;
	}

	public virtual void CellAnimationForPreparedItem(bool isStart)
	{
	}

	public void UnsubscribingFromEvent()
	{
		if (plateCellOfMainPreparedItem != null && plateCellOfMainPreparedItem.OnAllItemsPlaced != null)
		{
			// Removes every listener on the plate's event, including any added by other code.
			plateCellOfMainPreparedItem.OnAllItemsPlaced.RemoveAllListeners();
		}
	}

	public override void Flushed()
	{
		base.Flushed();
		DeactivateCell();
		StopPreparation();
		ResetVariables();
		UnsubscribingFromEvent();
	}

	public override bool PlaceItemForCells(DragAndDropItem draggedItem)
	{
		if (draggedItem.GetComponent<PreparedItem>() != null && draggedItem.GetComponent<PreparedItem>().CheckPreparationAvailability() && rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0)
		{
			PlateCell plateCell = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
			if (plateCell)
			{
				switch (requirementForPreparations)
				{
				case RequirementForPreparations.OldSystem:
					// OldSystem uses RequireFullIngredient: a full plate when it is set, otherwise
					// at least one placed item.
					if ((RequireFullIngredient ? (plateCell.LocationHolderManager.GetRemainingItemCount() == 0) : (plateCell.GetPlacedItems().Length > 0)) && base.PlaceItemForCells(draggedItem))
					{
						MakeRaycast(makeIt: false);
						return true;
					}
					break;
				case RequirementForPreparations.RequireNone:
					// Accepts only a plate with no placed items.
					if (plateCell.GetPlacedItems().Length <= 0 && base.PlaceItemForCells(draggedItem))
					{
						MakeRaycast(makeIt: false);
						return true;
					}
					break;
				case RequirementForPreparations.RequireAtLeastOneLocation:
					if (plateCell.GetPlacedItems().Length > 0 && base.PlaceItemForCells(draggedItem))
					{
						MakeRaycast(makeIt: false);
						return true;
					}
					break;
				case RequirementForPreparations.RequireAllLocations:
					if (plateCell.LocationHolderManager.GetRemainingItemCount() == 0 && base.PlaceItemForCells(draggedItem))
					{
						MakeRaycast(makeIt: false);
						return true;
					}
					break;
				}
			}
			else if (base.PlaceItemForCells(draggedItem))
			{
				// An item with no plate is placed without any ingredient check.
				MakeRaycast(makeIt: false);
				return true;
			}
		}
		return false;
	}
}
