/*
 * A board cell holding one tappable item. Dropping an item with a TapBehaviour locks it here, and
 * each click plays sounds and particles, alternates the left and right animator flags and, every
 * tapDelta clicks, advances the item's board sprite. After the last board sprite the item, or a
 * newly spawned after-tap item, is unlocked. If the item carries a plate, tapping waits until the
 * plate reports all items placed. The cell registers with the controller's upgradables, and
 * Upgrade sets tapDelta from the saved slot level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TapBoardCell : LockCell, IPointerClickHandler, IUpgradable
{
    public Image upgradeImage;
    public TapBehaviour tapBehaviour;

    public Animator TapAnimator;
    private Animator foundAnimator;

    private int tapCounter;
    public int TapCounter => tapCounter;

    /// <summary>
    /// Clicks needed per sprite step; starts at 1 and is replaced by Upgrade when the slot level is
    /// above 0.
    /// </summary>
    private int tapDelta = 1;
    public int TapDelta => tapDelta;
    /// <summary>
    /// Set at once for items without a plate, otherwise by the plate's all-placed callback; Flushed
    /// clears it.
    /// </summary>
    private bool readyToStartTap = false;

    public AkAmbient tapBoardSoundEffect;


    /// <summary>
    /// Index of the next board sprite to apply; reset with tapCounter on each lock.
    /// </summary>
    private int spriteIndex = 0;

    public virtual void Start()
    {
        GamePlayController.Instance.Upgradables.Add(this);   
        
        // Run once at start so tapDelta matches the saved level.
        Upgrade();
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        if (CanAcceptItem(draggedItem) && base.PlaceItemForCells(draggedItem))
            return true;
        else
            return false;
    }

    protected override bool CanAcceptItem(DragAndDropItem draggedItem)
    {
        // Accepts only when no DragAndDropItem is already under the root, the item has a
        // TapBehaviour, the static attachedCell is set and the base rules pass.
        return rootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0 
        && draggedItem != null 
        && draggedItem.GetComponent<TapBehaviour>() != null 
        && DragAndDropItem.attachedCell 
        && base.CanAcceptItem(draggedItem);
    }

    protected override void UnlockItem(DragAndDropItem draggedItem)
    {
        MakeRaycast(false);
        base.UnlockItem(draggedItem);
    }

    protected override void LockItem(DragAndDropItem draggedItem)
    {
        base.LockItem(draggedItem);
        // Raycasts stay on while an item is locked; UnlockItem turns them off again.
        MakeRaycast(true);

        spriteIndex = 0;
        tapCounter = 0;

        tapBehaviour = draggedItem.GetComponent<TapBehaviour>();

        var plateCell = draggedItem.RootTransform.GetComponentInChildren<PlateCell>();
        if (plateCell != null)
        {
            // The plate takes clicks until filled, then its raycasts are turned off and locked so
            // clicks reach this cell.
            plateCell.RaycastLock = false;
            plateCell.MakeRaycast(true);
            // The listener is added each time an item is locked; those left from an earlier lock
            // are removed first, so one plate does not build up several listeners.
            plateCell.OnAllItemsPlaced.RemoveAllListeners();
            plateCell.OnAllItemsPlaced.AddListener(() =>
            {
                plateCell.MakeRaycast(false);
                plateCell.RaycastLock = true;
                readyToStartTap = true;
                if (TapAnimator)
                    TapAnimator.Play(Animator.StringToHash("idle"));
                else
                {
                    // With no animator set, the first Animator under the item's parent is adopted;
                    // foundAnimator lets Flushed clear that adopted one.
                    foundAnimator = tapBehaviour.transform.parent.GetComponentInChildren<Animator>();
                    if (foundAnimator != null)
                        TapAnimator = foundAnimator;
                }
            });
        }
        else
        {
            readyToStartTap = true;
            if (TapAnimator)
                TapAnimator.Play(Animator.StringToHash("idle"));
        }
    }

    public void PlayTapSoundEffect()
    {
        if (tapBoardSoundEffect != null)
            tapBoardSoundEffect.HandleEvent(gameObject);
        else
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.tap_cut, gameObject); 
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (tapBehaviour && readyToStartTap)
        {
            tapBehaviour.PlayTapStartSound();
            PlayTapSoundEffect();
            // A null effect list counts as empty; each effect restarts from the beginning.
            foreach (var tapEffect in tapBehaviour.GetTapEffects()??Enumerable.Empty<ParticleSystem>())
            {
                if (tapEffect.isPlaying)
                    tapEffect.Stop();
                tapEffect.Play();
            }
            
            tapCounter++;
            if (TapAnimator)
            {
                // Odd counts set LeftClick and even counts RightClick, so taps alternate starting
                // from the left.
                if (tapCounter % 2 == 0)
                {
                    TapAnimator.SetBool("RightClick", true);
                    TapAnimator.SetBool("LeftClick", false);
                }
                else
                {
                    TapAnimator.SetBool("LeftClick", true);
                    TapAnimator.SetBool("RightClick", false);
                }
            }

            // With tapDelta 2 and three board sprites, sprites change on clicks 2, 4 and 6; click
            // 6 applies index 2, spriteIndex becomes 3 and the item is unlocked.
            if (tapCounter % tapDelta == 0)
            {
                tapBehaviour.ApplyBoardSprite(spriteIndex++);
                if (spriteIndex == tapBehaviour.OnBoardSprites.Length)
                    UnlockItem(CreateAfterTapItem(tapBehaviour).GetComponentInChildren<DragAndDropItem>());
            }
            // Each click adds one to the "tap" achievement, with the manager found by a scene
            // search on every click.
            var achievementManager = GameObject.FindObjectOfType<AchievementManager>();
            if (achievementManager)
            {
                achievementManager.UpdateAchievements(new Dictionary<string, int> { { "tap", 1 } });
            }


        }
    }

    private GameObject CreateAfterTapItem(TapBehaviour tapBehaviour)
    {
        var draggedItem = tapBehaviour.GetComponent<DragAndDropItem>();
        // When the food type changes, an afterTapType item is spawned under this cell's root,
        // takes the old price, and the old item is removed; otherwise the same item is returned.
        if (!tapBehaviour.KeepTheSameFoodType)
        {
            var newItemParentObj = SpawnTheFood(tapBehaviour.afterTapType);

            var newItem = newItemParentObj.GetComponentInChildren<DragAndDropItem>();
            if (newItem != null)
                newItem.SetPriceOfTheItem(draggedItem.GetPriceOfTheItem());

            draggedItem.RemoveTheItem();
            return newItemParentObj;
        }
        else
            return draggedItem.gameObject;
    }

    private GameObject SpawnTheFood(FoodTypeData foodType)
    {
        GameObject spawnedFood = GamePlayController.Instance.SpawnNewItem(foodType);
        ArrangeTransformSettings(spawnedFood.transform, RootTransform);
        return spawnedFood;
    }

    protected override void OnPointerEnterScaleJobs()
    {
    }

    protected override void OnPointerExitJobs()
    {
    }

    public virtual void Upgrade()
    {
        int slotLevel;
        GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues.TryGetValue(slotType.ToString(), out slotLevel);

        // Below part is for setting the delta.
        if (slotLevel > 0)
        {
            if (GamePlayController.Instance.DataManager.SlotInfoList != null)
            {
                foreach (var slotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
                {
                    if (slotInfo.SlotType == slotType)
                    {
                        // Levels are 1-based, so level 1 reads index 0; integer division makes
                        // both 9 and 10 give 3.
                        tapDelta = slotInfo.FirstDetail[slotLevel-1] / 3;
                        break;
                    }
                }
            }
            else
                UnityEngine.Debug.LogError(" There is a problem with ItemInfoList Data");
        }
    }

    public virtual Sprite GetSprite()
    {
        if (upgradeImage != null)
        {
            return upgradeImage.sprite;
        }
        return null;
    }

    public virtual string GetPrefabName()
    {
        return slotType.ToString();
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return true;
    }

    public override void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
        if (isActiveAndEnabled)
        {
            // During a tutorial for another slot type this cell stops taking clicks; for its own
            // type it takes them and registers its root, and ending the tutorial reverses both.
            if (slotType != this.slotType)
                MakeRaycast(!condition);
            else
            {
                MakeRaycast(condition);
                if (condition)
                    GamePlayController.Instance.TutorialManager.tutorializedObjects.Add(rootTransform.gameObject);
            }
        }
    }

    public override void Flushed()
    {
        base.Flushed();
        // A new lock is needed before tapping works again.
        tapBehaviour = null;
        readyToStartTap = false;

        if (foundAnimator != null)
            TapAnimator = null;
    }
}
