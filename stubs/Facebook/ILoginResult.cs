// Stand-in for the Facebook SDK's login result.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
