/*
 * Collects child MapButtons and gives each a list index, a name of "Map" plus its two-digit mapID,
 * and a 1-based label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapButtonManager : MonoBehaviour
{
    //main 
    public string typeName;

    private ButtonType[] buttonTypeArray;
    private RectTransform lastButtonLocation;

    public bool setButtonsOnAwake = false;

    private MapButton[] mapButton;

    //get sets
    public RectTransform LastButtonLocation { get { return lastButtonLocation; } set { lastButtonLocation = value; } }

    void Awake()
    {
        if (setButtonsOnAwake == true)
        {
            SetButtons();
        }
    }

    //classical
    public void SetButtons()
    {
        mapButton = GetComponentsInChildren<MapButton>();
        buttonTypeArray = mapButton;

        for (int i = 0; i < buttonTypeArray.Length; i++)
        {
            buttonTypeArray[i].ItemID = i;
            // Example: the third child with mapID 7 gets ItemID 2, ItemName "Map07" and label "3";
            // the label follows child order, not mapID.
            buttonTypeArray[i].ItemName = "Map" + mapButton[i].mapID.ToString("D2");
            buttonTypeArray[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
        }
    }
}
