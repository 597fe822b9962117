// Stand-in for the Unity engine's CanvasGroup: the alpha and interactable state set on a group of UI elements.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;

        [field: SerializeField] public bool interactable { get; set; } = true;
    }
}
