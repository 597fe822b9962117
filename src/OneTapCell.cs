using System;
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

    protected virtual void Start()
    {
        // Registered so that an upgrade bought in the menu reaches this slot.
        GamePlayController.Instance.Upgradables.Add(this);
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void OnTap()
    {
        throw new NotImplementedException("issue 7");
    }

    protected List<GameObject> CreateTheItemInSuitableCell(bool isPrepared)
    {
        throw new NotImplementedException("issue 7");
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
