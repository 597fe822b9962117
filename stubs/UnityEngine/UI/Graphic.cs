// Stand-in for the Unity engine's Graphic: a drawable UI element's colour and whether raycasts hit it.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color colorValue = Color.white;
        [SerializeField] private bool raycastTargetValue = true;

        public Color color
        {
            get => colorValue;
            set => colorValue = value;
        }

        public bool raycastTarget
        {
            get => raycastTargetValue;
            set => raycastTargetValue = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
