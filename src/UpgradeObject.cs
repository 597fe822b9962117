/*
 * A toggle that stands for one upgradeable food or slot. On Start it sets the child Localize term
 * from the data manager's string for that type. It also reports the enum name used as its upgrade
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UpgradeObject : GarnorexToggle
{
    public SlotType slotObject;
    public FoodTypeData foodObject;

    private void Start()
    {
        Localize localize = GetComponentInChildren<Localize>();
        if (localize != null)
        {
            // SlotType.None is taken to mean this entry upgrades a food rather than a slot.
            if (slotObject == SlotType.None)
            {
                localize.SetTerm(GamePlayController.Instance.DataManager.GetFoodTypeString(foodObject));
            }
            else
            {
                localize.SetTerm(GamePlayController.Instance.DataManager.GetSlotTypeString(slotObject));
            }
        }
    }

    /// <summary>
    /// Returns the enum name, the same ToString form UpgradeInfo uses for its keys. Like Start, it
    /// treats SlotType.None as meaning a food.
    /// </summary>
    public string GetUpgradeName()
    {
        if (slotObject == SlotType.None)
        {
            return foodObject.ToString();
        }
        else
        {
            return slotObject.ToString();
        }
    }
}
