using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's HUD: time bar, customer count, coin and experience count-ups, the top menu.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public Image RemainingTimeBar;
    public Text CustomerNumberText;
    public Text TotalCoinText;
    public GameObject TopMenu;

    public ParticleManager ParticleManager => ParticleManager.Instance;

    /// <summary>
    /// Counts the coin display up and sets the level's stars from the new earnings: one at the
    /// goal, two and three at the goal times the level's star ratios.
    /// </summary>
    public void SetTotalInGameCoin(float duration, int currentMoney, int updatedMoney, Vector3 startPos = default)
    {
        SimpleTweener.AddTween<int>(() => currentMoney, x => { TotalCoinText.text = x.ToString(); }, updatedMoney, duration);

        GamePlayController controller = GamePlayController.Instance;
        LevelInfo levelInfo = controller.DataManager.LevelInfo;
        int starCount = 0;
        if (updatedMoney >= controller.GoalMoney * levelInfo.thirdStarRatio)
        {
            starCount = 3;
        }
        else if (updatedMoney >= controller.GoalMoney * levelInfo.secondStarRatio)
        {
            starCount = 2;
        }
        else if (updatedMoney >= controller.GoalMoney)
        {
            starCount = 1;
        }
        controller.FinalStarCount = starCount;
    }

    /// <summary>
    /// A level-up keeps the points over the goal and pays the passed level's reward into the save
    /// at once; GamePlayController adds it up for the popup at the level's end.
    /// </summary>
    public void SetTotalExperience(int currentExperience, int updatedExperience, bool levelUp)
    {
        if (levelUp)
        {
            int level = SaveManager.GetExperienceLevel();
            Prize reward = Resources.Load<PrizeList>("Data/Common/LevelUpRewards").listOfPrizes[level - 1];
            SaveManager.SetExperienceLevel(level + 1);
            updatedExperience -= CommonDataManager.Instance.GetExperienceValue(level);
            SaveManager.AddCoins(reward.goldCount);
            SaveManager.AddDiamonds(reward.diamondCount);
            GamePlayController.Instance.LevelUpCoin += reward.goldCount;
            GamePlayController.Instance.LevelUpDiamond += reward.diamondCount;
        }
        SaveManager.SetExperiencePoints(updatedExperience);
    }

    public void ShowTopMenu(bool show, bool showButtons, bool animate)
    {
        TopMenu.SetActive(show);
    }
}
