// Stand-in for the Facebook SDK's app request result.
namespace Facebook.Unity
{
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
    }
}
