/*
 * Fills a UI Dropdown on the same object with numbered labels in Awake and selects the first entry
 * in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropdownType : MonoBehaviour
{
    public int dropdownCount; 
    public string dropdownName;

    protected Dropdown dropdown;

    public Dropdown Dropdown
    {
        get { return dropdown; }
    }

    protected virtual void Awake()
    {
        if (GetComponent<Dropdown>() != null)
        {
            dropdown = transform.GetComponent<Dropdown>();
            dropdown.ClearOptions();

            List<string> optionData = new List<string>();

            for (int i = 0; i < dropdownCount; i++)
            {
                // Labels are one-based and zero-padded: dropdownName Map with dropdownCount 3
                // gives Map01, Map02, Map03.
                optionData.Add(string.Format("{0}{1:D2}", dropdownName, i + 1));
            }

            dropdown.AddOptions(optionData);
        }
    }

    protected void Start()
    {
        // Start needs the Dropdown found in Awake; without one on the object the field stays null.
        dropdown.value = 0;
    }
}
