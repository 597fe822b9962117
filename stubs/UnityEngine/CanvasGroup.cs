// Stand-in for the Unity engine's CanvasGroup: the alpha and interactable state set on a group of UI elements.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float alphaValue = 1f;
        [SerializeField] private bool interactableValue = true;

        public float alpha
        {
            get => alphaValue;
            set => alphaValue = value;
        }

        public bool interactable
        {
            get => interactableValue;
            set => interactableValue = value;
        }
    }
}
