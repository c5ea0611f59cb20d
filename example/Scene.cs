using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VELLETO;

/// <summary>
/// The engine's part: the assets and objects the main scene holds, wired as the scene wires them,
/// and the frames the player loop runs.
/// </summary>
public class Scene
{
    /// <summary>
    /// At 0.02 s per frame, Frames(1f) runs roughly 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Order matters: Asset and Make take the first match, so the first asset added of a type
    /// answers any unnamed lookup of that type.
    /// </summary>
    public readonly List<ScriptableObject> assets = new List<ScriptableObject>();
    public MainManager main;
    public MenuStart menu;
    public MenuChapters chapters;
    public MenuLevel level;
    public MakerList makerList;
    public LoadingUI loading;
    public AdsYomob ads;
    public AdsAdmob admob;
    public SocialManager social;
    public ScoreUI hud;
    public ComboControl combo;
    public EndReliveUI relive;
    public Ballid ball;
    public CubeTrigger block;
    public MenuGameOver gameOverPrefab;
    public MenuShop shop;
    public MenuShopMessage shopMsg;

    /// <summary>Makes the scene and activates it, MainManager first, as a scene load does.</summary>
    public static Scene Load()
    {
        var scene = new Scene();
        scene.MakeAssets();
        scene.MakeObjects();
        // MainManager comes first, so its Awake loads the saves and sets its Instance before the
        // others wake. Menus such as chapters, the shop and the game-over prefab are not in this
        // list and stay inactive.
        foreach (MonoBehaviour root in new MonoBehaviour[] { scene.main, scene.menu, scene.loading, scene.ads, scene.admob,
            scene.social, scene.hud, scene.relive, scene.ball, scene.block })
        {
            root.gameObject.SetActive(true);
        }
        return scene;
    }

    /// <summary>The asset of that type, by the name a scene field gives it when there are several.</summary>
    public T Asset<T>(string name = null) where T : ScriptableObject
    {
        // First throws when nothing matches. With no name, the earliest asset of that type wins.
        return (T)assets.First(a => a is T && (name == null || a.name == name));
    }

    public IntValue Int(string name) => Asset<IntValue>(name);

    /// <summary>
    /// FindObjectOfType skips inactive objects, so this gives the live game-over copy, or null when
    /// none is showing.
    /// </summary>
    public MenuGameOver GameOver => (MenuGameOver)UnityEngine.Object.FindObjectOfType(typeof(MenuGameOver));

    public static void Frames(float seconds, Action eachFrame = null)
    {
        for (float t = 0; t < seconds; t += FrameTime)
        {
            PlayerLoop.RunFrame(FrameTime);
            // The callback runs after each frame, so it sees the state that frame left.
            eachFrame?.Invoke();
        }
    }

    public static void Tap(Button button)
    {
        // Invoking onClick directly runs its listeners even when the button is not interactable.
        button.onClick.Invoke();
    }

    /// <summary>Spins the wheel, takes its prize and closes the unlock and rate prompts as they show.</summary>
    public static void TapPrompts(MenuGameOver over)
    {
        MenuLuckyWheel wheel = over.luckyWheel;
        // Both checks run in one call, so a spin and a prize pickup can happen in the same frame
        // if both are showing.
        if (wheel.gameObject.activeInHierarchy && wheel.startRotateBtn.gameObject.activeSelf) Tap(wheel.startRotateBtn);
        if (wheel.gameObject.activeInHierarchy && wheel.PrizeCanvas.activeSelf) Tap(wheel.getPrizeBtn);
        if (over.ballUnlock.gameObject.activeSelf) Tap(over.ballUnlock.okBtn);
        if (over.rateUs.gameObject.activeSelf) Tap(over.rateUs.returnButton);
    }

    /// <summary>
    /// A new object, inactive until the caller activates it, or active under a parent, with its
    /// components and graphics made as children and its assets found by field name, then by type.
    /// </summary>
    public T Make<T>(string name, Transform parent = null) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        // Kept inactive while components and fields are set, so Awake does not run before its
        // references are filled.
        go.SetActive(false);
        go.transform.SetParent(parent);
        T component = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type type = f.FieldType;
            // Only Unity object fields that are public or marked SerializeField and are still null
            // get filled. Values the component set itself are left alone.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || f.GetValue(component) != null
                || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
            // A name match wins, and then any asset of the type. For example, MainManager's
            // carCfgDic and bgCfgDic are both CarCfgDic but each gets its own by name.
            object value = assets.FirstOrDefault(a => a.name == f.Name && type.IsInstanceOfType(a))
                ?? assets.FirstOrDefault(a => type.IsInstanceOfType(a));
            // Only engine types are made fresh: a GameObject field gets an empty child named after
            // the field, a component field gets a child carrying that component, and other types
            // get a new instance. A game type with no asset is set to null.
            if (value == null && type.Assembly == typeof(GameObject).Assembly)
                value = type == typeof(GameObject) ? Child(f.Name, go)
                    : typeof(Component).IsAssignableFrom(type) ? Add(Child(f.Name, go), type)
                    : Activator.CreateInstance(type);
            f.SetValue(component, value);
        }
        // Activating under a parent that is still inactive leaves the object inactive in the
        // hierarchy until that parent is activated.
        if (parent != null) go.SetActive(true);
        return component;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static object Add(GameObject go, Type type)
    {
        // Calls the generic AddComponent closed over a type known only at run time.
        return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
    }

    T NewAsset<T>(string name, Action<T> set = null) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        set?.Invoke(asset);
        assets.Add(asset);
        return asset;
    }

    /// <summary>
    /// Cars are not added to assets, so they can be reached only through the dictionary that holds
    /// them.
    /// </summary>
    static CarCfg Car<T>(int id, PriceType priceType, int price, string des) where T : CarCfg
    {
        T car = ScriptableObject.CreateInstance<T>();
        car.id = id;
        car.priceType = priceType;
        car.price = price;
        car.des = des;
        car.icon = new Sprite();
        if (car is BgCfg bg) bg.bg = new Sprite();
        return car;
    }

    /// <summary>The score asset comes first, so pointValue and scoreVale, its other names, find it.</summary>
    void MakeAssets()
    {
        // The default save owns car 0 only, the free one.
        NewAsset<DataStore>("dataStoreTemplate", d => d.carDatas = new[] { new CarData { id = 0, own = true } });
        NewAsset<UnlockDataStore>("unlockDataStoreTemplate", u => u.bgDatas = new[] { new CarData { id = 0, own = true } });
        foreach (string name in new[] { "scoreValue", "blockHitNumValue", "reliveValue", "slowValue", "earnValue", "platformNumValue", "blockNumValue" })
            NewAsset<IntValue>(name);
        foreach (string name in new[] { "noAdsValue", "loginSuccessfulValue", "blockShowBool" })
            NewAsset<BoolValue>(name);
        foreach (string name in new[] { "playerSpeedValue", "playerAddSpeedValue" })
            NewAsset<FloatValue>(name);
        NewAsset<ColorValue>("mainColorValue");
        NewAsset<GameStatus>("gameStatus");
        NewAsset<LevelModel>("model");
        // GameCfg.NeedBlockNumber(5) clamps to index 2 and gives 30.
        NewAsset<GameCfg>("cfg", g => g.needBlockNumbers = new[] { 10, 20, 30 });
        // Shares the name "cfg" with GameCfg. Make also checks the type, so each "cfg" field gets
        // the asset of its own type. The eight prizes match the eight prize texts MakeGameOver
        // creates.
        NewAsset<LuckyWheelCfg>("cfg", w => w.prizes = new[] { 10, 20, 30, 40, 50, 60, 70, 80 });
        NewAsset<StartShowCfgValue>("showStream");
        NewAsset<AdsRotateAgain>("adsRotateAgain");
        // Set here rather than by Make. The Int lookups work because these IntValues were added
        // above.
        NewAsset<AdsEarnDiamond>("adsReward", a => { a.earnValue = Int("earnValue"); a.scoreVale = Int("scoreValue"); });
        // Car ids equal their array index, which the shop's item order depends on. The {0} in each
        // description presumably takes the price.
        NewAsset<CarCfgDic>("carCfgDic", d => d.cars = new[] {
            Car<CarCfgPrice>(0, PriceType.free, 0, "Free"),
            Car<CarCfgPrice>(1, PriceType.price, 50, "Buy for {0} diamonds"),
            Car<CarCfgGameNum>(2, PriceType.level, 1, "Play {0} games"),
            Car<CarCfgScore>(3, PriceType.level, 500, "Score {0} in a run") });
        NewAsset<CarCfgDic>("bgCfgDic", d => d.cars = new[] {
            Car<BgCfg>(0, PriceType.free, 0, "Free"),
            Car<BgCfg>(1, PriceType.price, 30, "Buy for {0} diamonds") });
    }

    void MakeObjects()
    {
        main = Make<MainManager>("MainManager");
        menu = Make<MenuStart>("Menu");
        chapters = Make<MenuChapters>("Chapters");
        level = Make<MenuLevel>("Levels");
        makerList = Make<MakerList>("Makers");
        // These shared references are set before anything activates, so each menu's Awake sees
        // them.
        chapters.menuObj = level.menuObj = main.menuObj = menu.gameObject;
        chapters.chapterObj = level.chapterObj = chapters.gameObject;
        chapters.levelObj = level.levelObj = level.gameObject;
        main.subMenus = new[] { chapters.gameObject, level.gameObject, makerList.gameObject };
        loading = Make<LoadingUI>("Loading");
        ads = Make<AdsYomob>("AdsYomob");
        admob = Make<AdsAdmob>("AdsAdmob");
        social = Make<SocialManager>("Social");

        hud = Make<ScoreUI>("Hud");
        // Under the inactive Hud, the combo stays hidden until Load activates hud.
        combo = Make<ComboControl>("Combo", hud.transform);
        combo.ComboTime = 0.5f;
        // Made without a parent, these templates stay inactive.
        combo.textPrefab = Make<ComboText>("ComboText");
        combo.perfectPrefab = Make<ComboText>("PerfectText");
        combo.textPrefab.duration = combo.perfectPrefab.duration = 0.1f;
        combo.perfectSprites = new[] { new Sprite(), new Sprite() };
        relive = Make<EndReliveUI>("Relive");
        relive.time = 3f;
        // reliveUI was made by Make as an empty child and starts hidden.
        relive.reliveUI.SetActive(false);
        ball = Make<Ballid>("Ball");
        block = Make<CubeTrigger>("Block");
        // 50 units along z keeps the block apart from the ball until Program moves it.
        block.transform.position = new Vector3(0, 0, 50);

        gameOverPrefab = MakeGameOver();
        main.gameOverPrefab = gameOverPrefab;
        shopMsg = Make<MenuShopMessage>("ShopMessage");
        shop = Make<MenuShop>("Shop");
        shop.shopMsg = shopMsg;
        // Each item is activated under the still inactive shop, so the items wake when the shop is
        // shown.
        shop.items = Asset<CarCfgDic>("carCfgDic").cars.Select(c => Make<MenuShopItem>("Item " + c.id, shop.transform)).ToArray();
    }

    /// <summary>The game-over prefab: kept inactive, MainManager shows a copy of it after each run.</summary>
    MenuGameOver MakeGameOver()
    {
        // Built like any object, but never activated itself. MainManager instantiates and shows a
        // copy after each run.
        var over = Make<MenuGameOver>("GameOver");
        over.ballUnlock = Make<MenuBallUnlock>("BallUnlock", over.transform);
        over.adsEarnBtn = Make<AdsButton>("EarnButton", over.transform);
        over.adsUpgradeBtn = Make<AdsButtonObservable>("UpgradeButton", over.transform);
        over.adsUpgradeBtn.adsType = AdsType.upgrade;
        over.rateUs = Make<MenuRateUs>("RateUs", over.transform);
        over.luckyWheel = Make<MenuLuckyWheel>("Wheel", over.transform);
        MenuLuckyWheel wheel = over.luckyWheel;
        // Eight Text children, one per LuckyWheelCfg prize.
        wheel.priceTxts = Enumerable.Range(0, 8).Select(i => Add(Child("Prize " + i, wheel.gameObject), typeof(Text))).Cast<Text>().ToArray();
        var again = Make<AdsButton>("AgainButton", wheel.transform);
        again.adsType = AdsType.rotateAgain;
        // Spinning again is rewarded through the AdsRotateAgain asset.
        again.adsReward = Asset<AdsRotateAgain>();
        wheel.againBtnObj = again.gameObject;
        // These start hidden, so TapPrompts acts only once the game shows them.
        foreach (GameObject hidden in new[] { over.ballUnlock.gameObject, over.rateUs.gameObject, wheel.gameObject,
            wheel.PrizeCanvas, over.levelUpEffect, over.AddTxt.gameObject })
        {
            hidden.SetActive(false);
        }
        return over;
    }
}
