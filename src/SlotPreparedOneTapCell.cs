/*
 * Runs a timed preparation in a cell. A tap sets a countdown, four seconds in the tutorial and
 * otherwise the parent slot's preparation time. A coroutine then plays the child animators and the
 * preparation sound, counts the time down in tenth-second steps, creates the item and fires the
 * end events. Game-controller events drive it from outside: pause stops only the sound, resume
 * restarts the coroutine with whatever time is left, and a mechanics reset stops the coroutine and
 * mutes sounds until the next game start clears the flag. The stored coroutine is stopped before
 * any new one is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// This script makes the item creation control according to the 'waitingTimeLeft'.
/// </summary>
public class SlotPreparedOneTapCell : SlotUpgradableOneTapCell
{
    /// <summary>
    /// Invoked both by StopPreparation and at the end of every finished preparation; the attribute
    /// keeps data serialized under the former name.
    /// </summary>
    [FormerlySerializedAs("OnPrepared")]
    [SerializeField]
    public UnityEvent OnInitialized;
    public UnityEvent OnPrepare;
    public UnityEvent OnEndOfPrepared;
    private IEnumerator preparationEnumInstance;
    private ParticleAnimator preparationAnim;
    private PickleTransformAnimator pickleAnim;
    private LavasAnimator lavasAnim;
    private AkAmbient preperationSound;
    private AkAmbient preparedSound;
    private SoundEffectHolder soundEffectHolder;
    /// <summary>
    /// Zero or below means idle; ResetTheValues sets -1, and OnTap only starts a new preparation
    /// from that idle state.
    /// </summary>
    private float waitingTimeLeft; // in seconds
    /// <summary>
    /// Set by KillTheSounds on a mechanics reset; while true neither the preparation sound nor the
    /// finish sound starts, until ResetTheValues clears it at game start.
    /// </summary>
    private bool soundKilled;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Resume reuses StartPreparation, so an interrupted preparation continues from the
        // remaining waitingTimeLeft, and with no time left the cell is only stopped.
        GamePlayController.OnGameStart += ResetTheValues;
        GamePlayController.OnGamePause += StopTheSounds;
        GamePlayController.OnGameResume += StartPreparation;
        // Both handlers run on a reset: the coroutine and visuals stop, then sounds stay muted.
        GamePlayController.OnResetGameMechanics += StopPreparation;
        GamePlayController.OnResetGameMechanics += KillTheSounds;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GamePlayController.OnGameStart -= ResetTheValues;
        GamePlayController.OnResetGameMechanics -= StopPreparation;
        GamePlayController.OnGamePause -= StopTheSounds;
        GamePlayController.OnGameResume -= StartPreparation;
        GamePlayController.OnResetGameMechanics -= KillTheSounds;
    }

    protected override void Start()
    {
        base.Start();

        // Events left null by serialization are created here, so later Invoke calls need no null
        // checks.
        if (OnPrepare == null)
            OnPrepare = new UnityEvent();
        if (OnInitialized == null)
            OnInitialized = new UnityEvent();
        if (OnEndOfPrepared == null)
            OnEndOfPrepared = new UnityEvent();
        preparationAnim = GetComponentInChildren<ParticleAnimator>();

        // The particle child stays hidden until a preparation starts.
        if (preparationAnim != null)
            preparationAnim.gameObject.SetActive(false);
        pickleAnim = GetComponentInChildren<PickleTransformAnimator>();
        lavasAnim = GetComponentInChildren<LavasAnimator>();

        soundEffectHolder = GetComponent<SoundEffectHolder>();
        if (soundEffectHolder != null && soundEffectHolder.itemPreparationEffect != null)
            preperationSound = soundEffectHolder.itemPreparationEffect;
        if (soundEffectHolder != null && soundEffectHolder.itemPrepared != null)
            preparedSound = soundEffectHolder.itemPrepared;
    }

    private void ResetTheValues()
    {
        waitingTimeLeft = -1;
        soundKilled = false;
    }

    public override void OnTap()
    {
        // Taps during a running preparation are ignored.
        if (waitingTimeLeft <= 0)
        {
            waitingTimeLeft = (GamePlayController.Instance.TutorialManager.IsTutorialActive) 
                ? 4f
                : targetSlotParent.ItemPreparationTime; // in seconds
            StartPreparation();
            // The tutorial is notified only after the coroutine has been started.
            GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.CellTapped, gameObject);
        }
    }

    protected virtual void StartPreparation()
    {
        StopPreparation();
        
        // Coroutines cannot run on an inactive object, so a disabled cell, or one with no time
        // left, is only stopped.
        if (isActiveAndEnabled && waitingTimeLeft > 0)
        {
            preparationEnumInstance = PrepareItemsBeforeCreating();
            StartCoroutine(preparationEnumInstance);
            OnPrepare.Invoke();
        }
    }
    
    protected virtual void StopPreparation()
    {
        // Fires on every stop, even when no preparation was running.
        OnInitialized.Invoke();
        if (preparationEnumInstance != null)
            StopCoroutine(preparationEnumInstance);
        if (preparationAnim != null)
            preparationAnim.gameObject.SetActive(false);
        if (pickleAnim != null)
            pickleAnim.StopSpriteAnimation();
        if (lavasAnim != null)
            lavasAnim.StopSpriteAnimation();
        
        StopTheSounds();
    }

    /// This function makes the flushed item come back to the cell if waiting time is not zero
    private IEnumerator PrepareItemsBeforeCreating()
    {
        if (preparationAnim != null)
        {
            preparationAnim.gameObject.SetActive(true);
            preparationAnim.PlayAnim();
        }
        if (pickleAnim != null)
            pickleAnim.StartSpriteAnimation();
        if (lavasAnim != null)
            lavasAnim.StartSpriteAnimation();
        PlayTheSounds();
        // Because the time lives in the field, a stop and restart resumes from the remaining
        // value; a 4 s wait takes about forty 0.1 s waits.
        while (waitingTimeLeft > 0)
        {
            yield return new WaitForSeconds(.1f);
            waitingTimeLeft -= .1f;
        }
        
        // The first created object is reported to the tutorial; an empty list skips both the
        // tutorial update and the finish sound.
        List<GameObject> createdObjList = CreateTheItemInSuitableCell(true);
        if (createdObjList.Count > 0)
        {
            GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemUnlocked, createdObjList[0]);
            // Sound of finish event
            if(!soundKilled && preparedSound != null)
                preparedSound.HandleEvent(gameObject);            
        }

        if (preparationAnim != null)
            preparationAnim.gameObject.SetActive(false);
        if (pickleAnim != null)
            pickleAnim.StopSpriteAnimation();
        if (lavasAnim != null)
            lavasAnim.StopSpriteAnimation();
            
        // Both events fire whether or not an item was created.
        OnInitialized.Invoke();
        OnEndOfPrepared.Invoke();

        StopTheSounds();
    }

    protected void PlayTheSounds()
    {
        // Any running preparation sound is stopped before it is started again.
        StopTheSounds();
        
        if (!soundKilled && preperationSound != null)
            preperationSound.HandleEvent(gameObject);
    }
    
    protected virtual void KillTheSounds()
    {
        StopTheSounds();
        soundKilled = true;
    }
    
    protected virtual void StopTheSounds()
    {
        // A transition of zero stops the sound at once.
        StopTheSounds(0);
    }
    
    protected virtual void StopTheSounds(int transitionDuration)
    {
        if (preperationSound != null)
            preperationSound.Stop(transitionDuration, AkCurveInterpolation.AkCurveInterpolation_Linear);
    }

    public override void Upgrade()
    {
        // The parent slot's data is refreshed before the base upgrade swaps the slot image.
        targetSlotParent.UpdateDataValues();
        base.Upgrade();
    }
}
