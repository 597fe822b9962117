// Stand-in for the Facebook SDK's base result.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }
}
