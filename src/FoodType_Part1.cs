/// <summary>
/// Food category; Garbage is 0 so a default FoodTypeData reads as "nothing".
/// </summary>
public enum FoodType_Part1
{
    Garbage = 0,
    BurnablePlate,
    HotPlate,
    Food,
    Drink,
    ReadyToServe,
    SideFood
}
