using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPlayTests
{
    private static LevelScene StartLevel0(float customerWaitingTime = 40f)
    {
        TestScene.Reset();
        // A star on level 0 keeps its tutorial off.
        LevelScene scene = LevelScene.Build(1);
        scene.Seats.ForEach(seat => seat.customerWaitingTime = customerWaitingTime);
        scene.StartLevel(0);
        EngineHost.Advance(1.5f);
        return scene;
    }

    [Fact]
    public void ServedCustomerLeavesPayAndTipThatTappingAddsToTheTotals()
    {
        LevelScene scene = StartLevel0();
        CustomerCell seat = scene.TakenSeat();
        int experience = SaveManager.GetExperiencePoints();

        LevelScene.Drag(scene.PlateWithKebab(), seat);

        // Plate 1 + kebab 10, served at once: the highest tip adds ceil(3 * 11 / 4).
        Assert.True(seat.TipCell.IsActive);
        Assert.Equal(1, scene.Controller.CustomersServed);
        Assert.Equal("3", scene.Menu.CustomerNumberText.text);
        Assert.Equal(0, scene.Controller.TotalEarnings);
        EngineHost.Advance(1.5f);
        Assert.Null(LevelScene.CustomerBar(seat));
        Assert.False(seat.IsCellAvailable());

        LevelScene.Tap(seat.TipCell);
        EngineHost.Advance(1.5f);

        Assert.Equal(11, scene.Controller.InGameEarnings);
        Assert.Equal(9, scene.Controller.TipEarnings);
        Assert.Equal(20, scene.Controller.TotalEarnings);
        Assert.Equal("20", scene.Menu.TotalCoinText.text);
        Assert.True(SaveManager.GetExperiencePoints() > experience);
        Assert.True(seat.IsCellAvailable());

        // The second customer (ayran) comes at 10 s, the third (plate with kebab, and ayran) at
        // 20 s. Serving the third first pools its plates before the second customer is pooled.
        EngineHost.Advance(7.5f);
        CustomerCell second = scene.TakenSeat();
        EngineHost.Advance(10f);
        CustomerCell third = scene.Seats.Find(other => other != second && LevelScene.CustomerBar(other) != null);
        LevelScene.Drag(scene.PlateWithKebab(), third);
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Ayran"]), third);
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Ayran"]), second);
        EngineHost.Advance(1.5f);
        LevelScene.Tap(third.TipCell);
        LevelScene.Tap(second.TipCell);

        // The fourth and last customer comes at 30 s and orders a plate with kebab.
        EngineHost.Advance(9f);
        CustomerCell fourth = scene.TakenSeat();
        Assert.Equal(LevelScene.Plate, LevelScene.ItemAt(LevelScene.CustomerBar(fourth).transform.parent).CurrentTypeID);
        Assert.Equal("0", scene.Menu.CustomerNumberText.text);
        LevelScene.Drag(scene.PlateWithKebab(), fourth);
        EngineHost.Advance(1.5f);
        LevelScene.Tap(fourth.TipCell);
        EngineHost.Advance(1.5f);
        Assert.True(scene.Controller.IsGameFinished);
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));

        scene.StartLevel(1);
        Assert.Equal("0", scene.Menu.TotalCoinText.text);
    }

    [Fact]
    public void WrongItemsAreRefusedAndGoBackToTheirCells()
    {
        LevelScene scene = StartLevel0();
        CustomerCell seat = scene.TakenSeat();
        DragAndDropItem kebab = LevelScene.ItemAt(scene.Sources["Kebab"]);
        DragAndDropItem emptyPlate = LevelScene.ItemAt(scene.Sources["Plate"]);

        LevelScene.Drag(kebab, seat);
        LevelScene.Drag(emptyPlate, seat);

        Assert.Same(kebab, LevelScene.ItemAt(scene.Sources["Kebab"]));
        Assert.Same(emptyPlate, LevelScene.ItemAt(scene.Sources["Plate"]));
        Assert.False(seat.TipCell.IsActive);
        Assert.NotNull(LevelScene.CustomerBar(seat));
        Assert.Equal(0, scene.Controller.CustomersServed);
        // The next drag still works: the refused drags ended.
        LevelScene.Drag(scene.PlateWithKebab(), seat);
        Assert.True(seat.TipCell.IsActive);
    }

    [Fact]
    public void CustomerWaitingTooLongLeavesUnpaidAndFreesItsSeat()
    {
        // It leaves before the next customer comes at 10 s.
        LevelScene scene = StartLevel0(customerWaitingTime: 5f);
        CustomerCell seat = scene.TakenSeat();
        Image timeBar = LevelScene.CustomerBar(seat).GetComponent<Image>();

        EngineHost.Advance(2f);
        Assert.InRange(timeBar.fillAmount, 0.45f, 0.55f);
        EngineHost.Advance(4.5f);

        Assert.True(seat.IsCellAvailable());
        Assert.Null(LevelScene.CustomerBar(seat));
        Assert.False(seat.TipCell.IsActive);
        Assert.Equal(0, scene.Controller.CustomersServed);
        Assert.Equal(0, scene.Controller.TotalEarnings);
    }

    [Fact]
    public void TimeRunningOutSendsEveryoneOutAndEndsWithTheStarsEarned()
    {
        TestScene.Reset();
        LevelScene scene = LevelScene.Build(1);
        // Goal 15: two stars from 19.5, three from 24.
        scene.Controller.DataManager.LevelInfoList.LevelList[0].goalPrice = 15;
        scene.Seats.ForEach(seat => seat.customerWaitingTime = 500f);
        scene.StartLevel(0);
        EngineHost.Advance(1.5f);
        CustomerCell first = scene.TakenSeat();
        LevelScene.Drag(scene.PlateWithKebab(), first);

        // The last customer comes at 30 s; the level lasts 65 s more.
        EngineHost.Advance(92f);
        Assert.False(scene.Controller.IsGameFinished);
        // The first seat waits for its tip, so the fourth customer never finds a seat.
        Assert.True(first.TipCell.IsActive);
        Assert.Equal(2, scene.Seats.FindAll(seat => LevelScene.CustomerBar(seat) != null).Count);
        EngineHost.Advance(3f);

        Assert.True(scene.Controller.IsGameFinished);
        Assert.True(scene.MenuSystem.GetScreen("RestartMenu").gameObject.activeSelf);
        Assert.All(scene.Seats, seat => Assert.True(seat.IsCellAvailable()));
        // The untaken tip was taken on the way out: 11 + 9.
        Assert.Equal(20, scene.Controller.TotalEarnings);
        Assert.Equal(2, scene.Controller.FinalStarCount);
        Assert.Equal(1, scene.Controller.CustomersServed);
    }
}
