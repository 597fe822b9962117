// Stand-in for the Unity engine's Dropdown: its options and chosen index; setting value to a new index raises
// onValueChanged, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string textValue;

            public OptionData(string text)
            {
                textValue = text;
            }

            public string text
            {
                get => textValue;
                set => textValue = value;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private List<OptionData> optionList = new List<OptionData>();
        [SerializeField] private int valueIndex;
        [SerializeField] private DropdownEvent changed = new DropdownEvent();

        public List<OptionData> options
        {
            get => optionList;
            set => optionList = value;
        }

        public DropdownEvent onValueChanged
        {
            get => changed;
            set => changed = value;
        }

        public int value
        {
            get => valueIndex;
            set
            {
                if (value == valueIndex || optionList.Count == 0)
                {
                    return;
                }
                valueIndex = Math.Clamp(value, 0, optionList.Count - 1);
                changed.Invoke(valueIndex);
            }
        }

        public void ClearOptions()
        {
            optionList.Clear();
            valueIndex = 0;
        }

        public void AddOptions(List<string> options)
        {
            optionList.AddRange(options.Select(o => new OptionData(o)));
        }
    }
}
