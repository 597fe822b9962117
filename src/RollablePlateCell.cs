/*
 * A plate that is rolled by a swipe once every location is filled. The swipe removes the placed
 * items and plays rollFrames on the plate's sprite. The plate is then unlocked for dragging,
 * reported to the tutorial and counted as one "roll" toward achievements. Its equality replaces
 * the base holder comparison: any item carrying a RollablePlateCell counts as equal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RollablePlateCell : PlateCell, IPointerDownHandler, IDragHandler
{
	/// <summary>
	/// Frames per second of the roll; for example, 10 holds each frame for 0.1 seconds.
	/// </summary>
	public float frameRate;

	public Sprite[] rollFrames;

	public bool rolled;

	private Vector2 swipeBeginPosition;

	private SpriteChangableItem plateItem;

	protected override void Awake()
	{
		base.Awake();
		// Plain assignment replaces the PlateCell equality handler instead of adding a second one.
		item.OnEquals = Equals;
		ShowItemsOnCustomer = false;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		plateItem = rootTransform.GetComponentInChildren<SpriteChangableItem>();
		// Each enable allows one new roll.
		rolled = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		swipeBeginPosition = eventData.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (CanBeSwiped(eventData))
		{
			rolled = true;
			Roll();
		}
	}

	private bool CanBeSwiped(PointerEventData eventData)
	{
		// Any pointer movement away from the press point counts as a swipe, but only on a full
		// plate that has not rolled yet.
		return locationHolderManager.GetRemainingItemCount() == 0 && !rolled && Vector2.Distance(eventData.position, swipeBeginPosition) > 0f;
	}

	public void Roll()
	{
		HidePlacedItems();
		StartCoroutine(AnimateRoll());
	}

	public IEnumerator AnimateRoll()
	{
		SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.roll, base.gameObject);
		foreach (Sprite sprite in rollFrames)
		{
			plateItem.ChangeImage(sprite);
			yield return new WaitForSeconds(1f / frameRate);
		}
		OnAnimationCompleted();
	}

	public void OnAnimationCompleted()
	{
		// Releases the lock so the rolled plate can be dragged again.
		plateItem.RaycastLock = false;
		plateItem.MakeRaycast(true);
		GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemUnlocked, rootTransform.gameObject, null);
		AchievementManager achievementManager = Object.FindObjectOfType<AchievementManager>();
		if (achievementManager)
		{
			Dictionary<string, int> achievementProgress = new Dictionary<string, int>();
			achievementProgress.Add("roll", 1);
			achievementManager.UpdateAchievements(achievementProgress);
		}
	}

	private bool Equals(DragAndDropItem other)
	{
		if (other.RootTransform.GetComponentInChildren<RollablePlateCell>() == null)
		{
			return false;
		}
		return true;
	}
}
