/*
 * Value type naming a food by two enum parts. Equality compares both parts, Parse reads a value
 * from an underscore-separated string, and ToString joins the two enum names.
 */
using System;

[Serializable]
public struct FoodTypeData
{
    public FoodType_Part1 foodTypePart1;
    public FoodType_Part2 foodTypePart2;

    public bool Equals(FoodTypeData otherFoodTypeData)
    {
        return foodTypePart1 == otherFoodTypeData.foodTypePart1 && foodTypePart2 == otherFoodTypeData.foodTypePart2;
    }

    public static bool operator == (FoodTypeData x, FoodTypeData y)
    {
        return x.foodTypePart1 == y.foodTypePart1 && x.foodTypePart2 == y.foodTypePart2;
    }

    public static bool operator != (FoodTypeData x, FoodTypeData y)
    {
        return !(x==y);
    }

    /// <summary>
    /// Splits on '_'. The first piece becomes part 1, with initialType passed as the fallback; the
    /// second piece, with its '_' put back, becomes part 2, with _0 as the fallback. Without an
    /// underscore, part 2 keeps its default, and pieces after the second are ignored.
    /// </summary>
    public static FoodTypeData Parse(string foodTypeStr, FoodType_Part1 initialType)
    {
        string[] types = foodTypeStr.Split('_');
        FoodTypeData parsedFoodType = new FoodTypeData();
        parsedFoodType.foodTypePart1 = EnumParser.ToEnum<FoodType_Part1>(types[0], initialType);
        if (types.Length > 1)
        {
            parsedFoodType.foodTypePart2 = EnumParser.ToEnum<FoodType_Part2>(("_" + types[1]), FoodType_Part2._0);
        }

        return parsedFoodType;
    }

    public static FoodTypeData Create(FoodType_Part1 foodTypePart1, FoodType_Part2 foodTypePart2)
    {
        return new FoodTypeData{foodTypePart1 = foodTypePart1, foodTypePart2 = foodTypePart2 };
    }

    /// <summary>
    /// Concatenates the names with no separator, so the result is not in the form Parse splits.
    /// </summary>
    public override string ToString()
    {
        return foodTypePart1.ToString() + foodTypePart2.ToString();
    }
}
