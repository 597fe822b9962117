// Stand-in for the Unity engine's Graphic: a drawable UI element's colour and whether raycasts hit it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color colorValue = Color.white;
        [SerializeField] private bool raycastTargetValue = true;

        public virtual Color color
        {
            get => colorValue;
            set => colorValue = value;
        }

        public virtual bool raycastTarget
        {
            get => raycastTargetValue;
            set => raycastTargetValue = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
