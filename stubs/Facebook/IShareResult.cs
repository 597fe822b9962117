// Stand-in for the Facebook SDK's share result.
namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
    }
}
