// Stand-in for the Unity engine's HorizontalLayoutGroup: a marker only, as nothing is laid out.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}
