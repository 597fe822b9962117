/*
 * Something the upgrade menu can show by prefab name and sprite, and then upgrade.
 */
using UnityEngine;

public interface IUpgradable
{
    string GetPrefabName();
    Sprite GetSprite();
    void Upgrade();
    bool NoMultiplierForUpgradeMenu();
}
