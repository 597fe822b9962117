/*
 * Plays a level's tutorial and its edge cases. While the tutorial runs, only the current step's
 * item is a raycast target and the level clock stays still. The first customer is served a plate
 * with a kebab, the second an ayran, and the tutorial ends when the second tip is tapped. Quitting
 * during a tutorial must not leave it on for the next level. A level with stars, or without
 * tutorial data, starts none.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTutorialTests
{
    /// <summary>
    /// An item can be pressed only while its Image takes raycasts, and the tutorial switches that
    /// per step.
    /// </summary>
    private static bool Clickable(DragAndDropItem item)
    {
        return item.GetComponent<Image>().raycastTarget;
    }

    [Fact]
    public void FirstPlayOfALevelRunsItsTutorialToTheEnd()
    {
        TestScene.Reset();
        // No stars are given, so nothing is saved and level 0 is played as never played before.
        LevelScene scene = LevelScene.Build();
        scene.StartLevel(0);
        EngineHost.Advance(1.5f);
        CustomerCell seat = scene.TakenSeat();
        DragAndDropItem plate = LevelScene.ItemAt(scene.Sources["Plate"]);

        // Step 1, the plate: only plates can be picked up, and the level clock waits.
        Assert.True(scene.Tutorial.IsTutorialActive);
        Assert.True(Clickable(plate));
        Assert.False(Clickable(LevelScene.ItemAt(scene.Sources["Kebab"])));
        Assert.Contains(plate.RootTransform.gameObject, scene.Tutorial.tutorializedObjects);
        // 1.5 s have passed, yet the bar is still full, so the clock waits during the tutorial.
        Assert.Equal(1f, scene.Menu.RemainingTimeBar.fillAmount);
        // Moving the plate to the holder ends step 1 and locks the plate until the kebab is on it.
        LevelScene.Drag(plate, scene.Holder);

        // Step 2, the kebab on the plate; that finishes the first order, so the plate is served.
        Assert.False(Clickable(plate));
        // The kebab goes onto the PlateCell under the plate's root, not onto the plate item.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), plate.RootTransform.GetComponentInChildren<PlateCell>());
        Assert.True(Clickable(plate));
        LevelScene.Drag(plate, seat);
        LevelScene.Tap(seat.TipCell);

        // Step 3, the ayran: the next customer comes once the seat is free.
        EngineHost.Advance(2.5f);
        DragAndDropItem ayran = LevelScene.ItemAt(scene.Sources["Ayran"]);
        Assert.True(Clickable(ayran));
        Assert.False(Clickable(LevelScene.ItemAt(scene.Sources["Plate"])));
        CustomerCell second = scene.TakenSeat();
        LevelScene.Drag(ayran, second);
        Assert.True(scene.Tutorial.IsTutorialActive);
        LevelScene.Tap(second.TipCell);

        // The second tip ends the tutorial, and every source item takes raycasts again.
        Assert.False(scene.Tutorial.IsTutorialActive);
        Assert.All(scene.Sources.Values.Select(LevelScene.ItemAt), item => Assert.True(Clickable(item)));
        EngineHost.Advance(5f);
        // After 5 s without a tutorial the clock has started to run.
        Assert.True(scene.Menu.RemainingTimeBar.fillAmount < 1f);
    }

    [Fact]
    public void QuittingALevelInItsTutorialLeavesNoTutorialOnForTheNextLevel()
    {
        TestScene.Reset();
        // Level 1 follows a level with a star and has none of its own, so its first play runs a
        // tutorial.
        LevelScene scene = LevelScene.Build(1, 0, 0, 0);
        scene.StartLevel(1);
        EngineHost.Advance(1.5f);
        Assert.True(scene.Tutorial.IsTutorialActive);

        // QuitTheGame runs inside the engine host, then two frames let the quit finish before
        // level 0 starts.
        EngineHost.Run(GamePlayController.Instance.QuitTheGame);
        EngineHost.Step(2);
        scene.StartLevel(0);

        Assert.False(scene.Tutorial.IsTutorialActive);
        Assert.All(scene.Sources.Values.Select(LevelScene.ItemAt), item => Assert.True(Clickable(item)));
    }

    [Fact]
    public void LevelWithStarsOrWithoutTutorialDataStartsNoTutorial()
    {
        // Level 0 already has a star, and level 2, by the test's name, has no tutorial data.
        foreach (int level in new[] { 0, 2 })
        {
            // The scene is reset on each pass, so nothing from level 0 carries into level 2.
            TestScene.Reset();
            LevelScene scene = LevelScene.Build(1, 1, 0, 0);
            scene.StartLevel(level);

            Assert.False(scene.Tutorial.IsTutorialActive);
            Assert.All(scene.Sources.Values.Select(LevelScene.ItemAt), item => Assert.True(Clickable(item)));
        }
    }
}
