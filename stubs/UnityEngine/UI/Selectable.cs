// Stand-in for the Unity engine's Selectable: a UI control that can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool interactableValue = true;

        public bool interactable
        {
            get => interactableValue;
            set => interactableValue = value;
        }
    }
}
