/*
 * Holds a customer's payment and tip until the player taps it. Each SetPriceAndActivate adds a tip
 * computed from the tip level and the in-game earnings, shows one child Tip visual and makes the
 * image clickable. Taking it adds both amounts to the controller's totals, animates the coin
 * counter from the tap point and turns the sum into experience. It then clears itself and tells
 * the linked customer cell. A game-mechanics reset clears it without paying.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TipCell : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Child Tip objects indexed by tip ID.
    /// </summary>
    private Tip[] tipTypes;
    private bool isActive;
    public bool IsActive => isActive;
    private CustomerCell linkedCustomerCell;
    private int tipEarnings; // in-game earnings + tipEarnings = money to datamanager.
    private int inGameEarnings; // in-game earnings which is calculated in customer controller
    /// <summary>
    /// -1 means no tip visual to show again.
    /// </summary>
    private int lastActivatedTipId;
    private Vector3 coinPosition;

    public int TipEarnings
    {
        get { return tipEarnings; }
        set { tipEarnings = value; }
    }
    public int InGameEarnings
    {
        get { return inGameEarnings; }
        set { inGameEarnings = value; }
    }
    public CustomerCell LinkedCustomerCell
    {
        get { return linkedCustomerCell; }
        set { linkedCustomerCell = value; }
    }


    public void Awake()
    {
        tipTypes = transform.GetComponentsInChildren<Tip>();
        DeactivateTheTip();
    }

    protected virtual void OnEnable()
    {
        // Removed first so that each enable leaves one subscription, which OnDestroy removes.
        GamePlayController.OnResetGameMechanics -= DeactivateTheTip;
        GamePlayController.OnResetGameMechanics += DeactivateTheTip;
    }

    protected virtual void OnDestroy()
    {
        GamePlayController.OnResetGameMechanics -= DeactivateTheTip;
    }

    public void ActivateTheVisual(int tipID)
    {
        // IDs outside the child range are ignored and leave the cell inactive.
        if (tipID >= 0 && tipID < tipTypes.Length)
        {
            lastActivatedTipId = tipID;
            isActive = true;
            tipTypes[tipID].gameObject.SetActive(true);
            MakeRaycast(true);
        }
    }

    public void SetPriceAndActivate(int tipID)
    {
        // A quarter of the in-game earnings per tip level, rounded up and added to any earlier
        // tip: ID 2 with 50 earnings adds 25, ID 0 adds nothing but still shows the first visual.
        tipEarnings += Mathf.CeilToInt(tipID * inGameEarnings * 0.25f);
        ActivateTheVisual(tipID);
    }

    public void ActivateOnlyVisuals()
    {
        // no tip may exist after customer talking finishes
        if (isActive && lastActivatedTipId >= 0)
        {
            ActivateTheVisual(lastActivatedTipId);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The tap point is converted to world space as the start of the coin animation.
        coinPosition = Camera.main.ScreenToWorldPoint(eventData.position);
        TakeTheTip();
    }

    public void TakeTheTip()
    {
        // The old total is read first so the coin counter animates from it to the new total.
        var previousAmoutOfCoins = GamePlayController.Instance.TotalEarnings;
        if (isActive)
        {
            // With that debug option on and no customer left, both amounts are multiplied by ten.
            if (Cheater.IsActive && Cheater.Instance.CheaterOptions.EnableEarnMore &&
            GamePlayController.Instance.NoCustomerLeft)
            {
                tipEarnings = tipEarnings * 10;
                inGameEarnings = inGameEarnings * 10;
            }

            GamePlayController.Instance.TipEarnings += tipEarnings;
            GamePlayController.Instance.InGameEarnings += inGameEarnings;
            GamePlayController.Instance.TotalEarnings += (inGameEarnings + tipEarnings);

            GamePlayController.Instance.SetTotalInGameCoin(previousAmoutOfCoins, GamePlayController.Instance.TotalEarnings, coinPosition);

            // *********************************** EXPERIENCE **************************
            int newExpPoints;
            var expCalculationModifier = 3;

            // The division by 3 is integer division before the map modifier and rounding up: 50
            // total gives 16, and a modifier of 1.5 gives 24.
            var xpPoints = Mathf.CeilToInt(((tipEarnings + inGameEarnings) / expCalculationModifier) * MapRequirementsInfo.Instance.GetModifierByMapID(GamePlayController.Instance.mapID));
            newExpPoints = (SaveManager.GetExperiencePoints()) + xpPoints;
            var goalExperience = CommonDataManager.Instance.GetExperienceValue(SaveManager.GetExperienceLevel());
            // Strictly greater, so landing exactly on the goal is not a level up.
            if (newExpPoints > goalExperience) // LEVEL UP
            {
                GamePlayController.Instance.SetGameExperience(SaveManager.GetExperiencePoints(), newExpPoints, true);
            }
            else // NO LEVEL UP
            {
                GamePlayController.Instance.SetGameExperience(SaveManager.GetExperiencePoints(), newExpPoints, false);
            }
            // *********************************** EXPERIENCE **************************

            DeactivateTheTip();
            // By now the tip is deactivated and zeroed, so a repeated tap finds isActive false and
            // pays nothing; the customer cell is told last.
            GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.TipTaken); 
            linkedCustomerCell.ChangeCellAvailabilityFromTip();
        }
    }


    private void DeactivateTheTip()
    {
        isActive = false;
        tipEarnings = 0;
        inGameEarnings = 0;
        lastActivatedTipId = -1;
        MakeRaycast(false);
        DeactivateOnlyVisuals();
    }

    public virtual void MakeRaycast(bool condition)
    {
        var imageComp = GetComponent<Image>();
        if (imageComp != null)
        {
            imageComp.raycastTarget = condition;
        }
    }

    private void DeactivateOnlyVisuals()
    {
        // All visuals are hidden, whichever one was shown.
        for (int i = 0; i < tipTypes.Length; i++)
        {
            tipTypes[i].gameObject.SetActive(false);
        }
    }
}
