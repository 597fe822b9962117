// Stand-in for the Facebook SDK's initialisation callback.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
