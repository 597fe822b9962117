// Stand-in for the Unity engine's Button: whether it can be pressed; the host presses it with onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [SerializeField] private bool interactableValue = true;

        public UnityEvent onClick { get; } = new UnityEvent();

        public bool interactable
        {
            get => interactableValue;
            set => interactableValue = value;
        }
    }
}
