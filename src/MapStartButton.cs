/*
 * Start button in the map info popup that, after a delay, loads the scene named by the popup's
 * current MapID, such as "Map03".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using I2.Loc;


public class MapStartButton : ButtonType
{
    private MapInfoSetter mapInfoSetter;
    [SerializeField]
    float additionalTime = 1f;

    protected override void Awake()
    {
        base.Awake();

        mapInfoSetter = transform.GetComponentInParent<MapInfoSetter>();
    }

    IEnumerator LoadNewScene()
    {
        // With the default additionalTime of 1, the wait is 2.5 seconds.
        yield return new WaitForSeconds(1.5f + additionalTime);

        AsyncOperation async = SceneManager.LoadSceneAsync(mapInfoSetter.MapID);

        while (!async.isDone)
        {
            yield return null;
        }
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();

        // No load starts while MapID has not been set.
        if (mapInfoSetter.MapID != null)
            StartCoroutine(LoadNewScene());
        else
            Debug.Log("MapID is null");
    }
}
