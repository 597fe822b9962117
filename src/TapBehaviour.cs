/*
 * Tap data for a SpriteChangableItem on the same object: the food type after tapping, the tap
 * sound, the board sprites and the tap particle effects. OnEnable finds the item and its optional
 * "TapEffect" particles and asks GamePlayController to set up a pool for afterTapType; the other
 * methods serve whatever code runs the tap.
 */
using UnityEngine;
using I2.Loc;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteChangableItem))]
public class TapBehaviour : MonoBehaviour
{
    public FoodTypeData afterTapType;
    public bool KeepTheSameFoodType = false;

    public AkAmbient ingredientTapSound;

    /// <summary>
    /// Odin calls ValidateBoardSprites by name and shows an error when the array is null or empty.
    /// </summary>
    [ValidateInput("ValidateBoardSprites", "There must be at least one board sprite", InfoMessageType.Error)]
    public Sprite[] OnBoardSprites;
    ParticleSystem[] tapEffects;
    SpriteChangableItem spriteChangableItem;
    UpgradeInfo upgradeInfo;

    void OnEnable()
    {
        spriteChangableItem = GetComponent<SpriteChangableItem>();
        if (spriteChangableItem.RootTransform.Find("TapEffect"))
        {
            tapEffects = spriteChangableItem.RootTransform.Find("TapEffect").GetComponentsInChildren<ParticleSystem>();
        }
        GamePlayController.Instance.SpawnNewPool(afterTapType);
    }

    public void PlayTapStartSound()
    {
        if (ingredientTapSound != null)
        {
            ingredientTapSound.HandleEvent(this.gameObject);
        }
        else
        {
            // Falls back to the shared other_veggie event when no sound is assigned.
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.other_veggie, this.gameObject);
        }
    }

    public void ApplyBoardSprite(int index)
    {
        // index must be within OnBoardSprites.
        spriteChangableItem.ChangeImage(OnBoardSprites[index]);
    }

    private bool ValidateBoardSprites(Sprite[] boardSprites)
    {

        return (boardSprites != null && boardSprites.Length > 0);
    }

    private bool ValidateSprite(Sprite sprite)
    {
        return (sprite != null);
    }

    public ParticleSystem[] GetTapEffects()
    {
        return this.tapEffects;
    }
}
