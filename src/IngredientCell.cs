/// <summary>
/// Unlimited source of one food: a fresh item of foodTypeID replaces each one dragged away.
/// </summary>
public class IngredientCell : DragAndDropCell
{
    public FoodTypeData foodTypeID;

    protected override void Awake()
    {
        base.Awake();
        cellType = CellType.UnlimitedSource;
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        return false;
    }
}
