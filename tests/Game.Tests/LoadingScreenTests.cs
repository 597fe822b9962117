/*
 * Tests two pieces of scene start-up. The loading screen, woken inactive inside its menu canvas,
 * hides at load with an empty bar and shows a translated hint; once shown, its bar fills. The
 * fader starts white, fades to clear in about a second and then turns its object off, and the quit
 * button requests the application to quit.
 */
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingScreenTests
{
    [Fact]
    public void LoadingScreenIsHiddenAtLoadAndFillsItsBarWhenShown()
    {
        TestScene.Reset();
        // The menu canvas is built asleep and woken, as a scene loads, with its screens active.
        GameObject canvas = TestScene.Add("MenuCanvas");
        // The canvas sleeps while parts are added, so every component wakes together when it is
        // activated.
        canvas.SetActive(false);
        canvas.AddComponent<MenuSystem>();
        TestScene.Add<MenuScreen>("MainScreen", canvas.transform);
        GameObject screen = TestScene.Add("LoadingScreen", canvas.transform);
        Image bar = TestScene.Add<Image>("LoadingBar", TestScene.Add("LoadingBarContainer", screen.transform).transform);
        bar.fillAmount = 0f;
        GameObject hint = TestScene.Add("Hint", screen.transform);
        Text hintText = hint.AddComponent<Text>();
        hint.AddComponent<Localize>();
        HintManager hintManager = hint.AddComponent<HintManager>();
        // The scene's inspector reference to the hint list asset.
        typeof(HintManager).GetField("hintNamesHolder", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(hintManager, Resources.Load<HintTermNames>("Data/Common/HintTermNames"));
        screen.AddComponent<LoadingScreen>();

        canvas.SetActive(true);
        EngineHost.Advance(1f);
        // By then the screen has hidden itself and left its bar at zero.
        Assert.False(screen.activeSelf);
        Assert.Equal(0f, bar.fillAmount);
        string[] hintTerms = { "Hint_1", "Hint_2", "Hint_3", "Hint_4" };
        // The hint shows the translated text of one of the four terms, never a term key itself.
        Assert.Contains(hintText.text, System.Array.ConvertAll(hintTerms, LocalizationManager.GetTranslation));
        Assert.DoesNotContain(hintText.text, hintTerms);

        // Shown as the settings screen shows it while signing in.
        screen.SetActive(true);
        // A little over 2 s after being shown, the bar is above 0.9.
        EngineHost.Advance(2.1f);
        Assert.True(bar.fillAmount > 0.9f);
    }

    [Fact]
    public void FaderFadesTheSceneInAndTheQuitButtonQuits()
    {
        TestScene.Reset();
        Image fader = TestScene.Add<Image>("Fader");
        // The fader starts fully opaque, so its alpha alone measures the fade.
        fader.color = Color.white;
        GameObject quit = TestScene.Add("QuitButton");
        quit.AddComponent<Button>();
        quit.AddComponent<GameQuitButton>();
        fader.gameObject.AddComponent<Fader>();

        EngineHost.Advance(0.5f);
        // At 0.5 s the alpha is partway; by 1.1 s the fader object is off.
        Assert.InRange(fader.color.a, 0.3f, 0.8f);
        EngineHost.Advance(0.6f);
        Assert.False(fader.gameObject.activeSelf);

        quit.GetComponent<Button>().onClick.Invoke();
        // Pressing the button records a quit request that the test can read.
        Assert.True(Application.IsQuitRequested);
    }
}
