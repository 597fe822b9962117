/*
 * Draggable food item that must be prepared before serving. It adds before-prepared, prepared and
 * in-hand sprites to the base sprite handling, shows a preparation particle effect and optional
 * cooking sprite animation, and plays or stops a preparation sound. Callers check
 * CheckPreparationAvailability, then call BeforePreparationJobs to start and SetItemAsPrepared to
 * finish; prepareLock, held between the two, keeps raycasts off. The pause and reset events stop
 * the sound, and after a reset it stays silent until the next ResetVariables.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems; // Required when using Event data.
using UnityEngine.UI;

public class PreparedItem : SpriteChangableItem
{
    [Sirenix.OdinInspector.PropertyOrder(2)] public Sprite beforePreparedSprite;
    [Sirenix.OdinInspector.PropertyOrder(3)] public Sprite preparedSprite;
    [Sirenix.OdinInspector.PropertyOrder(4)] public Sprite preparedInHandSprite;

    /// <summary>
    /// Inspector sprites saved in Awake so OnEnable can undo changes made by SetSpriteIndex.
    /// </summary>
    Sprite initialBeforePreparedSprite, initialPreparedSprite, initialPreparedInHandSprite;

    public Transform animationHolder;

    bool prepareLock;
    public bool isPrepared;
    protected bool soundKilled;
    ParticleAnimator preperationAnim;
    AkAmbient preperationSound;

    protected CookingSpriteAnimator cookingSpriteAnimator;

    [Sirenix.OdinInspector.PropertyOrder(7)] public Sprite[] additionalBeforePreparedSprites;
    [Sirenix.OdinInspector.PropertyOrder(8)] public Sprite[] additionalPreparedSprites;
    [Sirenix.OdinInspector.PropertyOrder(9)] public Sprite[] additionalPreparedInHandSprites;

    protected override void Awake()
    {
        base.Awake();
        initialBeforePreparedSprite = beforePreparedSprite;
        initialPreparedSprite = preparedSprite;
        initialPreparedInHandSprite = preparedInHandSprite;
        // Null arrays become empty so the Length checks in SetSpriteIndex fall back instead of
        // throwing.
        additionalBeforePreparedSprites = additionalBeforePreparedSprites ?? new Sprite[] { };
        additionalPreparedSprites = additionalPreparedSprites ?? new Sprite[] { };
        additionalPreparedInHandSprites = additionalPreparedInHandSprites ?? new Sprite[] { };

        //fix for not placing anim to prepareAnimHolder
        if (animationHolder == null)
        {
            animationHolder = this.transform;
        }

        preperationAnim = animationHolder.GetComponentInChildren<ParticleAnimator>();
        // The cooking animator is looked up only when the holder has children.
        if (animationHolder.childCount > 0)
        {
            cookingSpriteAnimator = animationHolder.GetComponentInChildren<CookingSpriteAnimator>();
        }
        ActivateThePreparationAnim(false);

        // preperationSound stays null without a preparation effect, and every sound call checks
        // for that.
        if (soundEffectHolder != null && soundEffectHolder.itemPreparationEffect != null)
        {
            preperationSound = soundEffectHolder.itemPreparationEffect;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        beforePreparedSprite = initialBeforePreparedSprite;
        preparedSprite = initialPreparedSprite;
        preparedInHandSprite = initialPreparedInHandSprite;
        // Added on every enable and removed in OnDisable, so handlers do not pile up across
        // re-enables.
        GamePlayController.OnGamePause += StopTheSounds;
        GamePlayController.OnResetGameMechanics += KillTheSounds;
        ResetVariables();
        if (cookingSpriteAnimator != null)
        {
            cookingSpriteAnimator.StopSpriteAnimation();
        }
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        GamePlayController.OnGamePause -= StopTheSounds;
        GamePlayController.OnResetGameMechanics -= KillTheSounds;
    }
    protected override void ResetVariables()
    {
        soundKilled = false;
        isPrepared = false;
        prepareLock = false;
        ActivateThePreparationAnim(false);
        base.ResetVariables();
    }

    void ActivateThePreparationAnim(bool condition)
    {
        if (preperationAnim != null)
        {
            preperationAnim.gameObject.SetActive(condition);
            if (condition)
            {
                preperationAnim.PlayAnim();
            }
        }
    }

    protected override void BeginDragJob(PointerEventData eventData)
    {
        base.BeginDragJob(eventData);
        // Stops the sound with transition duration 1, while the pause and reset paths stop it with
        // 0.
        StopTheSounds(1);
        if (cookingSpriteAnimator != null)
        {
            cookingSpriteAnimator.StopSpriteAnimation();
        }
    }

    protected virtual void PlayPreparationSound()
    {
        // Stops any playing instance first so starts never overlap; after KillTheSounds nothing
        // plays until ResetVariables clears soundKilled.
        StopTheSounds();
        if (!soundKilled && preperationSound != null)
        {
            preperationSound.HandleEvent(this.gameObject);
        }
    }

    protected virtual void KillTheSounds()
    {
        StopTheSounds();
        soundKilled = true;
    }
    protected virtual void StopTheSounds() => StopTheSounds(0);
    protected virtual void StopTheSounds(int transitionDuration)
    {
        if (preperationSound != null)
        {
            preperationSound.Stop(transitionDuration);
        }
    }

    public virtual bool CheckPreparationAvailability()
    {
        // Garbage items and items already prepared cannot be prepared.
        return !isPrepared && currentTypeID.foodTypePart1 != FoodType_Part1.Garbage;
    }
    public virtual void BeforePreparationJobs()
    {
        // Raycast is turned off before prepareLock is set, because the MakeRaycast override
        // ignores calls while locked.
        MakeRaycast(false);
        prepareLock = true;
        ActivateThePreparationAnim(true);
        PlayPreparationSound();
        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(true);
        }
    }
    public virtual void SetItemAsPrepared()
    {
        // Unlocked first for the same reason, so the MakeRaycast(true) that follows takes effect.
        prepareLock = false;
        MakeRaycast(true);
        ActivateThePreparationAnim(false);
        ChangeImage(preparedSprite);
        inHandSprite = preparedInHandSprite;
        isPrepared = true;
        StopTheSounds();
        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        {
            rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(false);
        }
    }
    public override bool SetSpriteIndex(int index)
    {
        if (base.SetSpriteIndex(index))
        {
            // Each array falls back to the inspector sprite when it is too short; index 2 with two
            // prepared sprites keeps initialPreparedSprite.
            beforePreparedSprite = additionalBeforePreparedSprites.Length > index ? additionalBeforePreparedSprites[index] : initialBeforePreparedSprite;
            preparedSprite = additionalPreparedSprites.Length > index ? additionalPreparedSprites[index] : initialPreparedSprite;
            preparedInHandSprite = additionalPreparedInHandSprites.Length > index ? additionalPreparedInHandSprites[index] : initialPreparedInHandSprite;
            return true;
        }
        return false;
    }
    public override void CreatedInCustomerOrderJobs()
    {
        base.CreatedInCustomerOrderJobs();
        ActivateThePreparationAnim(false);
        ChangeImage(readyToServeSprite);
        if (cookingSpriteAnimator != null)
        {
            cookingSpriteAnimator.StopSpriteAnimation();
        }
        // Items created for a customer order count as prepared and show the serve sprite.
        isPrepared = true;
    }

    public override void MakeRaycast(bool condition)
    {
        if (!prepareLock)
        {
            base.MakeRaycast(condition);
        }
    }
    public override void ChangeSpriteOnEndDrag(bool isDropped)
    {
        // A dropped prepared item shows the serve sprite, a dropped unprepared one the
        // before-prepared sprite, and a failed drop the sprite from drag start.
        if (isDropped)
        {
            if (isPrepared)
            {
                ChangeImage(readyToServeSprite);
            }
            else
            {
                ChangeImage(beforePreparedSprite);
            }
        }
        else
        {
            ChangeImage(beforeDragSprite);
        }
    }

    public override bool Equals(DragAndDropItem other)
    {
        PreparedItem item = null;
        if (other != null)
        {
            item = other.GetComponent<PreparedItem>();
        }
        if (item != null)
        {
           Debug.Log(RootTransform.name + isPrepared + " vs " + item.RootTransform.name + item.isPrepared);
        }
        // Matches only another PreparedItem in the same prepared state that also passes base
        // equality; null gives false.
        return item != null
            && item.isPrepared == isPrepared
            && base.Equals(other);
    }

    protected override void CloneTheDraggedItem()
    {
        // base ends by showing the serve sprite; this replaces it with the sprite for the current
        // preparation state.
        base.CloneTheDraggedItem();

        if (isPrepared)
        {
            ChangeImage(preparedSprite);
        }
        else
        {
            ChangeImage(beforePreparedSprite);
        }
    }
}
