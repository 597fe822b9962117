/*
 * Shows a machine as locked or unlocked based on level progress. It registers itself with the game
 * controller on start. ArrangeMachineActivations compares the unlock level mapped to its food type
 * with the last unlocked level. Locked machines show only children named with "Lock", while
 * unlocked machines show the rest and hide those; a star-shine effect marks a new unlock.
 */
using UnityEngine;

public class LevelBasedUpgrader : MonoBehaviour, IUpgradable
{
    public FoodTypeData foodTypeID;

    void Start()
    {
        GamePlayController.Instance.LevelBasedUpgradables.Add(this);
    }

    public void ArrangeMachineActivations()
    {
        // Stays 0, which counts as unlocked, when the food type has no map entry or a null one.
        var unlockLevel = 0;
        if (GamePlayController.Instance.DataManager.LevelBasedUpgradeMap.TryGetValue(foodTypeID, out var levelBasedInfo))
        {
            if (levelBasedInfo != null) unlockLevel = levelBasedInfo.itemValue;
        }

        // Locked if the unlock level is negative or beyond the next level; for example, with level
        // 3 last unlocked, levels up to 4 open. With the cheat option on, it is also locked beyond
        // the level after the last one played.
        if (unlockLevel < 0 || unlockLevel > GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1 || Cheater.IsActive &&
            Cheater.Instance.CheaterOptions.EnableRemovalOfUnlockedItems && unlockLevel >
            GamePlayController.Instance.LastPlayedLevelID + 1)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!transform.GetChild(i).name.Contains("Lock"))
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                else transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!transform.GetChild(i).name.Contains("Lock"))
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else transform.GetChild(i).gameObject.SetActive(false);
            }

            // The effect plays only when the unlock level is exactly one past both the last
            // unlocked level and the last played level.
            if (unlockLevel == GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1 && unlockLevel == GamePlayController.Instance.LastPlayedLevelID + 1)
            {
                GamePlayController.Instance.MenuManager.ParticleManager.CreateTheAnimation(ParticleManager.Instance.StarShineParticle, transform.position, buildUpDelay: true);
            }
        }
    }

    public string GetPrefabName()
    {
        return foodTypeID.ToString();
    }

    public Sprite GetSprite()
    {
        return null;
    }

    public void Upgrade()
    {
        ArrangeMachineActivations();
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return false;
    }
}
