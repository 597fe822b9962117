/*
 * Prepared item for tea: both preparation steps run the base behaviour, then set the animation of
 * the PreparedItemCell under the root's parent, on when preparation starts and off when the item
 * is marked prepared.
 */
using UnityEngine;

public class TeaItem : PreparedItem
{
    public override void BeforePreparationJobs()
    {
        base.BeforePreparationJobs();

        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        { rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(true); }
    }

    public override void SetItemAsPrepared()
    {
        base.SetItemAsPrepared();
        if (rootTransform.parent.GetComponentInChildren<PreparedItemCell>() != null)
        { rootTransform.parent.GetComponentInChildren<PreparedItemCell>().CellAnimationForPreparedItem(false); }
    }
}
