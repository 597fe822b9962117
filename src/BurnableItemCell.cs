using System.Collections;
using UnityEngine;

/// <summary>
/// Preparation cell whose prepared item burns into garbage if it is left in the cell for as long
/// again as it took to prepare.
/// </summary>
public class BurnableItemCell : PreparedItemCell
{
    private IEnumerator burnEnumInstance;
    private float burnTimeLeft = -1f;

    protected override IEnumerator StartPreparationEnum()
    {
        yield return base.StartPreparationEnum();
        // The ready sound is the rule on a burnable cell; the flag turns it off here.
        if (!oppositeOfOrdinaryFoodReadySound)
        {
            SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.food_ready, gameObject);
        }
        burnTimeLeft = preparationTime;
        StartPreparation();
    }

    protected override void StartPreparation()
    {
        base.StartPreparation();
        // A resume after a pause goes on burning from the time that was left.
        if (burnTimeLeft > 0f && mainPreparedItem is BurnableItem)
        {
            burnEnumInstance = BurnEnum((BurnableItem)mainPreparedItem);
            StartCoroutine(burnEnumInstance);
        }
    }

    protected override void StopPreparation()
    {
        base.StopPreparation();
        if (burnEnumInstance != null)
        {
            StopCoroutine(burnEnumInstance);
        }
    }

    protected override void ResetVariables()
    {
        base.ResetVariables();
        burnEnumInstance = null;
        burnTimeLeft = -1f;
    }

    private IEnumerator BurnEnum(BurnableItem burnableItem)
    {
        burnableItem.BeforeBurnJobs();
        while (burnTimeLeft > 0f)
        {
            yield return new WaitForSeconds(0.1f);
            burnTimeLeft -= 0.1f;
        }
        burnableItem.SetItemAsBurned();
        burnableItem.PlayBurnSound();
        burnEnumInstance = null;
    }
}
