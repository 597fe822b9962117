/*
 * Adds a burned state to a prepared item. SetItemAsBurned swaps the sprites, starts the particle
 * burn animation, stops the cooking animation and retypes the item as garbage. OnEnable clears the
 * flag and stops the burn animation, so a re-enabled item starts unburned. Equality also requires
 * both items to share the same burned flag.
 */
using System.Collections;
using UnityEngine;

public class BurnableItem : PreparedItem
{
    public Sprite burnedSprite;
    public Sprite burnedInHandSprite;

    private bool isBurned;

    protected AkAmbient burnedSound;
    protected ParticleBurnAnimator burnAnimator;

    protected override void Awake()
    {
        base.Awake();
        // May stay null if there is no burn animator; every later use null-checks it.
        burnAnimator = animationHolder.GetComponentInChildren<ParticleBurnAnimator>();
        if (soundEffectHolder != null && soundEffectHolder.itemBurnedEffect != null)
            burnedSound = soundEffectHolder.itemBurnedEffect;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        isBurned = false;
        if (burnAnimator != null)
        {
            burnAnimator.StopAnim();
        }
    }

    protected override void StopTheSounds(int transitionDuration)
    {
        base.StopTheSounds(transitionDuration);
        if (burnedSound != null)
            burnedSound.Stop(transitionDuration);
    }

    public void PlayBurnSound()
    {
        StartCoroutine(PlayBurnSoundEnum());
    }

    /// <summary>
    /// Stops other sounds first so the burn sound plays alone, then stops everything after two
    /// seconds, which cuts the burn sound off.
    /// </summary>
    IEnumerator PlayBurnSoundEnum()
    {
        StopTheSounds();
        if (burnedSound != null)
            burnedSound.HandleEvent(gameObject);
        yield return new WaitForSeconds(2);
        StopTheSounds();
    }

    public virtual void BeforeBurnJobs()
    {
        StopTheSounds();
        if (cookingSpriteAnimator != null)
        {
            cookingSpriteAnimator.StartSpriteAnimation();
        }
    }

    /// <summary>
    /// Needs both the flag and the garbage type, so moving the type away from garbage makes the
    /// item count as unburned.
    /// </summary>
    public bool GetIsBurned() => isBurned && currentTypeID.foodTypePart1 == FoodType_Part1.Garbage;

    public virtual void SetItemAsBurned()
    {
        isBurned = true;
        ChangeImage(burnedSprite);
        if (burnAnimator != null)
        {
            burnAnimator.StartJob();
        }

        // Falls back to the burned sprite when no separate in-hand burned sprite is assigned.
        inHandSprite = burnedInHandSprite == null ? burnedSprite : burnedInHandSprite;

        currentTypeID.foodTypePart1 = FoodType_Part1.Garbage;

        if (cookingSpriteAnimator != null)
        {
            cookingSpriteAnimator.StopSpriteAnimation();
        }
    }

    public override bool Equals(DragAndDropItem other)
    {
        BurnableItem burnableItem = null;
        if (other != null)
            burnableItem = other.GetComponent<BurnableItem>();
        return burnableItem != null && burnableItem.isBurned == isBurned && base.Equals(other);
    }
}
