// Stand-in for the Facebook SDK's callback for its UI covering or uncovering the game.
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
