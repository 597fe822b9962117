using System;

/// <summary>
/// The time from a web time source; null when it cannot be reached.
/// </summary>
public static class InternetTimeValidator
{
    public static DateTime? GetTheTime()
    {
        throw new NotImplementedException("issue 9");
    }
}
