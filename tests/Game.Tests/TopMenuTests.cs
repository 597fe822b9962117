/*
 * Builds a bare top bar over saved money and experience and checks the texts and bar fill it
 * shows. Also checks that a coin spend is saved at once while the coin text counts down over time,
 * and which button holder a config variant turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TopMenuTests
{
    [Fact]
    public void SpendCountsTheCoinsDownToTheNewSavedValue()
    {
        TestScene.Reset();
        SaveManager.AddCoins(1000);
        SaveManager.AddDiamonds(20);
        SaveManager.SetExperiencePoints(10);
        TopMenuManager topMenu = TestScene.AddTopBar();
        EngineHost.Step();

        Text coinText = topMenu.transform.Find("ButtonHolder/CoinContainerButton/CoinText").GetComponent<Text>();
        Assert.Equal(Shown(1000), coinText.text);
        Assert.Equal(Shown(20), topMenu.transform.Find("ButtonHolder/DiamondContainerButton/DiamondText").GetComponent<Text>().text);
        // 10 of 20 experience points shows as "10/20" and fills the blue bar to 0.5.
        Assert.Equal("10/20", topMenu.transform.Find("ButtonHolder/ExperienceContainer/ExperienceText").GetComponent<Text>().text);
        Assert.Equal(0.5f, topMenu.transform.Find("ButtonHolder/ExperienceContainer/ExperienceBarBlue").GetComponent<Image>().fillAmount);

        // The saved count drops to 600 at once and the spend sound is posted.
        topMenu.DecreaseAndSaveMoney(MoneyType.Coin, 400);
        Assert.Equal(600, SaveManager.GetCoinCount());
        Assert.Contains(SoundManagerWwise.ui_coin_spent, AkSoundEngine.PostedEvents);
        // At 0.4 seconds the text is neither the old nor the new count; by 0.9 seconds it has
        // reached 600.
        EngineHost.Advance(0.4f);
        Assert.NotEqual(Shown(1000), coinText.text);
        Assert.NotEqual(Shown(600), coinText.text);
        EngineHost.Advance(0.5f);
        Assert.Equal(Shown(600), coinText.text);
    }

    [Fact]
    public void AVariantNamedByTheConfigReplacesTheDefaultButtonHolder()
    {
        TestScene.Reset();
        SaveManager.AddCoins(300);
        // Variant 2 selects the holder named ButtonHolder_2; the default holder is hidden and the
        // variant holder shows the coins.
        RemoteConfigContainer.GetConfig<GeneralConfig>("general").ABTestVariantId = 2;
        TopMenuManager topMenu = TestScene.AddTopBar(null, "ButtonHolder", "ButtonHolder_2");
        EngineHost.Step();

        Assert.False(topMenu.transform.Find("ButtonHolder").gameObject.activeSelf);
        Assert.True(topMenu.transform.Find("ButtonHolder_2").gameObject.activeSelf);
        Assert.Equal(Shown(300), topMenu.transform.Find("ButtonHolder_2/CoinContainerButton/CoinText").GetComponent<Text>().text);
    }

    private static string Shown(int count)
    {
        // N0 groups thousands with the current culture's separator and shows no decimals, so 1000
        // reads "1,000" in an English culture; the expected texts use the same formatting.
        return string.Format("{0:N0}", count);
    }
}
