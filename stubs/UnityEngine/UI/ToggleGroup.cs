// Stand-in for the Unity engine's ToggleGroup: turning one toggle of the group on turns the others off.
namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in FindObjectsOfType<Toggle>())
            {
                if (other != toggle && other.group == this)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
