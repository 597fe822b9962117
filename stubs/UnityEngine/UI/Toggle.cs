// Stand-in for the Unity engine's Toggle: setting isOn to a new value raises onValueChanged, as in the engine; one
// turned on in a group first turns the group's others off.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool isOnValue;

        public ToggleGroup group;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue != value)
                {
                    isOnValue = value;
                    if (value && group != null)
                    {
                        group.NotifyToggleOn(this);
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
