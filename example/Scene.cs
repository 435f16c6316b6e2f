// The host's part: the game's scene, built in code from the real classes as Unity would load it
// from the scene file, with every serialized field wired. Textures, fonts, materials and clips are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using MoenenGames.Shape;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene {

    /// <summary>Builds the scene under an inactive root, wires it, then activates it: Awake and OnEnable run.</summary>
    public static Stage Build() {
        // The one camera, placed ten units behind the z = 0 plane that the 2D objects sit on and
        // facing it along +z, as an unrotated camera does.
        new GameObject("Camera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        GameObject root = new GameObject("Scene");
        // The root stays inactive while it is built, so no component runs Awake or OnEnable before
        // Wire has filled its fields. Every child made below is held inactive with it until
        // root.SetActive(true) at the end.
        root.SetActive(false);
        Transform r = root.transform;
        Transform prefabs = Node("Prefabs", r).transform;
        // Templates stay inactive, like prefab assets, so they neither run nor draw. Because this
        // child's own flag is off, it stays off when the root is later activated.
        prefabs.gameObject.SetActive(false);

        // All the stage-wide components share this one GameObject, so the GetComponent calls below
        // find them there. Node adds them in the listed order.
        GameObject main = Node("Stage", r, typeof(Stage), typeof(StageScore), typeof(StageTip), typeof(StageShare), typeof(StageSetting),
            typeof(StageLanguage), typeof(StageAnalytics), typeof(AudioSource), typeof(StageSFX), typeof(StageShop), typeof(StageResult),
            typeof(StageAd), typeof(StageLevel));
        Stage stage = main.GetComponent<Stage>();
        StageLevel level = main.GetComponent<StageLevel>();
        StageShop shop = main.GetComponent<StageShop>();
        StageResult result = main.GetComponent<StageResult>();
        StageAd stageAd = main.GetComponent<StageAd>();
        StageSetting setting = main.GetComponent<StageSetting>();

        // Program.Screen finds this image by the name BG with First, so renaming it makes every
        // screen print throw. StageSetting also gets it as its BG field further down.
        Image bg = Add<Image>("BG", r);
        LerpBG lerpBG = Add<LerpBG>("Background", r);
        RectTransform loop = Rect("Loop", lerpBG.transform);
        // Moves the loop rect's lower edge 256 units below its default position.
        loop.offsetMin = new Vector2(0, -256);
        // Field names given to Wire are the classes' own spellings, such as Pannel, and must match
        // exactly; see Wire for what a wrong name does.
        Wire(lerpBG, ("Pannel", Add<Image>("Flash", lerpBG.transform)), ("LoopPannel", loop));

        StageWelcome welcome = Node("WelcomeCircle", r, typeof(Animator), typeof(StageWelcome)).GetComponent<StageWelcome>();
        GameObject welcomeRing = Node("WelcomeRing", welcome.transform, typeof(Circle), typeof(BreathingShap));
        // The curve eases from 2.4 at time 0 to 2.6 at time 1.5 and holds those values outside
        // that range.
        Wire(welcomeRing.GetComponent<BreathingShap>(), ("BreathCurve", AnimationCurve.EaseInOut(0, 2.4f, 1.5f, 2.6f)), ("TheShape", welcomeRing.GetComponent<Circle>()));

        StageDrawer drawer = Add<StageDrawer>("Drawer", r);
        Transform diameterHolder = Node("DiameterHolder", drawer.transform).transform;
        // The diameter and its two labels start hidden under this inactive holder.
        diameterHolder.gameObject.SetActive(false);
        // PlayerCircle, BlackDot and WhiteDot are each a Circle with a LerpShape, made by Dot.
        Wire(drawer, ("PlayerCircleColor", new Color(1, 1, 1, .8f)), ("DotColor", Color.white),
            ("PlayerCircle", Dot("PlayerCircle", drawer.transform)), ("BlackDot", Dot("BlackDot", drawer.transform)), ("WhiteDot", Dot("WhiteDot", drawer.transform)),
            ("Diameter", Node("Diameter", diameterHolder).transform), ("TooSmallTip", Node("TooSmallTip", drawer.transform).transform),
            ("DotMaterial", new Material()), ("DiameterLabelA", Add<TextMesh>("DiameterLabelA", diameterHolder)), ("DiameterLabelB", Add<TextMesh>("DiameterLabelB", diameterHolder)));

        StageEnemy enemy = Add<StageEnemy>("Enemies", r);
        // The particle and spread templates live under the inactive Prefabs node, and the enemy is
        // given their transforms rather than their GameObjects.
        Wire(enemy, ("EnemyPhysicMat", new PhysicsMaterial2D()), ("EnemyParticle", Add<ParticleSystem>("EnemyParticle", prefabs).transform),
            ("EnemyCollisionParticle", Add<ParticleSystem>("CollisionParticle", prefabs).transform), ("EnemyFXMat", new Material()),
            ("EnemySpreadCircle", Spread("SpreadCircle", prefabs).transform));
        Wire(main.GetComponent<StageTip>(), ("TipPerfab", Node("Tip", prefabs, typeof(Rigidbody2D), typeof(TextMesh)).transform),
            ("PerfectTipPerfab", Node("PerfectTip", prefabs, typeof(Rigidbody2D), typeof(TextMesh)).transform));

        // Welcome
        StageUI welcomePanel = Panel("WelcomePanel", r, true);
        Transform w = welcomePanel.transform;
        Text title = Label("Title", w, "Draw A Circle");
        // Each label is a child of its button. The button's name, here Start, is what the click
        // command matches, and the label's Text is also handed to StageLanguage below.
        Text startText = Label("StartText", Btn("Start", w, welcome.StartGame).transform, "Start");
        Text shopText = Label("ShopText", Btn("Shop", w, () => stage.gotoState((int)InGameState.Shoping)).transform, "Shop");
        Text infoText = Label("InfoText", Btn("Info", w, () => stage.gotoState((int)InGameState.Info)).transform, "Info");
        Transform icon = Node("LoadingIcon", w, typeof(LoopingIcon)).transform;
        // Three Image frames, IconFrame0 to IconFrame2, given to LoopingIcon in that order.
        Wire(icon.GetComponent<LoopingIcon>(), ("IMGs", Enumerable.Range(0, 3).Select(i => Add<Image>("IconFrame" + i, icon)).ToArray()));
        Transform quit = Node("QuitPanel", w).transform;
        Label("QuitAsk", quit, "Quit the game?");
        // Quit is a child of QuitPanel, so it is active in the hierarchy only while that panel is.
        Btn("Quit", quit, stage.QuitGame);
        Wire(welcome, ("QuitPannel", quit), ("Ani", welcome.GetComponent<Animator>()));

        // Playing
        StageUI playingPanel = Panel("PlayingPanel", r, false);
        Transform p = playingPanel.transform;
        LerpNumber score = Number("Score", p);
        // The Score LerpNumber goes to StageScore here and to StageLevel below, so both hold the
        // same object.
        Wire(main.GetComponent<StageScore>(), ("ScoreNumber", score), ("ScoreAdd", Number("ScoreAdd", p, "+")));
        // Pause and Resume both call PausePlay. Resume lives in PausePanel, which starts inactive,
        // so at first only Pause can be reached.
        Btn("Pause", p, level.PausePlay);
        Transform pause = Node("PausePanel", p).transform;
        Btn("Resume", pause, level.PausePlay);
        pause.gameObject.SetActive(false);
        // The tutorial is its own StageUI, nested in the playing panel and hidden by default;
        // StageLevel holds it as TurtleHolder.
        StageUI tutorial = Panel("Tutorial", p, false);
        Text tutorialText = Label("TutorialText", tutorial.transform, "Drag a diameter: one circle as large as all the rings");
        // One array fills all four CircleColors fields, so they share it: a change made through
        // one field shows through all four.
        Color[] palette = { new Color(.96f, .36f, .36f), new Color(.36f, .66f, .96f), new Color(.99f, .78f, .25f), new Color(.42f, .85f, .55f) };
        Wire(level, ("ScoreNumber", score), ("TurtleHolder", tutorial), ("PausePannel", pause),
            ("CircleColors", palette), ("CircleColors1", palette), ("CircleColors2", palette), ("CircleColors3", palette),
            ("LastMatchWhite", Color.white), ("LastMatchRed", new Color(1, .2f, .2f)), ("ColorModID", 0), ("TheLerpBG", lerpBG),
            ("EnemyBomb", Spread("EnemyBomb", prefabs)), ("LastMatchNumber", Number("LastMatch", p, "", "%")),
            ("Skull", Rect("Skull", p)), ("MatchBar", Add<Image>("MatchBar", p)));
        // Makes TargetL, TargetM and TargetR, each with its percent number as a child. The field
        // names are built from the side letter, so these letters must match StageLevel's field
        // names.
        foreach (string side in new[] { "L", "M", "R" }) {
            RectTransform target = Rect("Target" + side, p);
            Wire(level, ("Target" + side, target), ("TargetNumber" + side, Number("TargetNumber" + side, target, "", "%")));
        }

        // Result
        StageUI resultPanel = Panel("ResultPanel", r, false);
        Transform rp = resultPanel.transform;
        LerpNumber resultScore = Number("ResultScore", rp);
        LerpNumber resultBest = Number("ResultBest", rp, "Best ");
        Wire(result, ("ResultScore", resultScore), ("ResultHighScore", resultBest));
        // StageLevel, not StageResult, owns the coin number on this panel. StageAd's
        // CoinAddNumber, set to the ADCoin label, is a separate field on a different class.
        Wire(level, ("CoinAddNumber", Number("CoinAdd", rp, "+", " coins")));
        Btn("Retry", rp, () => stage.gotoState((int)InGameState.Playing));
        Button home = Btn("Home", rp, () => stage.gotoState((int)InGameState.Welcome));
        Btn("Share", rp, main.GetComponent<StageShare>().ShareTwitter);
        // The ad log label starts inactive; it is wired into StageAd as Test, with DebugMod off.
        Text adLog = Label("ADLog", rp, string.Empty);
        adLog.gameObject.SetActive(false);
        Wire(stageAd, ("ADBtn", Btn("AD", rp, stageAd.TryWatchAD)), ("BlockingPannel", Node("Blocking", rp).transform),
            ("CoinAddNumber", Label("ADCoin", rp, string.Empty)), ("DebugMod", false), ("Test", adLog));
        // The result panel's AndroidReturnKey is given the Home button; the shop and info panels
        // get their Back buttons the same way.
        Wire(resultPanel.gameObject.AddComponent<AndroidReturnKey>(), ("Btn", home));

        // Shoping
        StageUI shopPanel = Panel("ShopPanel", r, false);
        Transform sp = shopPanel.transform;
        Transform items = Node("Items", sp).transform;
        // skins and prices are parallel arrays. Item i is named "Item" + i, its texture is named
        // skins[i] and its price is prices[i], so Item3 is StarSkin at 100.
        string[] skins = { "RandomSkin", "DefaultSkin", "StripeSkin", "StarSkin" };
        int[] prices = { 0, 0, 10, 100 };
        for (int i = 0; i < skins.Length; i++) {
            ShopItem item = Node("Item" + i, items, typeof(Image), typeof(Button), typeof(ShopItem)).GetComponent<ShopItem>();
            // The item's own Button calls ClickByUGUI, so "click Item2" reaches the StripeSkin
            // item.
            item.GetComponent<Button>().onClick.AddListener(item.ClickByUGUI);
            Transform priceHolder = Node("PriceHolder" + i, item.transform).transform;
            Wire(item, ("texture", new Texture2D(1, 1) { name = skins[i] }), ("priceHolder", priceHolder), ("usingMark", Label("Using" + i, item.transform, "in use").transform),
                ("priceNumber", Label("Price" + i, priceHolder, string.Empty)), ("price", prices[i]));
        }
        // RectTransform is listed so that Node builds this object with one. Program.Scroll casts
        // the ScrollBar's transform to RectTransform to read its anchorMin.
        Node("ScrollMark", sp, typeof(RectTransform), typeof(ScrollBar));
        Wire(shop, ("CoinNumber", Number("Coins", sp, string.Empty, " coins")), ("ItemContent", items), ("FXMaterial", new Material()), ("WelcomeFXMaterial", new Material()));
        Wire(shopPanel.gameObject.AddComponent<AndroidReturnKey>(), ("Btn", Btn("ShopBack", sp, () => stage.gotoState((int)InGameState.Welcome))));

        // Info
        StageUI infoPanel = Panel("InfoPanel", r, false);
        Transform ip = infoPanel.transform;
        Text about = Label("About", ip, "Draw A Circle, by Example Studio");
        Btn("Night", ip, setting.SwitchNightTimeMode);
        Btn("Facebook", ip, stage.FacebookButtonTapped);
        Btn("Weibo", ip, stage.WeiboButtonTapped);
        Btn("Twitter", ip, stage.TwitterButtonTapped);
        Wire(infoPanel.gameObject.AddComponent<AndroidReturnKey>(), ("Btn", Btn("InfoBack", ip, () => stage.gotoState((int)InGameState.Welcome))));

        SelfDisappear splash = Node("Splash", r, typeof(Image), typeof(SelfDisappear)).GetComponent<SelfDisappear>();
        splash.WaitTime = 1.5f;
        splash.EditorWaitTime = .5f;
        splash.DisapperTime = .5f;

        // StageSetting gets the background, the three score numbers, three plain texts, and one
        // day colour and one night colour.
        Wire(setting, ("BG", bg), ("Texts", new[] { score, resultScore, resultBest }), ("Tips", new[] { title, tutorialText, about }),
            ("DayTimeWhite", Color.white), ("NightTimeBlack", new Color(.1f, .1f, .12f)));
        Font latin = new Font("Arial");
        // Every per-language array here keeps one order, English then Chinese, the same order as
        // TheFonts (Arial first, NotoSansSC second). Language below builds the UI entries in that
        // order too.
        Wire(main.GetComponent<StageLanguage>(), ("DefaultFont", latin), ("TheFonts", new[] { latin, new Font("NotoSansSC") }),
            ("UI", new[] { Language(title, "Draw A Circle", "画个圆"), Language(startText, "Start", "开始"), Language(shopText, "Shop", "商店"), Language(infoText, "Info", "关于") }),
            ("LerpUI", new[] { new StageLanguage.LanguageLerpUI { UI = resultBest, PreFixs = new[] { "Best ", "最高 " }, SufFixs = new[] { "", "" }, FontSizeMuti = new[] { 1f, 1f } } }));
        // One clip per SFX name, in the enum's order and named after it. PlaySFX indexes Clips by
        // (int)sfx, so SFX.Pop, value 1, plays the clip named Pop.
        Wire(main.GetComponent<StageSFX>(), ("Source", main.GetComponent<AudioSource>()),
            ("Clips", Enum.GetNames(typeof(StageSFX.SFX)).Select(n => new AudioClip { name = n }).ToArray()));
        // One StageState per InGameState used here; the Info state lists only its panel and no
        // components.
        Wire(stage, ("TheStates", new[] {
            State(InGameState.Welcome, welcomePanel, welcome),
            State(InGameState.Playing, playingPanel, level),
            State(InGameState.Result, resultPanel, result, stageAd),
            State(InGameState.Shoping, shopPanel, shop),
            State(InGameState.Info, infoPanel) }));
        stage.TheWelcome = welcome;
        stage.TheLevel = level;
        stage.TheEnemy = enemy;
        stage.TheDrawer = drawer;
        stage.TheShop = shop;
        stage.TheScore = main.GetComponent<StageScore>();
        stage.TheTip = main.GetComponent<StageTip>();
        stage.TheStageSFX = main.GetComponent<StageSFX>();

        // what a state or StageLevel turns on is off when the scene loads
        foreach (Behaviour b in new Behaviour[] { level, drawer, result, stageAd, shop }) b.enabled = false;
        // Activation runs the lifecycle with every field already in place. The components disabled
        // just above, and anything under an inactive node such as Prefabs or PausePanel, get no
        // OnEnable yet.
        root.SetActive(true);
        return stage;
    }

    /// <summary>
    /// Creates a named child with the given components. A RectTransform is handed to the GameObject
    /// constructor, and every other type is added afterwards in the given order. SetParent with
    /// false keeps the local position, so each node sits at its parent's origin.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] types) {
        GameObject go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent, false);
        foreach (Type t in types.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component {
        return Node(name, parent, typeof(T)).GetComponent<T>();
    }

    static RectTransform Rect(string name, Transform parent) {
        return (RectTransform)Node(name, parent, typeof(RectTransform)).transform;
    }

    /// <summary>
    /// Every label starts at font size 40 with the given text.
    /// </summary>
    static Text Label(string name, Transform parent, string text) {
        Text label = Add<Text>(name, parent);
        label.text = text;
        label.fontSize = 40;
        return label;
    }

    /// <summary>
    /// Puts a Text and a LerpNumber on one node. Prefix and suffix default to empty, so
    /// Number("Score", p) has neither, while Number("CoinAdd", rp, "+", " coins") has both.
    /// </summary>
    static LerpNumber Number(string name, Transform parent, string prefix = "", string suffix = "") {
        LerpNumber number = Node(name, parent, typeof(Text), typeof(LerpNumber)).GetComponent<LerpNumber>();
        number.PreFix = prefix;
        number.Suffix = suffix;
        number.TheText.fontSize = 40;
        return number;
    }

    /// <summary>
    /// The button's name is what the click command looks up, and click is its only listener.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction click) {
        Button button = Node(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static LerpShape Dot(string name, Transform parent) {
        return Node(name, parent, typeof(Circle), typeof(LerpShape)).GetComponent<LerpShape>();
    }

    static SpreadCircle Spread(string name, Transform parent) {
        SpreadCircle spread = Node(name, parent, typeof(Circle), typeof(SpreadCircle)).GetComponent<SpreadCircle>();
        // TheCircle is assigned directly, pointing at the Circle on the same node.
        spread.TheCircle = spread.GetComponent<Circle>();
        return spread;
    }

    /// <summary>A panel that slides in from below; only the Welcome panel shows by default.</summary>
    static StageUI Panel(string name, Transform parent, bool showByDefault) {
        StageUI panel = Node(name, parent, typeof(RectTransform), typeof(StageUI)).GetComponent<StageUI>();
        // IsStatic is false for every panel built here; ShowByDefault is the caller's choice.
        Wire(panel, ("Curve", AnimationCurve.EaseInOut(0, 0, 1, 1)), ("IsStatic", false), ("ShowByDefault", showByDefault));
        // Both hide offsets are (0, -1920), so a hidden panel keeps its size and is only moved
        // 1920 units down.
        panel.HidePosition.OffsetMin = panel.HidePosition.OffsetMax = new Vector2(0, -1920);
        return panel;
    }

    /// <summary>
    /// The state's name is the enum member's text, for example "Shoping" for InGameState.Shoping.
    /// Its UI list holds exactly one panel, and its components may be empty, as for Info.
    /// </summary>
    static StageState State(InGameState name, StageUI panel, params MonoBehaviour[] components) {
        StageState state = new StageState();
        Wire(state, ("stateName", name.ToString()), ("Components", components), ("UI", new[] { panel }));
        return state;
    }

    /// <summary>
    /// Text and FontSizeMuti are indexed by language: English at 0 with size factor 1, Chinese at 1
    /// with factor 1.2.
    /// </summary>
    static StageLanguage.LanguageUI Language(Text ui, string english, string chinese) {
        return new StageLanguage.LanguageUI { UI = ui, Text = new[] { english, chinese }, FontSizeMuti = new[] { 1f, 1.2f } };
    }

    /// <summary>Sets fields by name, private ones too, as Unity's serializer does.</summary>
    static void Wire(object target, params (string field, object value)[] fields) {
        foreach (var (field, value) in fields) {
            Type type = target.GetType();
            FieldInfo info;
            // GetField with DeclaredOnly sees only the fields that one type declares, so the loop
            // climbs BaseType until some type declares the name; this also reaches private fields
            // of base classes. A name found nowhere makes type null, and the next GetField throws
            // NullReferenceException.
            while ((info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) == null) {
                type = type.BaseType;
            }
            // A value whose type does not fit the field makes SetValue throw ArgumentException.
            info.SetValue(target, value);
        }
    }
}
