/*
 * Holds a burnable plate in an oven slot and animates the slot's root like a shovel going in and
 * out. A plate is accepted only when it is a prepared, available BurnablePlate with a PlateCell,
 * the cell is empty, and the plate meets the ingredient rule. The plate is then scaled to fit the
 * slot. CellAnimationForPreparedItem slides the root 170 units along local X and back over 0.4
 * seconds. A four-state cycle lets each slide start only from its resting state, and Flushed snaps
 * the root back to the position recorded in Awake.
 */
using UnityEngine;

public class OvenShovelCell : BurnableItemCell, ITutorialize
{
	/// <summary>
	/// Home position recorded once in Awake. Both slides and the flush reset are measured from it,
	/// and nothing else updates it.
	/// </summary>
	private Vector3 initialPos;

	/// <summary>
	/// Local X distance of the slide in the parent's space; for example, from a home x of 0 the
	/// root travels to x = 170 and back.
	/// </summary>
	private int amountToMoveXAxis = 170;

	private FoodType_Part1 acceptedTypeID = FoodType_Part1.BurnablePlate;

	protected override void Awake()
	{
		base.Awake();
		initialPos = base.RootTransform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	public override void Flushed()
	{
		base.Flushed();
		// Puts the root straight back home, whatever animation state it was in.
		ResetToBaseTransform();
	}

	public override bool PlaceItemForCells(DragAndDropItem draggedItem)
	{
		// The checks short-circuit in order. The item must be a BurnablePlate, carry an available
		// PreparedItem, target an empty cell and have a PlateCell. The plate must then be full
		// when RequireFullIngredient is set, or hold at least one item otherwise.
		// base.PlaceItemForCells runs only after all of these pass. For example, with
		// RequireFullIngredient false, a plate holding 2 items passes; an empty plate is refused.
		if (acceptedTypeID == draggedItem.CurrentTypeID.foodTypePart1 && draggedItem.GetComponent<PreparedItem>() != null && draggedItem.GetComponent<PreparedItem>().CheckPreparationAvailability() && rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0 && draggedItem.RootTransform.GetComponentInChildren<PlateCell>() && ((!RequireFullIngredient) ? (draggedItem.RootTransform.GetComponentInChildren<PlateCell>().GetPlacedItems().Length > 0) : (draggedItem.RootTransform.GetComponentInChildren<PlateCell>().LocationHolderManager.GetRemainingItemCount() == 0)) && base.PlaceItemForCells(draggedItem))
		{
			PlateCell component = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
			// Switches the plate's location holders to their prepared condition as soon as the
			// oven accepts the plate.
			component.LocationHolderManager.SetLocationHoldersPrepareCondition(true);
			MakeRaycast(makeIt: false);
			return true;
		}
		return false;
	}

	public override void ArrangeTransformSettings(Transform draggedItemTransform, Transform parentTransform)
	{
		base.ArrangeTransformSettings(draggedItemTransform, parentTransform);
		// Turns raycasts off again after the base arrangement, so the now occupied cell stops
		// reacting to pointer drops.
		MakeRaycast(makeIt: false);
		RectTransform component = parentTransform.GetComponent<RectTransform>();
		RectTransform component2 = draggedItemTransform.GetComponentInChildren<DragAndDropItem>().GetComponent<RectTransform>();
		// The scale is the slot width over the item width. For example, a 200-wide slot and a
		// 400-wide plate give 0.5. Abs keeps the factor positive even if a rect reports a negative
		// width.
		float scalingFactor = Mathf.Abs(component.rect.width / component2.rect.width);
		draggedItemTransform.GetComponentInChildren<DragAndDropItem>().SetInitialScale(scalingFactor);
	}

	private void ResetToBaseTransform()
	{
		base.RootTransform.localPosition = initialPos;
	}

	public override void CellAnimationForPreparedItem(bool isStart)
	{
		base.CellAnimationForPreparedItem(isStart);
		// Slides in only from StartDeactive on a start request. While moving, the state is
		// StartActive, so repeated start calls are ignored until the slide ends in EndDeactive.
		if (cellAnimState == CellAnimState.StartDeactive && isStart)
		{
			cellAnimState = CellAnimState.StartActive;
			SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.shovel_in);
			StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(0.4f, initialPos, initialPos + new Vector3(amountToMoveXAxis, 0f, 0f), delegate(Vector3 x)
			{
				base.RootTransform.localPosition = x;
			}, delegate
			{
				cellAnimState = CellAnimState.EndDeactive;
			}));
		}
		else if (cellAnimState == CellAnimState.EndDeactive && !isStart)
		{
			// Slides back only from EndDeactive on a stop request and returns to StartDeactive
			// when done. A stop that arrives while the in-slide is still running finds StartActive
			// and does nothing.
			cellAnimState = CellAnimState.EndActive;
			SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.shovel_out);
			StartCoroutine(GarnorexLerpLikePro.LerpIEnumerator(0.4f, initialPos + new Vector3(amountToMoveXAxis, 0f, 0f), initialPos, delegate(Vector3 x)
			{
				base.RootTransform.localPosition = x;
			}, delegate
			{
				cellAnimState = CellAnimState.StartDeactive;
			}));
		}
	}
}
