// Stand-in for the Unity engine's CanvasScaler: the resolution the UI was laid out for.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private Vector2 resolution;

        public Vector2 referenceResolution
        {
            get => resolution;
            set => resolution = value;
        }
    }
}
