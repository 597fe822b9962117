using UnityEngine;
using UnityEngine.UI;

public static class OpacitySetter
{
    /// <summary>
    /// Images and Texts alike (both are Graphics), hidden ones included so they show faded later.
    /// </summary>
    public static void SetAlphaInChildren(GameObject root, float alpha)
    {
        foreach (Graphic graphic in root.GetComponentsInChildren<Graphic>(true))
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
