/*
 * Exercises each kitchen machine on a Map01 level scene built by LevelScene: grills, tap board,
 * tea pot, oven shovel, plate locks, rollable plate, pouring cezve and one-tap slot. Every test
 * starts from the constructor's freshly reset scene with level 0 begun, creates its machines
 * either as cells inside a Grill_0 slot group or directly in the kitchen, and builds items asleep
 * in a cell's root so their parts exist when they wake. It then drags, taps or swipes as a player
 * would while EngineHost advances time, and Dispose checks afterwards that nothing logged an
 * exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The kitchen's machines on the Map01 level scene, worked by drops and taps as the player makes
/// them.
/// </summary>
public class KitchenTests : IDisposable
{
    /// <summary>
    /// A burnable-plate food type, used as the pide base in the delayed grill and oven tests.
    /// </summary>
    private static readonly FoodTypeData Pide = FoodTypeData.Create(FoodType_Part1.BurnablePlate, FoodType_Part2._0);

    private readonly LevelScene scene;

    public KitchenTests()
    {
        TestScene.Reset();
        // A star on level 0 keeps its tutorial off; the start stocks the source cells.
        scene = LevelScene.Build(1);
        scene.StartLevel(0);
    }

    /// <summary>
    /// Runs after every test and fails it if any log line starts with Exception:.
    /// </summary>
    public void Dispose()
    {
        Assert.DoesNotContain(EngineHost.LogLines, line => line.StartsWith("Exception:"));
    }

    [Fact]
    public void TapBoardTakesOnlyATappableItemAndCutsItIntoTheAfterTapFoodEveryTapDelta()
    {
        AchievementManager achievements = TestScene.Add<AchievementManager>("AchievementManager", scene.Root.transform);
        TapBoardCell board = scene.Cell<TapBoardCell>("TapBoard", new Vector3(700, 700, 0));
        // TapBoard_0 selects the level data that sets the board's 12 taps.
        board.slotType = SlotType.TapBoard_0;
        board.TapAnimator = TestScene.Add<Animator>("Hands", board.transform);
        EngineHost.Step();
        DragAndDropItem salad = LevelScene.ItemAt(scene.Sources["Salad"]);
        // A salad has no TapBehaviour, so the board refuses it and it goes back to its source.
        LevelScene.Drag(salad, board);
        Assert.Same(salad, LevelScene.ItemAt(scene.Sources["Salad"]));

        IngredientItem tomato = Item<IngredientItem>("Tomato", scene.Holder, LevelScene.Tomato, item =>
        {
            TapBehaviour tap = item.gameObject.AddComponent<TapBehaviour>();
            tap.afterTapType = LevelScene.Salad;
            tap.OnBoardSprites = new[] { new Sprite { name = "halved" }, new Sprite { name = "sliced" } };
        });
        // The tomato has a TapBehaviour, so the board takes it, locks it against raycasts and
        // plays the idle hands state.
        LevelScene.Drag(tomato, board);
        Assert.Same(tomato, LevelScene.ItemAt(board));
        Assert.True(tomato.RaycastLock);
        Assert.Equal(Animator.StringToHash("idle"), board.TapAnimator.PlayedState);

        // TapBoard_0 level 1 has 12 in its data: a board sprite every 12 / 3 = 4 taps.
        for (int i = 0; i < 7; i++)
        {
            Tap(board);
        }
        // By the seventh tap the first board sprite, due at tap 4, shows, and the last tap leaves
        // LeftClick set and RightClick clear.
        Assert.Equal("halved", tomato.GetComponent<Image>().sprite.name);
        Assert.True(board.TapAnimator.GetBool("LeftClick") && !board.TapAnimator.GetBool("RightClick"));
        Assert.Same(tomato, LevelScene.ItemAt(board));
        // The eighth tap finishes the cut: after a frame the tomato is destroyed and a salad open
        // to raycasts sits on the board.
        Tap(board);
        EngineHost.Step();
        Assert.False(tomato);
        DragAndDropItem cut = LevelScene.ItemAt(board);
        Assert.Equal(LevelScene.Salad, cut.CurrentTypeID);
        Assert.False(cut.RaycastLock);
        Assert.True(cut.GetComponent<Image>().raycastTarget);
        achievements.SaveAchievements();
        // Tap progress counts all eight taps.
        Assert.Equal(8, SaveManager.GetAchievements("Map01").Progress["tap"]);
    }

    [Fact]
    public void GrillPreparesAKebabOverItsSlotTimeAndAPauseKeepsTheTimeLeft()
    {
        // Three slots, of which Grill_0 level 1 opens only the last two; the first shows its Lock.
        BurnableItemCell[] grills = Slots<BurnableItemCell>(3);
        // Grill_0 level 1 opens two slots, from the end.
        Assert.False(grills[0].gameObject.activeInHierarchy);
        Assert.True(grills[0].transform.parent.parent.Find("Lock").gameObject.activeSelf);
        Assert.True(grills[1].isActiveAndEnabled);
        PrepCondItemHolderCell shelf = scene.Cell<PrepCondItemHolderCell>("Shelf", new Vector3(700, 1000, 0));
        BurnableItem kebab = Item<BurnableItem>("Kebab", scene.Holder, LevelScene.Kebab, item => item.preparedSprite = new Sprite { name = "grilled" });

        // The grill refuses the salad, which holds nothing to grill.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Salad"]), grills[2]);
        Assert.Null(LevelScene.ItemAt(grills[2]));
        // The shelf refuses the raw kebab, which goes back to the holder.
        LevelScene.Drag(kebab, shelf);
        Assert.Same(kebab, LevelScene.ItemAt(scene.Holder));

        LevelScene.Drag(kebab, grills[2]);
        Assert.Same(kebab, LevelScene.ItemAt(grills[2]));
        Assert.False(kebab.GetComponent<Image>().raycastTarget);
        // Three seconds in, the time_passed value given to the sound engine lies between 2.5 and
        // 3.
        EngineHost.Advance(3f);
        Assert.InRange(AkSoundEngine.RtpcValues["time_passed"], 2.5f, 3f);
        // The 600 paused frames must not count: after resuming, 3 + 2.5 = 5.5 s leaves it raw and
        // 7 s, past the 6 s slot time, finishes it.
        scene.Controller.PauseTheGame();
        EngineHost.Step(600);
        scene.Controller.ResumeTheGame();
        EngineHost.Advance(2.5f);
        Assert.False(kebab.isPrepared);
        EngineHost.Advance(1.5f);
        Assert.True(kebab.isPrepared);
        Assert.Equal("grilled", kebab.GetComponent<Image>().sprite.name);
        Assert.False(kebab.RaycastLock);
        Assert.True(kebab.GetComponent<Image>().raycastTarget);

        // Prepared now, the kebab is taken by the shelf, and the empty grill takes raycasts again.
        LevelScene.Drag(kebab, shelf);
        Assert.Same(kebab, LevelScene.ItemAt(shelf));
        Assert.True(grills[2].GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void RestartInTheMiddleOfAPreparationLeavesTheGrillTakingDrops()
    {
        BurnableItemCell grill = Slots<BurnableItemCell>(1)[0];
        LevelScene.Drag(Item<BurnableItem>("Kebab", scene.Holder, LevelScene.Kebab), grill);
        EngineHost.Advance(1f);
        // Restarting a second into preparation clears the grill; a new kebab dropped afterwards
        // must still be taken.
        scene.Controller.RestartTheLevel();
        EngineHost.Advance(1f);
        Assert.Null(LevelScene.ItemAt(grill));
        BurnableItem next = Item<BurnableItem>("Kebab", scene.Holder, LevelScene.Kebab);
        LevelScene.Drag(next, grill);
        Assert.Same(next, LevelScene.ItemAt(grill));
    }

    [Fact]
    public void DelayedGrillWaitsForItsPlateToBeFilledBeforePreparing()
    {
        BurnableItemCell grill = Slots<BurnableItemCell>(1, cell =>
        {
            // DelayedPreparationCell with RequireNone lets the grill take the empty pide but hold
            // off preparing it.
            cell.gameObject.AddComponent<DelayedPreparationCell>();
            cell.requirementForPreparations = PreparedItemCell.RequirementForPreparations.RequireNone;
        })[0];
        BurnableItem pide = Plate<BurnableItem, PlateCell>("Pide", scene.Holder, Pide, LevelScene.Kebab);
        LevelScene.Drag(pide, grill);
        Assert.Same(pide, LevelScene.ItemAt(grill));
        // Seven seconds pass the 6 s slot time, yet the empty plate stays raw.
        EngineHost.Advance(7f);
        Assert.False(pide.isPrepared);
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), pide.RootTransform.GetComponentInChildren<PlateCell>());
        // Filling the plate starts the clock: 5.5 s later it is still raw, 7 s later it is
        // prepared.
        EngineHost.Advance(5.5f);
        Assert.False(pide.isPrepared);
        EngineHost.Advance(1.5f);
        Assert.True(pide.isPrepared);
    }

    [Fact]
    public void TeaPotLiftsItsLidWhileTheHiddenTeaBrewsAndShowsItWhenReady()
    {
        // Each pot's slot gets a TeaTop lid next to the cell, which the pot moves while brewing.
        TeaPotCell pot = Slots<TeaPotCell>(1, cell => TestScene.Add("TeaTop", cell.transform.parent))[0];
        Transform lid = pot.RootTransform.Find("TeaTop");
        InvisiblePreparedItem tea = Item<InvisiblePreparedItem>("Tea", scene.Holder, LevelScene.Ayran);
        Assert.Equal(Color.clear, tea.GetComponent<Image>().color);
        LevelScene.Drag(tea, pot);
        EngineHost.Step();
        // While brewing, the lid sits 110 to the right; by 6.5 s, past the 6 s slot time, it is
        // back at zero and the tea turns white.
        Assert.Equal(new Vector3(110, 0, 0), lid.localPosition);
        EngineHost.Advance(6.5f);
        Assert.True(tea.isPrepared);
        Assert.Equal(Vector3.zero, lid.localPosition);
        Assert.Equal(Color.white, tea.GetComponent<Image>().color);
    }

    [Fact]
    public void OvenShovelTakesOnlyAFilledBurnablePlateSlidesInAndOutAndWhatIsLeftThereBurns()
    {
        OvenShovelCell oven = Slots<OvenShovelCell>(1)[0];
        Vector3 home = oven.RootTransform.localPosition;
        SpriteChangableItem plate = Plate<BurnableItem, PlateCell>("Pide", scene.Holder, Pide, LevelScene.Kebab, item =>
        {
            GameObject smoke = TestScene.Add("Smoke", item.transform);
            smoke.AddComponent<ParticleBurnAnimator>();
            TestScene.Add<ParticleSystem>("Particles", smoke.transform);
            TestScene.Add<Image>("Cooking", item.transform).gameObject.AddComponent<CookingSpriteAnimator>().rollFrames = new[] { new Sprite() };
        });
        BurnableItem pide = (BurnableItem)plate;
        Image cooking = pide.GetComponentInChildren<CookingSpriteAnimator>().GetComponent<Image>();

        // The shovel refuses a bare plate, and then the pide while its holder is empty.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Plate"]), oven);
        Assert.Null(LevelScene.ItemAt(oven));
        LevelScene.Drag(pide, oven);
        Assert.Same(pide, LevelScene.ItemAt(scene.Holder));

        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), pide.RootTransform.GetComponentInChildren<PlateCell>());
        LevelScene.Drag(pide, oven);
        Assert.Same(pide, LevelScene.ItemAt(oven));
        // Filled with kebab, the pide is taken and the shovel slides 170 right within half a
        // second, then comes home once the pide is prepared.
        EngineHost.Advance(0.5f);
        Assert.Equal(home + new Vector3(170, 0, 0), oven.RootTransform.localPosition);
        EngineHost.Advance(7f);
        Assert.True(pide.isPrepared);
        Assert.Equal(home, oven.RootTransform.localPosition);
        Assert.False(pide.GetIsBurned());
        Assert.True(cooking.enabled);

        // Left 8 s more, the pide burns: its type becomes Garbage, the smoke particles play and
        // the cooking frames stop.
        EngineHost.Advance(8f);
        Assert.True(pide.GetIsBurned());
        Assert.Equal(FoodType_Part1.Garbage, pide.CurrentTypeID.foodTypePart1);
        Assert.True(pide.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(cooking.enabled);
        // The garbage cell destroys it and the shovel is empty again.
        LevelScene.Drag(pide, scene.Garbage);
        Assert.False(pide);
        Assert.Null(LevelScene.ItemAt(oven));
    }

    [Fact]
    public void PlateOnALockCellFillsItsHoldersAddsTheirPricesAndUnlocksWhenFull()
    {
        PlateLockCell lockCell = scene.Cell<PlateLockCell>("PlateLock", new Vector3(700, 700, 0));
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), lockCell);
        // The lock refuses a bare kebab.
        Assert.Null(LevelScene.ItemAt(lockCell));
        // The plate gets a second holder for salad, so it is full only with both a kebab and a
        // salad.
        SpriteChangableItem plate = Plate<SpriteChangableItem, PlateCell>("Plate", scene.Holder, LevelScene.Plate, LevelScene.Kebab, null,
            holder => TestScene.Add<LocationHolder>("Holder", holder.transform.parent).acceptedTypeDatas = new List<FoodTypeData> { LevelScene.Salad });
        EngineHost.Step();
        LevelScene.Drag(plate, lockCell);
        // On the lock the plate stays locked against raycasts until both holders are filled.
        Assert.True(plate.RaycastLock);

        PlateCell plateCell = plate.RootTransform.GetComponentInChildren<PlateCell>();
        // Tomato fits neither holder and is refused.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Tomato"]), plateCell);
        Assert.Empty(plateCell.GetPlacedItems());
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), plateCell);
        Assert.Single(plateCell.GetPlacedItems());
        Assert.True(plate.RaycastLock);
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Salad"]), plateCell);
        Assert.False(plate.RaycastLock);
        // The plate's own price (1), the kebab's (10) and the salad's (5) at level 1.
        Assert.Equal(16, plate.GetPriceOfTheItem());

        // Placed back already full, it unlocks at once.
        LevelScene.Drag(plate, scene.Holder);
        LevelScene.Drag(plate, lockCell);
        Assert.Same(plate, LevelScene.ItemAt(lockCell));
        Assert.False(plate.RaycastLock);
    }

    [Fact]
    public void AnUnlimitedSourceKeepsACopyOfTheWholeItemTakenFromIt()
    {
        // The stack's item sits under an extra "Plate 1" transform, so the copy left behind must
        // rebuild that whole root.
        DragAndDropCell stack = scene.Cell<DragAndDropCell>("PlateStack", new Vector3(700, 700, 0), null, cell => cell.cellType = DragAndDropCell.CellType.UnlimitedSource);
        RectTransform root = TestScene.Add<RectTransform>("Plate 1", stack.RootTransform);
        DragAndDropItem plate = LevelScene.Graphic<DragAndDropItem>("Item", root, 40);
        plate.initialFoodTypeID = LevelScene.Plate;
        EngineHost.Step();

        LevelScene.Drag(plate, scene.Holder);
        Assert.Same(plate, LevelScene.ItemAt(scene.Holder));
        DragAndDropItem copy = LevelScene.ItemAt(stack);
        Assert.NotSame(plate, copy);
        Assert.Equal(LevelScene.Plate, copy.initialFoodTypeID);
    }

    [Fact]
    public void PlateHolderWithALinkTakesTheLinkedFoodInsteadOfTheDroppedOne()
    {
        // The holder links tomato to salad, so dropping a tomato places a salad.
        PlateCell bowl = Plate<SpriteChangableItem, PlateCell>("Bowl", scene.Holder, LevelScene.Plate, LevelScene.Tomato, null, holder =>
            holder.gameObject.AddComponent<PrefabChangerForLocationHolder>().prefabLinks.Add(
                new PrefabChangerForLocationHolder.PrefabLink { from = LevelScene.Tomato, to = LevelScene.Salad }))
            .RootTransform.GetComponentInChildren<PlateCell>();
        DragAndDropItem tomato = LevelScene.ItemAt(scene.Sources["Tomato"]);
        LevelScene.Drag(tomato, bowl);
        Assert.Equal(LevelScene.Salad, Assert.Single(bowl.GetPlacedItems()).CurrentTypeID);
        Assert.Same(tomato, LevelScene.ItemAt(scene.Sources["Tomato"]));
    }

    [Fact]
    public void RollablePlateStaysLockedWhenFullAndRollsOnASwipeBeforeItUnlocks()
    {
        AchievementManager achievements = TestScene.Add<AchievementManager>("AchievementManager", scene.Root.transform);
        RollablePlateLockCell lockCell = scene.Cell<RollablePlateLockCell>("RollLock", new Vector3(700, 700, 0));
        // The roll lock refuses a bare plate.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Plate"]), lockCell);
        Assert.Null(LevelScene.ItemAt(lockCell));
        SpriteChangableItem wrap = Plate<SpriteChangableItem, RollablePlateCell>("Wrap", scene.Holder, LevelScene.Plate, LevelScene.Kebab);
        RollablePlateCell roll = wrap.RootTransform.GetComponentInChildren<RollablePlateCell>();
        roll.rollFrames = new[] { new Sprite { name = "rolling" }, new Sprite { name = "rolled" } };
        roll.frameRate = 10;
        LevelScene.Drag(wrap, lockCell);
        // A swipe on an empty wrap does not roll it.
        Swipe(roll);
        Assert.False(roll.rolled);

        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), roll);
        Assert.Single(roll.GetPlacedItems());
        Assert.True(wrap.RaycastLock);
        // Filled and still locked, the swipe rolls it and consumes the kebab; 0.3 s at 10 frames a
        // second plays past both frames to "rolled", and the wrap unlocks.
        Swipe(roll);
        Assert.True(roll.rolled);
        Assert.Empty(roll.GetPlacedItems());
        EngineHost.Advance(0.3f);
        Assert.Equal("rolled", wrap.GetComponent<Image>().sprite.name);
        Assert.False(wrap.RaycastLock);
        Assert.True(wrap.GetComponent<Image>().raycastTarget);
        achievements.SaveAchievements();
        // The roll achievement counts the one roll.
        Assert.Equal(1, SaveManager.GetAchievements("Map01").Progress["roll"]);
    }

    [Fact]
    public void CezvePoursOverItsCupWhenTheFirstHolderIsFilled()
    {
        GameObject pot = TestScene.Add("Cezve", scene.Kitchen);
        Animator animator = pot.AddComponent<Animator>();
        pot.AddComponent<ParticleAnimator>();
        pot.AddComponent<AnimatedObjectFinder>();
        Image pour = TestScene.Add<Image>("Pour", pot.transform);
        // The cup has an Ayran holder first and a Kebab holder second; the pour follows the first.
        PlateCell cup = Plate<SpriteChangableItem, PlateCell>("Cup", scene.Holder, LevelScene.Plate, LevelScene.Ayran, null,
            holder => TestScene.Add<LocationHolder>("Holder", holder.transform.parent).acceptedTypeDatas = new List<FoodTypeData> { LevelScene.Kebab })
            .RootTransform.GetComponentInChildren<PlateCell>();
        cup.gameObject.AddComponent<PouringCezve>();
        Sprite coffeeSprite = new Sprite { name = "coffee" };
        IngredientItem coffee = Item<IngredientItem>("Coffee", scene.Cell<ItemHolderCell>("Counter", new Vector3(700, 700, 0)), LevelScene.Ayran, item =>
        {
            item.GetComponent<Image>().sprite = coffeeSprite;
            item.inHandSprite = coffeeSprite;
            TestScene.Add<Image>("Finder", item.transform).gameObject.AddComponent<ItemFinder>();
        });
        Image finder = coffee.GetComponentInChildren<ItemFinder>().GetComponent<Image>();

        // Dropping the coffee into the first holder fires canPour, copies its sprite to the pour
        // image, moves the pot 0.75 up and right of the cup and hides the finder.
        LevelScene.Drag(coffee, cup);
        Assert.Contains("canPour", animator.Triggers);
        Assert.Same(coffeeSprite, pour.sprite);
        Assert.Equal(cup.transform.position + new Vector3(0.75f, 0.75f, 0), pot.transform.position);
        Assert.Equal(0f, finder.color.a);
        // A drop during the pour does not pour again, and the coffee shows when it ends.
        LevelScene.Drag(LevelScene.ItemAt(scene.Sources["Kebab"]), cup);
        // After 1.1 s the pour has ended and the finder is visible again.
        EngineHost.Advance(1.1f);
        Assert.Equal(1f, finder.color.a);
    }

    [Fact]
    public void OneTapSlotMakesATimedBatchInItsFreeCellsAndFollowsItsUpgradeLevel()
    {
        // Prefabs under Prefabs/Map01 give the jar's sprite for each upgrade level and the chicken
        // item a batch makes.
        Prefab<Image>("Prefabs/Map01/Grill 1").sprite = new Sprite { name = "grill 1" };
        Prefab<Image>("Prefabs/Map01/Grill 3").sprite = new Sprite { name = "grill 3" };
        LevelScene.Food<PreparedItem>(Prefab<RectTransform>("Prefabs/Map01/Chicken 1"), LevelScene.Chicken);
        // Four transparent holders in a Grill_0 group; at level 1 only cells[2] and cells[3] are
        // open.
        TransparentItemHolderCell[] cells = Slots<TransparentItemHolderCell>(4);
        SlotPreparedOneTapCell jar = TestScene.Add<Image>("Jar", scene.Kitchen).gameObject.AddComponent<SlotPreparedOneTapCell>();
        jar.slotType = SlotType.Grill_0;
        jar.targetSlotParent = cells[0].GetComponentInParent<SlotUpgrader>();
        jar.imageOfTheCell = jar.GetComponent<Image>();
        jar.createdFoodType = LevelScene.Chicken;
        Image pickle = TestScene.Add<Image>("Pickle", jar.transform);
        pickle.gameObject.AddComponent<PickleTransformAnimator>().rollFrames = new[] { new Sprite() };
        EngineHost.Step();
        Assert.Equal("grill 1", jar.imageOfTheCell.sprite.name);

        // The first tap starts a batch; at 5.5 s the pickle animation still runs, and a second tap
        // puts nothing in cells[3] yet.
        jar.OnTap();
        EngineHost.Advance(5.5f);
        Assert.True(pickle.enabled);
        jar.OnTap();
        Assert.Null(LevelScene.ItemAt(cells[3]));
        // By 7 s the batch lands prepared in the open cells, the animation stops, and closed
        // cells[1] gains no item.
        EngineHost.Advance(1.5f);
        Assert.False(pickle.enabled);
        Assert.Equal(1, cells[1].RootTransform.childCount);
        Assert.True(((PreparedItem)LevelScene.ItemAt(cells[2])).isPrepared);
        DragAndDropItem made = LevelScene.ItemAt(cells[3]);
        Assert.True(((PreparedItem)made).isPrepared);
        LevelScene.Drag(made, scene.Holder);
        Assert.Same(made, LevelScene.ItemAt(scene.Holder));
        // A transparent holder stops taking drops once its item has gone.
        Assert.False(cells[3].GetComponent<Image>().raycastTarget);

        UpgradeInfo upgrade = SaveManager.GetMapUpgradeInfo("Map01");
        upgrade.UpgradeValues["Grill_0"] = 3;
        SaveManager.SaveMapUpgradeInfo("Map01", upgrade);
        // Raising Grill_0 to 3 and calling ChangePrefabsOfUpgradable swaps the jar sprite and
        // opens cells[1], while cells[0] stays closed.
        scene.Controller.ChangePrefabsOfUpgradable("Grill_0");
        Assert.Equal("grill 3", jar.imageOfTheCell.sprite.name);
        Assert.True(cells[1].isActiveAndEnabled);
        Assert.False(cells[0].isActiveAndEnabled);
        DragAndDropItem kept = LevelScene.ItemAt(cells[2]);
        // A new tap fills only the empty open cells within 4.5 s and leaves the kept item in
        // cells[2].
        jar.OnTap();
        EngineHost.Advance(4.5f);
        Assert.NotNull(LevelScene.ItemAt(cells[1]));
        Assert.Same(kept, LevelScene.ItemAt(cells[2]));
        Assert.NotNull(LevelScene.ItemAt(cells[3]));
    }

    private static void Tap(TapBoardCell board)
    {
        // Each click counts as one tap on the board.
        board.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    private static void Swipe(RollablePlateCell plate)
    {
        // Pointer down, then a drag 30 units to the right, makes the swipe the roll cell reads.
        plate.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(0, 0) });
        plate.OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(30, 0) });
    }

    private static T Prefab<T>(string path) where T : Component
    {
        // The prefab object is named after the last segment of its path.
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        T component = prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
        EngineHost.RegisterResource(path, prefab);
        return component;
    }

    /// <summary>
    /// A slot group of Grill_0 (level 1: the last two slots open, 6 s), each slot holding its
    /// machine and a "Lock".
    /// </summary>
    private T[] Slots<T>(int count, Action<T> parts = null) where T : DragAndDropCell
    {
        // All slots share one SlotUpgrader of type Grill_0, which opens or locks them by upgrade
        // level.
        SlotUpgrader grill = TestScene.Add<SlotUpgrader>("Grill", scene.Kitchen);
        grill.slotType = SlotType.Grill_0;
        T[] cells = new T[count];
        for (int i = 0; i < count; i++)
        {
            Transform slot = TestScene.Add<Slot>("Slot", grill.transform).transform;
            TestScene.Add("Lock", slot);
            // Machines are placed 150 apart from x = 700 at y = 850, each in its own slot beside
            // that slot's Lock.
            cells[i] = scene.Cell("Machine", new Vector3(700 + 150 * i, 850, 0), slot, parts);
        }
        // A frame lets the upgrader apply the level's open slots.
        EngineHost.Step();
        return cells;
    }

    /// <summary>
    /// An item built asleep in a cell's root, so the parts it looks up on waking are there.
    /// </summary>
    private static T Item<T>(string name, DragAndDropCell cell, FoodTypeData food, Action<T> parts = null) where T : SpriteChangableItem
    {
        RectTransform root = TestScene.Add<RectTransform>(name, cell.RootTransform);
        root.sizeDelta = new Vector2(80, 80);
        // The root stays inactive while the item and its parts are added; activating it wakes them
        // together.
        root.gameObject.SetActive(false);
        T item = LevelScene.Food<T>(root, food);
        parts?.Invoke(item);
        root.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// A plate item with its cell and one holder taking the accepted food.
    /// </summary>
    private static T Plate<T, TCell>(string name, DragAndDropCell cell, FoodTypeData food, FoodTypeData accepted, Action<T> parts = null, Action<LocationHolder> holderParts = null)
        where T : SpriteChangableItem where TCell : PlateCell
    {
        return Item<T>(name, cell, food, item =>
        {
            parts?.Invoke(item);
            // The plate cell and its holders are siblings of the item under the same root, where
            // the tests find them through RootTransform.
            LevelScene.Graphic<TCell>("Cell", item.transform.parent, 60);
            GameObject holders = TestScene.Add("Holders", item.transform.parent);
            holders.AddComponent<LocationHolderManager>();
            LocationHolder holder = TestScene.Add<LocationHolder>("Holder", holders.transform);
            holder.acceptedTypeDatas = new List<FoodTypeData> { accepted };
            holderParts?.Invoke(holder);
        });
    }
}
