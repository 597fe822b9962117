using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's HUD: time bar, customer count, coin and experience count-ups, the top menu.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public Image RemainingTimeBar;
    public Text CustomerNumberText;

    public ParticleManager ParticleManager => ParticleManager.Instance;

    public void SetTotalInGameCoin(float duration, int currentMoney, int updatedMoney)
    {
        throw new NotImplementedException("issue 6");
    }

    public void SetTotalInGameCoin(float duration, int currentMoney, int updatedMoney, Vector3 startPos)
    {
        throw new NotImplementedException("issue 6");
    }

    public void SetTotalExperience(int currentExperience, int updatedExperience, bool levelUp)
    {
        throw new NotImplementedException("issue 9");
    }

    public void ShowTopMenu(bool show, bool showButtons, bool animate)
    {
        throw new NotImplementedException("issue 6");
    }
}
