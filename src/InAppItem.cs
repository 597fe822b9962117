using System;
using UnityEngine;

/// <summary>
/// One product of the store window.
/// </summary>
public class InAppItem : MonoBehaviour
{
    public void ChangeProductName(string productId)
    {
        throw new NotImplementedException("issue 13");
    }

    public void SetItemImage(Sprite sprite)
    {
        throw new NotImplementedException("issue 13");
    }
}
