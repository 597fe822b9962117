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

    protected override void OnEnable()
    {
        base.OnEnable();
        GamePlayController.OnGameStart += Restock;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GamePlayController.OnGameStart -= Restock;
    }

    /// <summary>
    /// A level's start (or restart, which removes every item) stocks the empty source.
    /// </summary>
    private void Restock()
    {
        GamePlayController.Instance.SpawnNewPool(foodTypeID);
        if (rootTransform.GetComponentsInChildren<DragAndDropItem>().Length == 0)
        {
            ArrangeTransformSettings(GamePlayController.Instance.SpawnNewItem(foodTypeID).transform, rootTransform);
        }
    }

    public override bool PlaceItemForCells(DragAndDropItem draggedItem)
    {
        return false;
    }
}
