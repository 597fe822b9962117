// Stand-in for the Unity engine's layout groups: markers only, as nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
