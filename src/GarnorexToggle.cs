using System;
using UnityEngine;

/// <summary>
/// A selectable entry of a GarnorexToggleGroup.
/// </summary>
public class GarnorexToggle : MonoBehaviour
{
    public void ChangeInteractable(bool condition)
    {
        throw new NotImplementedException("issue 10");
    }
}
