using Xunit;

public class FoodTypeDataTests
{
    [Fact]
    public void ParseReadsBothPartsAndFallsBackOnUnknownNames()
    {
        FoodTypeData parsed = FoodTypeData.Parse("Food_1", FoodType_Part1.Garbage);
        Assert.Equal(FoodType_Part1.Food, parsed.foodTypePart1);
        Assert.Equal(FoodType_Part2._1, parsed.foodTypePart2);

        FoodTypeData unknown = FoodTypeData.Parse("NoSuchFood_x", FoodType_Part1.Drink);
        Assert.Equal(FoodType_Part1.Drink, unknown.foodTypePart1);
        Assert.Equal(FoodType_Part2._0, unknown.foodTypePart2);
    }
}
