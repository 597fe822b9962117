/*
 * Replaces the ready-to-serve sprite set after cloning with the raw sprite.
 */
using UnityEngine;

public class BurnableIngredientItem : IngredientItem
{
    public Sprite rawSprite;

    protected override void CloneTheDraggedItem()
    {
        base.CloneTheDraggedItem();
        ChangeImage(rawSprite);
    }
}
