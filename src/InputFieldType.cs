/*
 * Caches the InputField on the same object at Awake and exposes it read-only.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldType : MonoBehaviour
{
    [HideInInspector] public InputField InputField => inputField;

    private InputField inputField;
    
    private void Awake()
    {
        inputField = GetComponent<InputField>();
    }
}
