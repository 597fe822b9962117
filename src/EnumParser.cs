/*
 * Parses a string into enum T, returning the given default when parsing fails.
 */
using System;

public static class EnumParser
{
    public static T ToEnum<T>(string value, T defaultValue) where T : struct
    {
        T result;
        return Enum.TryParse(value, out result) ? result : defaultValue;
    }
}
