/*
 * Plays a pouring animation when an item is dropped on this plate cell and the first location
 * holder is filled. Awake finds the scene's AnimatedObjectFinder with its Animator,
 * ParticleAnimator and child Image, and hooks the drop event; the listener saves the item's colour
 * and starts CompleteFillRoutine. That routine moves the animated object next to this cell, copies
 * the dragged item's sprite into it, hides the item while the animation plays, then restores its
 * colour. CanCallEvent limits this to one pour per enable; OnEnable reopens it and resets the
 * trigger and particles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PouringCezve : MonoBehaviour
{
    PlateCell plateCell;
    LocationHolderManager locationManager;

    Sprite draggedItemSprite;

    [SerializeField]
    AnimatedObjectFinder gameObjectToAnimate;
    bool CanCallEvent = true;
    [SerializeField]
    string triggerName="canPour";
    [SerializeField]
    float distanceY = 0.75f;
    [SerializeField]
    float distanceX = 0.75f;

    ParticleAnimator particleAnimator;
    public Image animatorImage;
    Animator anim;
    Image itemAlphaToReveal;
    Color previousColor;
    void Awake()
    {
        plateCell = GetComponent<PlateCell>();
        locationManager = transform.parent.GetComponentInChildren<LocationHolderManager>();
        gameObjectToAnimate = FindObjectOfType<AnimatedObjectFinder>();
        anim = gameObjectToAnimate.GetComponent<Animator>();
        particleAnimator = gameObjectToAnimate.GetComponent<ParticleAnimator>();
        animatorImage = gameObjectToAnimate.transform.GetComponentInChildren<Image>();
        if (plateCell != null&& gameObjectToAnimate!=null )
        {
            plateCell.OnItemDroppedForAnimation.AddListener(() =>
            {
                // Clears a trigger left from an earlier drop so the animation starts only from
                // SetTrigger below.
                anim.ResetTrigger(triggerName);
                var itemFinder = locationManager.GetLocationHolders()[0].GetComponentInChildren<ItemFinder>();
                // Taken only until this enable's pour starts, since the pour hides the item.
                if (itemFinder != null && CanCallEvent)
                {
                    itemAlphaToReveal = itemFinder.GetComponent<Image>();
                    previousColor = itemAlphaToReveal.color;
                }
 
                CheckAndPlayAnimCoroutine(); });
        }
    }
    IEnumerator CompleteFillRoutine()
    {
   
        if (anim != null && locationManager.IsFirstLocationFilled() && CanCallEvent)
        {
            // Cleared before any waiting, so a second drop during the pour cannot start another
            // one.
            CanCallEvent = false;
            // With the default offsets the object sits 0.75 units right of and above this cell.
            gameObjectToAnimate.transform.position = transform.position + new Vector3(distanceX, distanceY, 0);
            FindAndChangeIntoImage();
            StartAnimation();
            // Waits one second divided by the current state's speed; speed 2 gives 0.5 s.
            yield return new WaitForSeconds(1f / anim.GetCurrentAnimatorStateInfo(0).speed);
            ShowImageAfterAnim();
        }
    }
    private void FindAndChangeIntoImage()
    {
        draggedItemSprite = locationManager.GetLocationHolders()[0].GetComponentInChildren<DragAndDropItem>().GetComponent<Image>().sprite;
        animatorImage.sprite = draggedItemSprite;
        // Uses the Image saved by the drop listener; only alpha goes to 0, so ShowImageAfterAnim
        // can restore the saved colour.
        var colorWithUpdatedAlpha = new Color(itemAlphaToReveal.color.r, itemAlphaToReveal.color.g, itemAlphaToReveal.color.b, 0);
        itemAlphaToReveal.color = colorWithUpdatedAlpha;
    }
    private void StartAnimation()
    {
        anim.SetTrigger(triggerName);
        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.pour_coffee, gameObject);
    }
    private void ShowImageAfterAnim()
    {
        itemAlphaToReveal.color = previousColor;
    }

    public void CheckAndPlayAnimCoroutine()
    {
        StartCoroutine(CompleteFillRoutine());
    }
    void OnEnable()
    {
        if (gameObjectToAnimate == null)
        {
            gameObjectToAnimate = FindObjectOfType<AnimatedObjectFinder>();
        }
        particleAnimator.StopAnim();
        anim.ResetTrigger(triggerName);
        plateCell.OnItemDroppedForAnimation.RemoveListener(CheckAndPlayAnimCoroutine);
        CanCallEvent = true;
    }
}
