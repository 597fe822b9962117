/*
 * Fades the attached Image from its starting colour to fully transparent over one second,
 * linearly, and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Fader : MonoBehaviour 
{
    private Image faderImage;
    private Color fadeColor;

    private void Start ()
    {       
        faderImage = GetComponent<Image>();
        fadeColor = faderImage.color;

        StartCoroutine (StartCrossFadeOut());
    }

    private IEnumerator StartCrossFadeOut ()
    {       
        // Waits one frame before starting the tween.
        yield return null;
        
        // Only alpha changes, so the colour's RGB stays as set on the image.
        fadeColor.a = 0f;

        SimpleTween.SimpleTweener.AddTween(()=> faderImage.color, x => faderImage.color = x, fadeColor, 1f).Ease(SimpleTween.Easing.EaseLinear).OnCompleted(() => gameObject.SetActive(false));
    }
}
