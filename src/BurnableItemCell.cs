/// <summary>
/// Preparation cell whose prepared item burns if it is left in the cell.
/// </summary>
public class BurnableItemCell : PreparedItemCell
{
}
