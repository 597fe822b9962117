using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot that makes items on a tap and puts them into the free cells of its slot group.
/// </summary>
public class OneTapCell : MonoBehaviour, IUpgradable
{
    public SlotType slotType;
    public Image imageOfTheCell;
    public SlotUpgrader targetSlotParent;
    public FoodTypeData createdFoodType;

    protected virtual void Start()
    {
        // Registered so that an upgrade bought in the menu reaches this slot.
        GamePlayController.Instance.Upgradables.Add(this);
        GamePlayController.Instance.SpawnNewPool(createdFoodType);
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void OnTap()
    {
        CreateTheItemInSuitableCell(false);
    }

    /// <summary>
    /// Puts one new item into every free cell of the open slots; isPrepared makes them come out
    /// already prepared.
    /// </summary>
    protected List<GameObject> CreateTheItemInSuitableCell(bool isPrepared)
    {
        List<GameObject> createdItems = new List<GameObject>();
        foreach (DragAndDropCell cell in targetSlotParent.CellList)
        {
            // Cells of locked slots are inactive, and a cell still holding an item is skipped.
            if (cell.isActiveAndEnabled && cell.RootTransform.GetComponentsInChildren<DragAndDropItem>().Length <= 0)
            {
                GameObject item = GamePlayController.Instance.SpawnNewItem(createdFoodType);
                cell.ArrangeTransformSettings(item.transform, cell.RootTransform);
                PreparedItem preparedItem = item.GetComponentInChildren<PreparedItem>();
                if (isPrepared && preparedItem != null)
                {
                    preparedItem.SetItemAsPrepared();
                }
                createdItems.Add(item);
            }
        }
        return createdItems;
    }

    public virtual void Upgrade()
    {
        if (!targetSlotParent.isSlotUpgradesDifferently)
        {
            targetSlotParent.ArrangeMachineActivations();
        }
    }

    public string GetPrefabName()
    {
        return slotType.ToString();
    }

    public Sprite GetSprite()
    {
        return imageOfTheCell != null ? imageOfTheCell.sprite : null;
    }

    public bool NoMultiplierForUpgradeMenu()
    {
        return true;
    }
}
