/*
 * Keeps the first instance alive across scene loads and destroys the object of any later copy.
 * Only that first instance sets a 60 fps target and disables screen sleep.
 */
using UnityEngine;

public class GarnorexDontDestroyOnLoad : MonoBehaviour {
    public static GarnorexDontDestroyOnLoad Instance;

	void Awake () {
        if (Instance)
            Destroy(gameObject);
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
	}
}
