/*
 * Checks the level menu of a map whose four levels hold 3, 1, 0 and 0 saved stars. BuildLevelMenu
 * makes a button prefab, registers it as a resource and also hands it to the menu, then shows the
 * hidden screen through the scene's menu system. The test reads each button's label, lock, stars
 * and clickability, and the list's scroll offset. It then presses Play and expects the game screen
 * at the last open level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMenuTests
{
    [Fact]
    public void ButtonsOpenEachLevelAfterAStarredOneAndPlayStartsTheLastOpen()
    {
        TestScene.Reset();
        // Level 3 follows a level with a star, so it opens; level 4 follows a level with none, so
        // it stays locked.
        LevelScene scene = LevelScene.Build(3, 1, 0, 0);
        LevelMenu levelMenu = BuildLevelMenu(scene);
        EngineHost.Advance(1f);

        LevelButton[] buttons = levelMenu.GetComponentsInChildren<LevelButton>();
        // Labels count from 1, while the level ID checked after Play counts from 0.
        Assert.Equal(new[] { "1", "2", "3", "4" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { true, true, true, false }, buttons.Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { false, false, false, true }, buttons.Select(b => b.transform.Find("LockIcon").gameObject.activeSelf));
        // GetComponentsInChildren skips inactive objects, so this counts only the stars left
        // active out of the prefab's three.
        Assert.Equal(new[] { 3, 1, 0, 0 }, buttons.Select(b => b.GetComponentsInChildren<Transform>().Count(t => t.name == "Star")));
        // The list is scrolled to the third of four buttons.
        Assert.Equal(400f, levelMenu.GetComponentInChildren<ScrollRectController>().content.localPosition.y);

        levelMenu.transform.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();

        // The third button is the last open one, and its ID counting from 0 is 2.
        Assert.Equal(2, scene.Controller.LastPlayedLevelID);
        Assert.True(scene.MenuSystem.transform.Find("GameMenu").gameObject.activeSelf);
        Assert.False(levelMenu.gameObject.activeSelf);
        // The log is checked as well, so an exception logged during the clicks or steps fails the
        // test.
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }

    /// <summary>
    /// The level screen: a scrolled list of buttons built from a prefab, and the Play button.
    /// </summary>
    private static LevelMenu BuildLevelMenu(LevelScene scene)
    {
        // The prefab is a Button with a LevelButton, a text label, a lock icon and a StarManager
        // group of three stars.
        GameObject button = TestScene.Add("LevelButton");
        button.AddComponent<Button>();
        button.AddComponent<LevelButton>();
        TestScene.Add<Text>("LevelText", button.transform);
        TestScene.Add("LockIcon", button.transform);
        Transform stars = TestScene.Add<StarManager>("StarGroup", button.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            TestScene.Add("Star", stars);
        }
        // It is registered under this path and also assigned as levelButtonObject below.
        EngineHost.RegisterResource("Prefabs/LevelButton", button);

        GameObject screen = TestScene.Add("LevelMenu", scene.MenuSystem.transform);
        // The screen starts inactive, and ShowScreen at the end is what activates it.
        screen.SetActive(false);
        screen.AddComponent<MenuScreen>();
        ScrollRectController scroll = TestScene.Add<ScrollRectController>("Scroll", screen.transform);
        // The content object carries the ButtonListManager and is 800 units tall.
        scroll.content = TestScene.Add<ButtonListManager>("Content", scroll.transform).gameObject.AddComponent<RectTransform>();
        scroll.content.sizeDelta = new Vector2(300f, 800f);
        LevelMenu levelMenu = screen.AddComponent<LevelMenu>();
        levelMenu.levelButtonObject = button;
        // Play calls PlayTheGame directly, with no LevelButton in between.
        TestScene.Add<Button>("PlayButton", screen.transform).onClick.AddListener(levelMenu.PlayTheGame);
        scene.MenuSystem.ShowScreen("LevelMenu");
        return levelMenu;
    }
}
