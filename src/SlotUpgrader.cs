/*
 * Unlocks slot machines and sets the preparation time from slot data, both read at the upgrade
 * level stored under the slot type's name. Start gathers the child slots. It arranges them at
 * once, or only loads the values when isSlotUpgradesDifferently is set. ArrangeMachineActivations
 * opens the last unlockedSlotCount slots and locks the earlier ones. It also plays an effect on
 * slots opened since the last call and gives the preparation time to every prepared-item cell.
 */
using UnityEngine;

public class SlotUpgrader : MonoBehaviour
{
    public SlotType slotType;
    public Sprite slotSprite;
    public bool isSlotUpgradesDifferently;

    [HideInInspector] public int ItemPreparationTime => itemPreparationTime;
    [HideInInspector] public DragAndDropCell[] CellList => cellList;

    private Slot[] machineList;
    private int itemPreparationTime = 0;
    private int unlockedSlotCount = 0;
    private int prevSlotCount;

    private DragAndDropCell[] cellList;

    void Start()
    {
        machineList = GetComponentsInChildren<Slot>();
        // With fewer than 100 slots, Length − 100 is below every index, so the first arrangement
        // plays no unlock effect.
        prevSlotCount = 100;
        if (!isSlotUpgradesDifferently) ArrangeMachineActivations();
        else UpdateDataValues();
    }

    public void UpdateDataValues()
    {
        int upgradeLevel = 0;

        // If there is no entry, the level stays 0, which skips the lookup and keeps the previous
        // values.
        GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues.TryGetValue(slotType.ToString(),
            out upgradeLevel);
        if (upgradeLevel > 0)
        {
            if (GamePlayController.Instance.DataManager.SlotInfoList != null)
            {
                foreach (SlotInfo slotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
                {
                    if (slotInfo.SlotType == slotType)
                    {
                        // Level n reads index n − 1 of each detail array; for example, level 2
                        // takes the second count and time.
                        unlockedSlotCount = slotInfo.FirstDetail[upgradeLevel - 1];
                        itemPreparationTime = slotInfo.SecondDetail[upgradeLevel - 1];
                        break;
                    }
                }
            }
            else Debug.LogError(" There is a problem with ItemInfoList Data");
        }
    }

    public void ArrangeMachineActivations()
    {
        UpdateDataValues();
        if (unlockedSlotCount > 0)
        {
            for (int i = 0; i < machineList.Length; i++)
            {
                // Slots unlock from the end: with 5 slots and 2 unlocked, indices 3 and 4 open and
                // 0 to 2 stay locked.
                if (i < machineList.Length - unlockedSlotCount)
                {
                    for (int j = 0; j < machineList[i].transform.childCount; j++)
                    {
                        if (!machineList[i].transform.GetChild(j).name.Contains("Lock"))
                        {
                            machineList[i].transform.GetChild(j).gameObject.SetActive(false);
                        }
                        else machineList[i].transform.GetChild(j).gameObject.SetActive(true);
                    }
                }
                else
                {
                    for (int j = 0; j < machineList[i].transform.childCount; j++)
                    {
                        if (!machineList[i].transform.GetChild(j).name.Contains("Lock"))
                        {
                            machineList[i].transform.GetChild(j).gameObject.SetActive(true);
                        }
                        else machineList[i].transform.GetChild(j).gameObject.SetActive(false);
                    }

                    // Only slots opened since the last call get the effect: going from 2 to 3 of 5
                    // gives 5 − 2 = 3, so only index 2 plays it.
                    if (i < machineList.Length - prevSlotCount)
                        GamePlayController.Instance.MenuManager.ParticleManager.
                            CreateInGameAnimation(ParticleManager.Instance.StarShineParticle,
                                machineList[i].transform.position);
                }
            }

            prevSlotCount = unlockedSlotCount;
        }
        else Debug.Log("There is a problem with prefabName in UpgradeInfo: " + slotType);

        // Includes inactive children, so cells under locked slots also get the preparation time.
        cellList = GetComponentsInChildren<DragAndDropCell>(true);

        if (unlockedSlotCount > 0)
        {
            foreach (var cell in cellList)
            {
                if (cell.GetComponent<PreparedItemCell>() != null)
                {
                    cell.GetComponent<PreparedItemCell>().SetPreparationTime(itemPreparationTime);
                }
            }
        }
    }
}
