/*
 * Button that waits a delay and then loads the MainMenu scene in place of every open scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMainMenu : ButtonType
{
    [SerializeField]
    private float additionalTime = 1f;

    public GoToMainMenu()
    {
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        StartCoroutine(LoadMainMenu());
    }

    private IEnumerator LoadMainMenu()
    {
        // With the default additionalTime of 1 the wait is 2.5 seconds; deactivating or destroying
        // this object before then stops the coroutine, and no load happens.
        yield return new WaitForSeconds(1.5f + additionalTime);
        AsyncOperation operation = SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
        while (!operation.isDone)
        {
            yield return null;
        }
    }
}
