using UnityEngine;

/// <summary>
/// Sound slots of an item or cell; an empty slot falls back to SoundManagerWwise's default.
/// </summary>
public class SoundEffectHolder : MonoBehaviour
{
    public AkAmbient itemPlaced;
    public AkAmbient itemTaken;
    public AkAmbient itemPreparationEffect;
    public AkAmbient itemPrepared;
    public AkAmbient itemBurnedEffect;
}
