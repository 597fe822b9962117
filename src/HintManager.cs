/*
 * Shows a random localized hint whenever the object is enabled, picking one term from the
 * HintTermNames asset and setting it on the Localize component found in Awake.
 */
using I2.Loc;
using UnityEngine;

public class HintManager : MonoBehaviour
{
    Localize localizeComponent;
    [SerializeField] HintTermNames hintNamesHolder;
    void Awake()
    {
        localizeComponent = GetComponent<Localize>();
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        string[] hints = hintNamesHolder.GetHintTermNames();
        localizeComponent.SetTerm(hints[UnityEngine.Random.Range(0, hints.Length)]);

    }

}
