// Stand-in for the Unity engine's Text: the string a UI label shows.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string textValue = "";

        public string text
        {
            get => textValue;
            set => textValue = value;
        }
    }
}
