/*
 * Exposes the invariant culture as a shared static field.
 */
namespace RestSharp.Contrib
{
    using System.Globalization;

    internal class Helpers
    {
        public static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;
    }
}
