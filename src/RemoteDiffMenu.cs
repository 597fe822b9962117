/*
 * Screen that shows the remote save summary next to the local save values and lets the player pick
 * one side after a confirmation step. SetSummary fills both columns and re-enables the two pick
 * buttons. A pick button arms the shared confirm event with that side's action and opens the
 * confirm window, and the confirm button then runs whatever action was armed last. Callers attach
 * their handlers to OnLocalSelected and OnRemoteSelected, and Reset clears them first so that
 * handlers from an earlier showing don't fire as well.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RemoteDiffMenu : MenuScreen
{
    [SerializeField]
    public Button ConfirmButton;

    [SerializeField]
    public GameObject ConfirmWindow;

    [SerializeField]
    public Text LocalExpLevel;
    [SerializeField]
    public Text LocalExpPoint;
    [SerializeField]
    public Text LocalCoin;
    [SerializeField]
    public Text LocalDiamond;
    [SerializeField]
    public Button LocalButton;
    [SerializeField]
    public Text RemoteExpLevel;
    [SerializeField]
    public Text RemoteExpPoint;
    [SerializeField]
    public Text RemoteCoin;
    [SerializeField]
    public Text RemoteDiamond;
    [SerializeField]
    public Button RemoteButton;

    /// <summary>
    /// Marked non-serialized, so these are plain runtime events built by the field initializers and
    /// get no listeners from the Inspector.
    /// </summary>
    [NonSerialized]
    public UnityEvent OnLocalSelected = new UnityEvent();
    [NonSerialized]
    public UnityEvent OnRemoteSelected = new UnityEvent();
    /// <summary>
    /// Holds at most one armed action at a time: each pick handler clears it before adding its own,
    /// so clicking Local and then Remote before confirming leaves only the Remote action.
    /// </summary>
    [NonSerialized]
    public UnityEvent OnConfirmSelected = new UnityEvent();


    protected override void Awake()
    {
        base.Awake();

        // Add listeners
        LocalButton.onClick.AddListener(() => OnClickLocal());
        RemoteButton.onClick.AddListener(() => OnClickRemote());
        ConfirmButton.onClick.AddListener(() => OnClickConfirm());

        // Forces the screen visible and clickable on load, which requires a CanvasGroup on the
        // same object.
        gameObject.GetComponent<CanvasGroup>().alpha = 1;
        gameObject.GetComponent<CanvasGroup>().interactable = true;
    }

    private void OnClickLocal()
    {
        OnConfirmSelected.RemoveAllListeners();
        OnConfirmSelected.AddListener(new UnityAction(() =>
        {
            // Both pick buttons are locked before the callback runs, so a second confirm cannot
            // pick again; only SetSummary unlocks them.
            RemoteButton.interactable = false;
            LocalButton.interactable = false;
            OnLocalSelected.Invoke();
            FindObjectOfType<MenuSystem>().GoBack(0.5f);
            ConfirmWindow.SetActive(false);
        }));

        ConfirmWindow.SetActive(true);
    }

    private void OnClickRemote()
    {
        OnConfirmSelected.RemoveAllListeners();
        OnConfirmSelected.AddListener(new UnityAction(() =>
        {
            RemoteButton.interactable = false;
            LocalButton.interactable = false;
            OnRemoteSelected.Invoke();
            FindObjectOfType<MenuSystem>().GoBack(0.5f);
            ConfirmWindow.SetActive(false);
        }));
        ConfirmWindow.SetActive(true);
    }

    private void OnClickConfirm()
    {
        // The confirm listener of the picked side goes back itself.
        OnConfirmSelected.Invoke();
    }

    public void Reset()
    {
        OnLocalSelected.RemoveAllListeners();
        OnRemoteSelected.RemoveAllListeners();
    }

    /// <summary>
    /// Expects at least four values in the order experience level, experience points, coins,
    /// diamonds. A shorter array throws IndexOutOfRangeException before any local values are
    /// written.
    /// </summary>
    public void SetSummary(int[] summaryData)
    {
        RemoteExpLevel.text= Convert.ToString(summaryData[0]);
        RemoteExpPoint.text= Convert.ToString(summaryData[1]);
        RemoteCoin.text= Convert.ToString(summaryData[2]);
        RemoteDiamond.text= Convert.ToString(summaryData[3]);
        RemoteButton.interactable = true;

        LocalExpLevel.text = Convert.ToString(SaveManager.GetExperienceLevel());
        LocalExpPoint.text = Convert.ToString(SaveManager.GetExperiencePoints());
        LocalCoin.text = Convert.ToString(SaveManager.GetCoinCount());
        LocalDiamond.text = Convert.ToString(SaveManager.GetDiamondCount());
        LocalButton.interactable = true;
    }
}
