/*
 * Swaps the cell's image for the sprite of a resource prefab chosen by the slot's upgrade level
 * and the current map, at start and after each upgrade. Only upgrades, not the start-up call, also
 * spawn a star-shine particle at the image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the visual update aspect of the class.
/// </summary>
public class SlotUpgradableOneTapCell : OneTapCell
{
    protected override void Start()
    {
        base.Start();
        UpgradeImageOfTheSlot(true);
    }

    private void UpgradeImageOfTheSlot(bool onStart)
    {
        int slotLevel;
        // A slot type missing from UpgradeValues leaves slotLevel at 0, which skips loading and
        // logs a message.
        GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues.TryGetValue(slotType.ToString(), out slotLevel);

        string slotGroupName = null;
        GamePlayController.Instance.DataManager.SlotTypeMap.TryGetValue(slotType, out slotGroupName);
        GameObject slotPrefab = null;
        if (slotLevel > 0)
        {
            // The path joins the two-digit map ID, the group name from SlotTypeMap and the level:
            // map 3, group Oven, level 2 gives "Prefabs/Map03/Oven 2".
            slotPrefab = Resources.Load(string.Format($"Prefabs/Map{GamePlayController.Instance.mapID:D2}/{slotGroupName} {slotLevel}")) as GameObject;
        }
        else
        {
            Debug.Log("There is a problem with prefabName in UpgradeInfo");
        }
        if (imageOfTheCell == null)
        {
            Debug.LogError("Image of the cell is missing: " + gameObject.name);
        }
        else if (slotPrefab == null)
        {
            Debug.LogError("Image prefab is missing: " + string.Format($"Prefabs/Map{GamePlayController.Instance.mapID:D2}/{slotGroupName} {slotLevel} and SlotType: {targetSlotParent.slotType}"));
        }
        else
        {
            imageOfTheCell.sprite = slotPrefab.GetComponent<Image>().sprite;
            if (!onStart)
                GamePlayController.Instance.MenuManager.ParticleManager.CreateInGameAnimation(ParticleManager.Instance.StarShineParticle, imageOfTheCell.transform.position);
        }
    }

    public override void Upgrade()
    {
        base.Upgrade();
        UpgradeImageOfTheSlot(false);
    }
}
