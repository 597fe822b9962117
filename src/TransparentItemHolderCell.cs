/*
 * Acts as an item holder cell that, once flushed, also stops taking raycasts.
 */
using UnityEngine;

public class TransparentItemHolderCell : ItemHolderCell
{
    public override void Flushed()
    {
        base.Flushed();
        MakeRaycast(false);
    }
}
