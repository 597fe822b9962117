/// <summary>
/// Variant of a food category; the names keep the underscore that FoodTypeData.Parse puts back.
/// </summary>
public enum FoodType_Part2
{
    _0 = 0,
    _1
}
