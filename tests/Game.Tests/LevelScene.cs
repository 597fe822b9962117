using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A playable Map01 level built in code as the level scene holds it: the root with the tutorial
/// manager, the menu canvas, the controller with three customer seats and the kitchen, a camera,
/// the canvas dragged items are drawn on, and the prefabs the code loads.
/// </summary>
public class LevelScene
{
    public static readonly FoodTypeData Plate = FoodTypeData.Create(FoodType_Part1.HotPlate, FoodType_Part2._0);
    public static readonly FoodTypeData Kebab = FoodTypeData.Create(FoodType_Part1.Food, FoodType_Part2._0);
    public static readonly FoodTypeData Chicken = FoodTypeData.Create(FoodType_Part1.Food, FoodType_Part2._1);
    public static readonly FoodTypeData Ayran = FoodTypeData.Create(FoodType_Part1.Drink, FoodType_Part2._0);
    public static readonly FoodTypeData Salad = FoodTypeData.Create(FoodType_Part1.SideFood, FoodType_Part2._0);
    public static readonly FoodTypeData Tomato = FoodTypeData.Create(FoodType_Part1.SideFood, FoodType_Part2._1);

    public GameObject Root;
    public GamePlayController Controller;
    public GameTutorialManager Tutorial;
    public MenuSystem MenuSystem;
    public MenuManager Menu;
    public readonly List<CustomerCell> Seats = new List<CustomerCell>();
    public readonly Dictionary<string, IngredientCell> Sources = new Dictionary<string, IngredientCell>();
    public ItemHolderCell Holder;
    public GarbageCell Garbage;
    public Transform Kitchen;

    public static LevelScene Build(params int[] levelStars)
    {
        return Build(null, levelStars);
    }

    /// <summary>
    /// Registers the prefabs, then builds the scene inactive with every screen and popup active,
    /// adds the parts a test needs and wakes it at once, as a scene load does; levelStars, when
    /// given, is saved first as the map's best stars.
    /// </summary>
    public static LevelScene Build(System.Action<LevelScene> parts, params int[] levelStars)
    {
        if (levelStars.Length > 0)
        {
            LevelUnlockInfo unlockInfo = new LevelUnlockInfo(4);
            levelStars.CopyTo(unlockInfo.LevelStars, 0);
            SaveManager.SaveLevelUnlockInfo("Map01", unlockInfo);
        }
        RegisterPrefabs();

        LevelScene scene = new LevelScene();
        scene.Root = new GameObject("GamePlay");
        scene.Root.SetActive(false);
        Transform root = scene.Root.transform;
        scene.Tutorial = scene.Root.AddComponent<GameTutorialManager>();

        GameObject menuCanvas = TestScene.Add("MenuCanvas", root);
        scene.MenuSystem = menuCanvas.AddComponent<MenuSystem>();
        scene.Menu = menuCanvas.AddComponent<MenuManager>();
        menuCanvas.AddComponent<ParticleManager>().StarShineParticle = new GameObject("StarShine");
        scene.Menu.RemainingTimeBar = TestScene.Add<Image>("RemainingTimeBar", menuCanvas.transform);
        scene.Menu.CustomerNumberText = TestScene.Add<Text>("CustomerNumberText", menuCanvas.transform);
        scene.Menu.TotalCoinText = TestScene.Add<Text>("TotalCoinText", menuCanvas.transform);
        scene.Menu.TopMenu = TestScene.AddTopBar(TestScene.Add("TopMenu", menuCanvas.transform)).gameObject;
        foreach (string screen in new[] { "GameMenu", "RestartMenu" })
        {
            TestScene.Add<MenuScreen>(screen, menuCanvas.transform);
        }
        // The upgrade screen sits under the object that holds the upgrade list.
        TestScene.Add<MenuScreen>("UpgradeMenu", TestScene.Add("Upgrade", menuCanvas.transform).transform);
        GameObject levelUp = TestScene.Add("LevelUpPopupMenu", menuCanvas.transform);
        TestScene.Add<PriceInfoText>("Coins", levelUp.transform).gameObject.AddComponent<Text>();
        TestScene.Add<PriceInfoText>("Diamonds", levelUp.transform).gameObject.AddComponent<Text>();
        TestScene.Add<Button>("ContinueButton", levelUp.transform).gameObject.AddComponent<EndGameButton>();
        levelUp.AddComponent<LevelUpPopup>();

        GameObject controller = TestScene.Add("GamePlayController", root);
        scene.Controller = controller.AddComponent<GamePlayController>();
        for (int i = 0; i < 3; i++)
        {
            Transform seat = TestScene.Add("Seat " + i, controller.transform).transform;
            seat.localPosition = new Vector3(100 + 150 * i, 500, 0);
            scene.Seats.Add(Graphic<CustomerCell>("CustomerCell", seat, 80));
            TipCell tipCell = Graphic<TipCell>("TipCell", seat, 40);
            tipCell.transform.localPosition = new Vector3(0, -70, 0);
            for (int tip = 0; tip < 4; tip++)
            {
                TestScene.Add<Tip>("Tip " + tip, tipCell.transform);
            }
        }
        TestScene.Add<CustomerCreationArea>("CustomerCreationArea", controller.transform).transform.localPosition = new Vector3(-200, 500, 0);

        scene.Kitchen = TestScene.Add("Kitchen", controller.transform).transform;
        var sources = new[] { ("Plate", Plate), ("Kebab", Kebab), ("Ayran", Ayran), ("Salad", Salad), ("Tomato", Tomato) };
        for (int i = 0; i < sources.Length; i++)
        {
            IngredientCell source = scene.Cell<IngredientCell>(sources[i].Item1 + "Source", new Vector3(100 + 100 * i, 100, 0));
            source.foodTypeID = sources[i].Item2;
            scene.Sources[sources[i].Item1] = source;
        }
        scene.Holder = scene.Cell<ItemHolderCell>("Holder", new Vector3(100, 250, 0));
        scene.Garbage = scene.Cell<GarbageCell>("Garbage", new Vector3(250, 250, 0));

        TestScene.Add<Camera>("Main Camera");
        GameObject canvas = TestScene.Add("Canvas", root);
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        canvas.AddComponent<CanvasInfo>();
        GameObject dragCanvas = TestScene.Add("DragCanvas", canvas.transform);
        dragCanvas.AddComponent<Canvas>();
        dragCanvas.AddComponent<CanvasFinder>();

        parts?.Invoke(scene);
        scene.Root.SetActive(true);
        EngineHost.Step();
        return scene;
    }

    /// <summary>
    /// A kitchen cell as the scene holds one: the cell and the items it takes are siblings under
    /// one root, built asleep so the parts it looks up on waking are there.
    /// </summary>
    public T Cell<T>(string name, Vector3 position, Transform parent = null, System.Action<T> parts = null) where T : DragAndDropCell
    {
        RectTransform cellRoot = TestScene.Add<RectTransform>(name, parent ?? Kitchen);
        cellRoot.sizeDelta = new Vector2(80, 80);
        cellRoot.localPosition = position;
        cellRoot.gameObject.SetActive(false);
        T cell = Graphic<T>("Cell", cellRoot, 80);
        parts?.Invoke(cell);
        cellRoot.gameObject.SetActive(true);
        return cell;
    }

    public static T Graphic<T>(string name, Transform parent, float size) where T : Component
    {
        GameObject gameObject = TestScene.Add(name, parent);
        gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(size, size);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A food item under its root.
    /// </summary>
    public static T Food<T>(Transform root, FoodTypeData food) where T : SpriteChangableItem
    {
        T item = Graphic<T>("Item", root, 40);
        item.initialFoodTypeID = food;
        item.additionalServeSprites = new Sprite[0];
        return item;
    }

    private static void RegisterPrefabs()
    {
        GameObject customer = Prefab("Customer");
        customer.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(80, 120);
        Graphic<TimeBar>("TimeBar", customer.transform, 20);
        Register("Customers/Customer_1", customer);

        GameObject plate = Prefab("Plate 1");
        Graphic<PlateCell>("Cell", plate.transform, 60);
        // The plate restocks from its source cell as ingredients do.
        Food<IngredientItem>(plate.transform, Plate);
        GameObject holders = TestScene.Add("Holders", plate.transform);
        holders.AddComponent<LocationHolderManager>();
        TestScene.Add<LocationHolder>("Holder", holders.transform).acceptedTypeDatas = new List<FoodTypeData> { Kebab, Chicken };
        Register("Prefabs/Map01/Plate 1", plate);

        foreach (var (name, food) in new[] { ("Kebab", Kebab), ("Chicken", Chicken), ("Ayran", Ayran), ("Salad", Salad), ("Tomato", Tomato) })
        {
            GameObject item = Prefab(name + " 1");
            Food<IngredientItem>(item.transform, food);
            Register("Prefabs/Map01/" + name + " 1", item);
        }
    }

    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
        return prefab;
    }

    private static void Register(string path, GameObject prefab)
    {
        EngineHost.RegisterResource(path, prefab);
        prefab.SetActive(true);
    }

    /// <summary>
    /// Starts level levelID (0-based) as LevelButton does, and lets the first customer come in.
    /// </summary>
    public void StartLevel(int levelID)
    {
        EngineHost.Run(() => Controller.StartTheGame(levelID));
        EngineHost.Step(3);
    }

    /// <summary>
    /// The item resting under a cell's root (or any root), or null.
    /// </summary>
    public static DragAndDropItem ItemAt(Component cellOrRoot)
    {
        Transform root = cellOrRoot is DragAndDropCell cell ? cell.RootTransform : cellOrRoot.transform;
        foreach (DragAndDropItem item in root.GetComponentsInChildren<DragAndDropItem>())
        {
            if (item.RootTransform.parent == root)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Presses on the item, drags the finger so the lifted item (Application.platform is Android)
    /// sits over target, and lets go.
    /// </summary>
    public static void Drag(DragAndDropItem item, Component target)
    {
        Vector2 start = item.transform.position;
        float lift = item.GetComponent<RectTransform>().rect.height * item.onHandScale * (0.5f - item.holdingPointPercentage);
        Vector2 finger = (Vector2)target.transform.position - new Vector2(0, lift);
        item.OnPointerDown(new PointerEventData(EventSystem.current) { position = start });
        item.OnDrag(new PointerEventData(EventSystem.current) { position = finger });
        item.OnPointerUp(new PointerEventData(EventSystem.current) { position = finger });
        EngineHost.Step();
    }

    public static void Tap(TipCell tipCell)
    {
        tipCell.OnPointerDown(new PointerEventData(EventSystem.current) { position = tipCell.transform.position });
        EngineHost.Step();
    }

    /// <summary>
    /// The first seat, in the scene's order, with a customer sitting at it.
    /// </summary>
    public CustomerCell TakenSeat()
    {
        return Seats.Find(seat => !seat.IsCellAvailable() && CustomerBar(seat) != null);
    }

    /// <summary>
    /// The time bar of the customer seated at the seat, or null while no customer is there.
    /// </summary>
    public static TimeBar CustomerBar(CustomerCell seat)
    {
        return seat.transform.parent.GetComponentInChildren<TimeBar>();
    }

    /// <summary>
    /// Puts a kebab on the kitchen plate by drags and returns the plate.
    /// </summary>
    public DragAndDropItem PlateWithKebab()
    {
        DragAndDropItem plate = ItemAt(Sources["Plate"]);
        Drag(ItemAt(Sources["Kebab"]), plate.RootTransform.GetComponentInChildren<PlateCell>());
        return plate;
    }
}
