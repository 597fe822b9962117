/*
 * Publishes canvas data in static fields that any code can read. Awake finds the parent Canvas, an
 * optional child CanvasFinder canvas for dragged objects, and two scale ratios, so the last
 * instance to wake overwrites the values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasInfo : MonoBehaviour
{
    public static Vector2 scale;
    public static Canvas canvas;
    public static Canvas canvasForDraggedObject;
    private CanvasFinder canvasFinder;
    public static float canvasSizeX;

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
        canvasFinder = GetComponentInChildren<CanvasFinder>();
        if (canvasFinder != null)
        {
            // Without a CanvasFinder child, this static keeps whatever an earlier instance stored.
            canvasForDraggedObject = canvasFinder.GetComponent<Canvas>();
        }
        Vector2 sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
        canvasSizeX = sizeDelta.x;
        Vector2 referenceResolution = canvas.GetComponent<CanvasScaler>().referenceResolution;
        // x is reference width over canvas width and y is screen width over reference width; a
        // 1920 reference, a 960 canvas and a 3840 screen give (2, 2).
        scale = new Vector2(referenceResolution.x / sizeDelta.x, (float)Screen.width / referenceResolution.x);
    }
}
