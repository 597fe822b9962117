/*
 * Keeps the item's image fully transparent from each enable until it is marked prepared, then
 * shows it white.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvisiblePreparedItem : PreparedItem
{
    protected override void OnEnable()
    {
        base.OnEnable();
        GetComponent<Image>().color = Color.clear;
    }

    public override void SetItemAsPrepared()
    {
        base.SetItemAsPrepared();
        GetComponent<Image>().color = Color.white;
    }
}
