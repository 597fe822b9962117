// Replacement for I2 Localization's Localize component: SetTerm puts the term's translation into the
// Text on the same GameObject.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public void SetTerm(string term)
        {
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = LocalizationManager.GetTranslation(term);
            }
        }
    }
}
