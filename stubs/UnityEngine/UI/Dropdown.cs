// Stand-in for the Unity engine's Dropdown: its options and chosen index; setting value to a new index raises
// onValueChanged, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            [field: SerializeField] public string text { get; private set; }
        }

        [SerializeField] private int valueIndex;

        [field: SerializeField] public List<OptionData> options { get; private set; } = new List<OptionData>();

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => valueIndex;
            set
            {
                if (value == valueIndex || options.Count == 0)
                {
                    return;
                }
                // The engine also updates its caption label to the chosen option at this point;
                // this stub has no caption to update.
                valueIndex = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(valueIndex);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            valueIndex = 0;
        }

        public void AddOptions(List<string> options)
        {
            this.options.AddRange(options.Select(o => new OptionData(o)));
        }
    }
}
