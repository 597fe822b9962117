/*
 * When an ingredient is dragged out of its source cell, spawns a new item of that cell's food type
 * into the cell instead of pooling a copy. It then shows the ready-to-serve sprite on the dragged
 * item.
 */
using Garnorex.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;

public class IngredientItem : SpriteChangableItem
{
    protected override void BeginDragJob(PointerEventData eventData)
    {
        base.BeginDragJob(eventData);
            
    }

    protected override void CloneTheDraggedItem()
    {
        if (DragAndDropItem.attachedCell.GetComponent<IngredientCell>() != null) //Spawn from the cell
        {
            try
            {
                GameObject item = GamePlayController.Instance.SpawnNewItem(DragAndDropItem.attachedCell.GetComponent<IngredientCell>().foodTypeID); 
                DragAndDropItem.attachedCell.ArrangeTransformSettings(item.transform,DragAndDropItem.attachedCell.RootTransform);
            }
            catch (System.NullReferenceException ex)
            {
                AnalyticsBroadcaster.LogCustomError(AnalyticsBroadcaster.ErrorSeverity.Error,ex.ToString());
            }
        }
        else
        {
            Debug.Log("Ingredient Item is not placed as a child of ingredient cell");
        }
        
        // Runs even when no ingredient cell was found or spawning failed.
        ChangeImage(readyToServeSprite);
    }
}
