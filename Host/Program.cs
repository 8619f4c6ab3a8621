// The start: plays Unity's part for the game. It builds by hand the objects that the scenes would hold (scenes and
// prefabs are not written), runs the frame loop of the engine stand-in with a fixed step, and reads typed commands
// from standard input, one a line (see Help).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>The first scene: logo, preload and loading. The game itself loads "TheGame".</summary>
    public const string FirstScene = "Loading";
    public const string GameScene = "TheGame";

    /// <summary>Game time of one frame.</summary>
    public const float Dt = 1f / 30f;

    const string Help = "commands, one a line (# starts a comment): wait SECONDS | tap NAME-OR-PATH[#N for the N-th] | type NAME TEXT | swipe DIRECTION | drag NAME DIRECTION (up, upright, right, downright, down, downleft, left, upleft) | key NAME (e.g. Escape) | show | quit";

    public static int Main(string[] args)
    {
        RegisterScenes();
        // The scene loads at the end of the first frame; the second runs its Start and first Update, as the first
        // frame a phone shows.
        Application.LoadLevel(FirstScene);
        Frame();
        Frame();

        bool prompt = !Console.IsInputRedirected;
        string line;
        while (!Engine.QuitRequested)
        {
            if (prompt) Console.Write("> ");
            if ((line = Console.ReadLine()) == null) break;
            line = (line.Contains(" #") ? line.Substring(0, line.IndexOf(" #")) : line).Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit" || command == "exit") break;
            if (!Run(command, arg)) Console.WriteLine(Help);
        }
        return 0;
    }

    /// <summary>The scenes the game can load, by name; the first one registered is level 0.</summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene(FirstScene, BuildFirstScene);
        Engine.RegisterScene(GameScene, BuildTheGame);
        RegisterWorldPrefabs();
        RegisterRunScreens();
        RegisterMenuScreens();
        RegisterBoss();
    }

    // ---- the first scene: logos, then the loading screen while PreLoadController preloads and loads "TheGame"

    public static void BuildFirstScene()
    {
        Camera uiCamera;
        NewUIRoot(out uiCamera);
        Transform screen = uiCamera.transform;

        GameObject logo1 = Logo(screen, "Logo1", "logo1");
        GameObject logo2 = Logo(screen, "Logo2", "logo2");
        logo2.SetActive(false);

        // The loading screen: background, the progress bar that Loading eases, and the hopping letters.
        GameObject loadingUI = Child(screen, "LoadingUI");
        loadingUI.AddComponent<UIPanel>();
        Sprite(loadingUI.transform, "Background", "loading_bg");
        GameObject bar = Child(loadingUI.transform, "ProgressBar");
        UISlider slider = bar.AddComponent<UISlider>();
        slider.value = 0f;
        Sprite(bar.transform, "Foreground", "loading_bar");
        Loading loading = loadingUI.AddComponent<Loading>();
        loading.mProgressSprite = slider;

        GameObject letters = Child(loadingUI.transform, "LoadingLetters");
        var letterSprites = new List<UISprite>();
        string word = "LOADING";
        for (int i = 0; i < word.Length; i++)
        {
            UISprite letter = Sprite(letters.transform, word[i].ToString(), "loading_" + word[i]);
            letter.transform.localPosition = new Vector3((i - word.Length / 2) * 40f, 0f, 0f);
            letterSprites.Add(letter);
        }
        LoadingLabelController labelController = letters.AddComponent<LoadingLabelController>();
        SetField(labelController, "mLetters", letterSprites.ToArray());
        SetField(labelController, "upSpeed", 120f);
        SetField(labelController, "downSpeed", 120f);
        SetField(labelController, "maxY", 15f);
        SetField(labelController, "minY", 0f);
        loadingUI.SetActive(false);

        // The objects that do the loading; ShowLogoMgr switches them on once the loading screen is up.
        var controllers = new List<GameObject>();
        GameObject preLoad = new GameObject("PreLoadController");
        preLoad.AddComponent<PreLoadController>();
        controllers.Add(preLoad);
        GameObject atlas = new GameObject("PreLoadAtlasController");
        atlas.AddComponent<PreLoadAtlasController>();
        controllers.Add(atlas);
        foreach (GameObject c in controllers) c.SetActive(false);

        new GameObject("LoadingNetDataMgr").AddComponent<LoadingNetDataMgr>();

        ShowLogoMgr logoMgr = new GameObject("ShowLogoMgr").AddComponent<ShowLogoMgr>();
        logoMgr.IsUse360Logo = true;
        logoMgr.showLogo1 = logo1;
        logoMgr.showLogo2 = logo2;
        logoMgr.LoadingUI = loadingUI;
        logoMgr.controller = controllers;
    }

    // ---- "TheGame": the UI root with the dialog manager, then the run's world (whose GameController opens the menu).

    public static void BuildTheGame()
    {
        Camera uiCamera;
        NewUIRoot(out uiCamera);

        // The dialogs' parent is the UI camera; UIDialogMgr sits among them (DestroyAllUI spares it).
        UIDialogMgr dialogMgr = Child(uiCamera.transform, "UIDialogMgr").AddComponent<UIDialogMgr>();
        dialogMgr.mUICamer = uiCamera;
        dialogMgr.mUIRoot = uiCamera.transform;

        // The run's world; its GameController's Start opens the main menu.
        BuildRunWorld(dialogMgr);

        // The scene's first requests: server time, then the time-limited characters.
        new GameObject("NetworkDataDriver").AddComponent<NetworkDataDriver>();
    }

    // ---- "TheGame": the run's world (the objects of the scene that the run's code finds or is given)

    /// <summary>Height the runner runs at (NewStartingTemple puts it there at the end of the intro).</summary>
    const float RunHeight = -1.4f;

    /// <summary>
    /// The run's objects in scene order: GameController first (its Update runs before the player's), the managers
    /// the code finds, the track builder at the temple's exit, the main camera at the temple view, the player, the
    /// start temple that the controller and UIDialogMgr are given, and the pools that the code spawns from.
    /// </summary>
    static void BuildRunWorld(UIDialogMgr dialogMgr)
    {
        GameController controller = new GameObject("GameController").AddComponent<GameController>();
        new GameObject("AssetMgr").AddComponent<AssetMgr>();
        new GameObject("GameLevelManager 1").AddComponent<GameLevelMgr>();
        new GameObject("MovingBoxMgr").AddComponent<MovingBoxMgr>();
        new GameObject("ThreeDUIController").AddComponent<ThreeDUIController>();   // the mystery box window's 3D prize view
        new GameObject("PVPEnemyAI").AddComponent<PVPEnemyAI>();   // the PVP rival's ghost, scoring from the run's start
        WorldObject("TrackBuilder", null, new Vector3(0f, RunHeight, 6f)).AddComponent<TrackBuilder>();

        GameObject cameraObject = WorldObject("Main Camera", null, new Vector3(0f, 2f, -8f));
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("ui2"));
        cameraObject.AddComponent<GameCamera>();

        // The runner holds the mine cart's back wheels, around which the cart tilts as it leans.
        GamePlayer player = WorldObject("Player", null, new Vector3(0f, RunHeight, 0f)).AddComponent<GamePlayer>();
        player.MineWheelBackLeft = WorldObject("MineWheelBackLeft", player.transform, new Vector3(-0.5f, 0f, -0.6f)).transform;
        player.MineWheelBackRight = WorldObject("MineWheelBackRight", player.transform, new Vector3(0.5f, 0f, -0.6f)).transform;

        // The temple: the runner waits at its root, runs out past the start point to the track; the camera turns
        // to the look-at point halfway through the intro.
        GameObject templeObject = WorldObject("StartingTemple", null, Vector3.zero);
        Transform temple = templeObject.transform;
        NewStartingTemple startingTemple = templeObject.AddComponent<NewStartingTemple>();
        startingTemple.mStartingPlayerRoot = WorldObject("PlayerRoot", temple, new Vector3(0f, RunHeight, 0f)).transform;
        startingTemple.mLookAtPos = WorldObject("LookAtPos", temple, new Vector3(0f, 1f, 3f)).transform;
        startingTemple.mStartMovePosList = new List<Transform> { WorldObject("StartMovePos", temple, new Vector3(0f, RunHeight, 3f)).transform };
        startingTemple.mCommonOpenPelrimex = WorldObject("CommonOpen", temple, Vector3.zero);
        startingTemple.mBossOpenPelrimex = WorldObject("BossOpen", temple, Vector3.zero);
        controller.mStartingTemple = startingTemple;
        SetField(dialogMgr, "mStartTemple", startingTemple);

        BuildRunPools();
    }

    /// <summary>
    /// The pools that the code spawns from or gives back to by name but that no code creates (the scene holds them),
    /// with the prefabs that their callers take by position: the bulls (BullMgr), the spell's missile (NewBullet) and
    /// the mystery box (MovingBoxMgr). Effects load their own prefabs and get a prefab pool on first spawn; enemies,
    /// drops and bullets come from prefabs that no run places.
    /// </summary>
    static void BuildRunPools()
    {
        foreach (string name in new[] { "EffectItems", "DropItems", "NewEnemy", "CrashEnemy", "Bullet" })
            PoolManager.Pools.Create(name);
        RunPool("BullPool", Bull());
        RunPool("MisssilePool", Missile());
        RunPool("MysteryBoxPool", MysteryBox());
    }

    static void RunPool(string poolName, GameObject prefab)
    {
        SpawnPool pool = PoolManager.Pools.Create(poolName);
        var prefabPool = new PrefabPool(prefab.transform);
        pool._perPrefabPoolOptions.Add(prefabPool);
        pool.CreatePrefabPool(prefabPool);
    }

    /// <summary>
    /// The scene is turned round: its run heads along -z, as BossBehaviour takes it (the boss, and what it throws and
    /// drops, are placed by world z ahead of the runner at a smaller z).
    /// </summary>
    static readonly Quaternion s_SceneTurn = new Quaternion(0f, 1f, 0f, 0f);   // exactly (Euler(0, 180, 0) leaves a float error that puts the lanes off their x)

    /// <summary>A new object placed at a local position under its parent (or in the turned scene).</summary>
    static GameObject WorldObject(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        else go.transform.rotation = s_SceneTurn;
        go.transform.localPosition = parent != null ? localPosition : s_SceneTurn * localPosition;
        return go;
    }

    // ---- the run's prefabs: built by code at the Resources paths the preload loads them from (no prefab files)

    /// <summary>The folders of the preload's lists, by eSaveRoadState (as PreLoadTrackBuilder's strDatePath).</summary>
    static readonly string[] s_WorldPrefabFolders = { "Prefabs/Temple/environments/machu/", "NonPathModels/NewPickItem/", "Prefabs/Temple/environments/machu/", "NonPathModels/NewPickItem/", "Prefabs/SpecialPrefab/" };

    /// <summary>
    /// Registers, before the preload loads them, the prefabs of the preload's lists (Resources/NewConfigs), each at
    /// the path the preload reads it from: track pieces (a bare object: TrackBuilder gives a piece its path by its
    /// kind), coins, gems and props, obstacles, and the special prefabs (bare objects).
    /// </summary>
    static void RegisterWorldPrefabs()
    {
        for (eSaveRoadState state = eSaveRoadState.eSaveRoadState_Road; state < eSaveRoadState.eSaveRoadState_Max; state++)
        {
            foreach (RoadBaseDate entry in PreLoadTrackBuilder.LoadRoadData(state))
            {
                string name = entry.strLoadName;
                Func<GameObject> build;
                if (state == eSaveRoadState.eSaveRoadState_Coin || state == eSaveRoadState.eSaveRoadState_Prop) build = () => Pickup(name);
                else if (state == eSaveRoadState.eSaveRoadState_Obstacle) build = () => ObstaclePrefab(name);
                else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab) build = () => SpecialPrefab(name);
                else if (name == "kTPJumpOverLong") build = () => LongJumpPiece(name);
                else build = () => new GameObject(name);
                Engine.RegisterPrefab(s_WorldPrefabFolders[(int)state] + name, build);
            }
        }
    }

    /// <summary>
    /// The long jump piece: a springboard across its three lanes at its start ("springboard_three", which TrackPiece
    /// looks up), whose LongBounceLenght carries the runner gliding on over the piece.
    /// </summary>
    static GameObject LongJumpPiece(string name)
    {
        GameObject go = new GameObject(name);
        WorldObject("springboard_three", go.transform, new Vector3(0f, 0f, 1f)).AddComponent<LongBounceLenght>().Lenght = 10f;
        return go;
    }

    /// <summary>Pickups whose name is not their BonusItemType's.</summary>
    static readonly Dictionary<string, BonusItemType> s_PickupTypes = new Dictionary<string, BonusItemType>
    {
        { "Magnet", BonusItemType.Vacuum }, { "SuperShoe", BonusItemType.Shoe },
    };

    /// <summary>The prop (Item.csv) each pickup counts as; the rest have none.</summary>
    static readonly Dictionary<string, int> s_PickupPropIds = new Dictionary<string, int>
    {
        { "Magnet", 2001 }, { "Coin", 2002 }, { "Star1", 2003 }, { "Boost", 2004 }, { "SuperShoe", 2005 }, { "Shield", 2006 },
        { "Physical1", 2007 }, { "Physical2", 2008 },
    };

    /// <summary>A pickup: MyBonusItem of the type and prop its name says (the runner picks it up by distance).</summary>
    static GameObject Pickup(string name)
    {
        GameObject go = new GameObject(name);
        MyBonusItem item = go.AddComponent<MyBonusItem>();
        BonusItemType type;
        if (!s_PickupTypes.TryGetValue(name, out type)) Enum.TryParse(name, out type);
        item.BonusType = type;
        s_PickupPropIds.TryGetValue(name, out item.nPropID);
        return go;
    }

    /// <summary>
    /// How an obstacle stands in the way, by name: what gets the runner past it (EnemyColliderType: jump over, slide
    /// under, or turnToLeft/Right for one to leave the lane for, aimed again by ObstacleDection) and its box, from
    /// the ground up, across a lane. Unlisted ones are walls to go round.
    /// </summary>
    static readonly Dictionary<string, (ColliderType pass, float bottom, float height)> s_Obstacles = new Dictionary<string, (ColliderType, float, float)>
    {
        { "pelrimex_guangc_daoju01_prefab", (ColliderType.jump, 0f, 0.9f) },     // a low barrier: jump it
        { "pelrimex_guangc_daoju02_prefab", (ColliderType.slide, 0.8f, 1.6f) },  // a high bar: slide under it
        { "pelrimex_guangc_daoju03_prefab", (ColliderType.jump, 0.7f, 0.6f) },   // a bar at the waist: jump it or slide under
        { "pelrimex_tong_prefab", (ColliderType.turnToLeft, 0f, 1.5f) },         // a barrel: change lane
    };

    /// <summary>
    /// An obstacle: a child trigger box on the enemy collider layer that says how to get past (TrackPiece adds the
    /// Obstacle when it places it); the bull obstacle instead drives a group of bulls that run the runner's way (BullDriver).
    /// </summary>
    static GameObject ObstaclePrefab(string name)
    {
        GameObject go = new GameObject(name);
        if (name == "pelrimex_bull_prefab")
        {
            SetField(go.AddComponent<BullDriver>(), "moveType", eMoveForPlayer.eMoveForPlayer_Same);   // bulls that run the runner's way
            return go;
        }
        (ColliderType pass, float bottom, float height) shape;
        if (!s_Obstacles.TryGetValue(name, out shape)) shape = (ColliderType.turnToLeft, 0f, 2.5f);
        ObstacleBox(go.transform, shape);
        return go;
    }

    /// <summary>The trigger box under the parent on the enemy collider layer, saying how to get past it.</summary>
    static void ObstacleBox(Transform parent, (ColliderType pass, float bottom, float height) shape)
    {
        GameObject box = WorldObject("Collider", parent, new Vector3(0f, shape.bottom + shape.height * 0.5f, 0f));
        box.layer = LayerMask.NameToLayer("EnemyCollider");
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(1.4f, shape.height, 0.6f);
        box.AddComponent<EnemyColliderType>().colliderType = shape.pass;
    }

    /// <summary>
    /// A special prefab: a thrown object (ObstacleThrow, which ObstacleFire takes from it; an Obstacle whose model, a
    /// thing lying on the road once landed, has a trigger box to jump), or a throwing NPC as the track places it (the bridge: NPC_01_prefab and its watermelon): ObstacleFire on the NPC's own model, given its
    /// Animation (so it spawns no other NPC), its left hand and its idle and throw clips, the throw's event letting
    /// the object go (ObstacleFire.OnAnimationEvent_Throw).
    /// </summary>
    static GameObject SpecialPrefab(string name)
    {
        GameObject go = new GameObject(name);
        if (name.StartsWith("Throw", StringComparison.Ordinal))
        {
            go.AddComponent<ObstacleThrow>();
            go.SetActive(false);   // an Obstacle of no type of its own: it loads no model on Awake
            go.AddComponent<Obstacle>().obstacleTypeChoose = ObstacleTypeItem.ObstacleTypeItem_Empty;
            go.SetActive(true);
            ObstacleBox(WorldObject("Model", go.transform, Vector3.zero).transform, (ColliderType.jump, 0f, 0.9f));
        }
        else if (name.StartsWith("NPC_", StringComparison.Ordinal))
        {
            Animation animation = go.AddComponent<Animation>();
            AnimationClip throwClip = new AnimationClip { name = "Throw" };
            throwClip.AddEvent(new AnimationEvent { functionName = "OnAnimationEvent_Throw", time = 0.5f });
            animation.AddClip(throwClip, throwClip.name);
            animation.AddClip(new AnimationClip { name = "Idle" }, "Idle");
            ObstacleFire fire = go.AddComponent<ObstacleFire>();
            fire.mAnimation = animation;
            fire.mAniThrow = throwClip.name;
            fire.mAniIdle = "Idle";
            fire.mStartPosition = WorldObject("Bip01 L Hand", go.transform, new Vector3(-0.4f, 1.3f, 0f)).transform;
        }
        return go;
    }

    /// <summary>
    /// A bull: BullObstacle with a trigger box (the runner crashes into it or jumps from its back) and its guide effect
    /// (off until the bull guide shows it), seen by the camera through its renderer (BullAutoRecycle gives it back once
    /// unseen). Kept inactive, as a prefab.
    /// </summary>
    static GameObject Bull()
    {
        GameObject go = new GameObject("Bull");
        BullObstacle bull = go.AddComponent<BullObstacle>();
        bull.GuideEffect = WorldObject("GuideEffect", go.transform, Vector3.zero);
        bull.GuideEffect.SetActive(false);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 0.8f, 0f);
        box.size = new Vector3(1.2f, 1.6f, 2.4f);
        go.AddComponent<MeshRenderer>();
        SetField(go.AddComponent<BullAutoRecycle>(), "DespwanChacheTran", bull);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A mystery box: MovingBox with its exclamation mark, light effect, the body it turns and the body's animation (it
    /// runs the track by itself and is caught by distance). Kept inactive, as a prefab.
    /// </summary>
    static GameObject MysteryBox()
    {
        GameObject go = new GameObject("MysteryBox");
        MovingBox box = go.AddComponent<MovingBox>();
        box.Exclamation_Mark = WorldObject("Exclamation_Mark", go.transform, Vector3.zero);
        box.LightEffect = WorldObject("LightEffect", go.transform, Vector3.zero);
        box.BoxRotation = WorldObject("BoxRotation", go.transform, Vector3.zero).transform;
        box.BoxAnim = box.BoxRotation.gameObject.AddComponent<Animation>();
        go.SetActive(false);
        return go;
    }

    /// <summary>The spell's missile: NewBullet with a trigger sphere that knocks away what is on the enemy collider layer.</summary>
    static GameObject Missile()
    {
        GameObject go = new GameObject("Missile");
        go.layer = LayerMask.NameToLayer("Bullet");
        go.AddComponent<NewBullet>().mObsLayer = 1 << LayerMask.NameToLayer("EnemyCollider");
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.5f;
        go.SetActive(false);
        return go;
    }

    // ---- the run's screens: the placeholders of UI prefabs not shipped, with what a placeholder cannot know

    /// <summary>Where the blank placeholders that the run's screens start from are loaded (no asset is there).</summary>
    const string PlaceholderPath = "Host/Placeholders/";

    /// <summary>
    /// The run's screens that UIDialogMgr.LoadDialog loads: blank placeholders, as any UI prefab not shipped, given
    /// what the prefab holds and a placeholder cannot know. The windows that the code opens start closed:
    /// LevelResultMainUI.OpenResultUI does nothing while its window is open, UIDialogMgr takes a touch while the
    /// newbie guide is open as closing it, and the level's goals and start tip show only in level runs. The HUD
    /// holds the guide tip's panels, one for each eSpecialTip (GuidTipUI takes them by the enum's value), and a
    /// row for each goal of a level.
    /// </summary>
    static void RegisterRunScreens()
    {
        Engine.RegisterPrefab("UI/IngameUIMgr", () => RunScreen<IngameUIMgr>("UI/IngameUIMgr", ui =>
        {
            foreach (string tip in Enum.GetNames(typeof(eSpecialTip)))
            {
                GameObject panel = WorldObject(tip, ui.mGuidTipUI.transform, Vector3.zero);
                panel.SetActive(false);
                ui.mGuidTipUI.SpecialTipPanels.Add(panel);
            }
            Items(ui.mTargetProgressUI, "mTargetItems", 3);   // the most goals a level has (LevelTaskConfigData)
            Closed(ui.mTargetProgressUI, ui.mLevelStartTipUI);
            // The item tip's widgets inside the panel that CloseGuidTipUI hides; the combo's inside the one that slides
            // in and out (its count and "Combo x" in the root that pops).
            GuidTipUI guide = ui.mGuidTipUI;
            Under(guide.GuidItemUI.transform, guide.mItemSprite, guide.mItemNameLabel, guide.mItemTip);
            ComboMainUI combo = ui.mComboMainUI;
            Under(combo.ParentTrans, combo.ScaleRoot, combo.ExtraScoreLab);
            Under(combo.ScaleRoot, combo.ComboCountLab, combo.ComboStaticLab);
        }));
        Engine.RegisterPrefab("UI/WndResurrectUIMgr", () => RunScreen<WndResurrectUIMgr>("UI/WndResurrectUIMgr",
            ui => Closed(ui.mWndResurrectUI, ui.mWndFreeResurrectUI)));
        Engine.RegisterPrefab("UI/LevelResultUIMgr", () => RunScreen<LevelResultUIMgr>("UI/LevelResultUIMgr", ui =>
        {
            Items(ui.mLevelWinUI, "stars", 3);
            Items(ui.mLevelRewardUI, "mAwardItemLst", 4);   // a level's most prizes (PrizeConfigData) and the coins
            Closed(ui.mLevelResultUI, ui.mLevelWinUI, ui.mLevelRewardUI, ui.mLevelLoseUI);
        }));
        Engine.RegisterPrefab("UI/PELRIMEXNewbieGuideMgr", () => RunScreen<PELRIMEXNewbieGuideMgr>("UI/PELRIMEXNewbieGuideMgr", ui =>
        {
            PELRIMEXNewbieGuideUI guide = ui.mPELRIMEXNewbieGuideUI;   // its art: the pulsing Tip and each guide's picture
            foreach (GameObject tip in new[] { guide.Tip, guide.TipFatWoman, guide.TipTiTong, guide.TipTear, guide.BullGuide, guide.BossTip })
                tip.AddComponent<UISprite>().spriteName = tip.name;
            Closed(guide);
        }));
    }

    /// <summary>The placeholder of the UI prefab at `path` with its manager T (on the root, or on its child `at`), completed.</summary>
    static GameObject RunScreen<T>(string path, Action<T> complete, string at = null) where T : Component
    {
        GameObject prefab = (GameObject)Resources.Load(PlaceholderPath + path, typeof(GameObject));
        prefab.name = path.Substring(path.LastIndexOf('/') + 1);
        complete((at == null ? prefab.transform : prefab.transform.Find(at)).GetComponent<T>());
        return prefab;
    }

    static void Closed(params Component[] windows)
    {
        foreach (Component window in windows) window.gameObject.SetActive(false);
    }

    /// <summary>Puts the widgets inside their container, as the prefab holds them.</summary>
    static void Under(Transform container, params Component[] widgets)
    {
        foreach (Component widget in widgets) widget.transform.parent = container;
    }

    // ---- boss mode: the boss that BossManager.Instance loads and its screens, with what a placeholder cannot know

    const string BossPath = "NonPathModels/Boss/";

    /// <summary>
    /// The boss: the placeholder (BossManager, its BossBehaviour and parts) with the items that its two factories make
    /// by id (mItemPrefabList[id - 1]): the weapons, one for each BossSkill, and the props it drops, one for each
    /// BOSS_PROPS. Its screens: the start tip starts closed (as the result windows, by MenuScreen), the win window
    /// has a row for each prize (BossResultConfig's BossWinNum, at most 3), the draw one a box for each
    /// BoxShowQuality (4).
    /// </summary>
    static void RegisterBoss()
    {
        Engine.RegisterPrefab(BossPath + "Boss", () => RunScreen<BossManager>(BossPath + "Boss", boss =>
        {
            boss.dHurtCoefficient = 100f;   // a weapon hurts its skill_damage (1 or 2) times this, as an obstacle 100 a stage
            BossFactory weapons = boss.GetComponentsInChildren<BossWeaponController>(true)[0], props = boss.GetComponentsInChildren<BossPropController>(true)[0];
            BossItems<BossWeaponItem>(weapons, typeof(BossSkill));
            BossItems<BossPropItem>(props, typeof(BOSS_PROPS));
            // What the boss throws runs on with it; the props it drops sit beside it, not under it, and stay on the track
            // where they are placed (BossItemBase gives them back once the runner is past them).
            props.transform.parent = boss.transform;
        }));
        MenuScreen<BossGamingUIMgr>("UI/BossGamingUIMgr", ui =>
        {
            GameObject tips = ui.transform.Find("mBossStartTips").gameObject;
            tips.AddComponent<UISprite>().spriteName = tips.name;   // its picture
            tips.SetActive(false);
        });
        MenuScreen<BossResultUIMgr>("UI/BossResultUIMgr", ui =>
        {
            Items(ui.mBossWinUI, "mItems", 3);
            Items(ui.mBossLotteryUI, "mItems", 4);
        });
    }

    /// <summary>
    /// The factory's items of script T, one for each value of `ids` in order: placeholders with a trigger box that
    /// stands on the runner's ground (BossBehaviour places them at y 0, the runner runs at RunHeight) across a lane.
    /// </summary>
    static void BossItems<T>(BossFactory factory, Type ids) where T : BossItemBase
    {
        string[] names = Enum.GetNames(ids);
        GameObject[] items = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            items[i] = (GameObject)Resources.Load(PlaceholderPath + BossPath + names[i], typeof(GameObject));
            T item = items[i].GetComponent<T>();
            ((ParticleSystem)Field(item, "mExposeEffect").GetValue(item)).duration = 0.5f;   // a burst: the item goes before the runner reaches it again
            BoxCollider box = items[i].AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, RunHeight * 0.5f, 0f);
            box.size = new Vector3(1.2f, 3f, 1.2f);
        }
        typeof(BossFactory).GetField("mItemPrefabList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(factory, items);
    }

    // ---- the menu's screens: the placeholders of the UI prefabs that UIDialogMgr.LoadDialog and the screens
    // load, given what such a prefab holds and a placeholder cannot know: the windows that start closed (each field of
    // the root script that holds a script with an Open... method: the code shows them with SetActive, and some open
    // only from closed), the items of the serialized lists that the code indexes by position (field/0, field/1, ...),
    // and the objects that two fields share.

    static void RegisterMenuScreens()
    {
        MenuScreen<WndMainUIMgr>("UI/WndMainUIMgr");
        MenuScreen<WndCharacterSelectUIMgr>("UI/WndCharacterSelectUIMgr", ui => Items(ui.mWndCharacterSelectUI, "mCircleTips", 3)); // boss, lottery, real prize
        MenuScreen<CharactHudMgr>("UI/CharactHudMgr");
        MenuScreen<WndStoreUIMgr>("UI/WndStoreUIMgr");
        MenuScreen<PlayerBagMgr>("UI/PlayerBagMgr");
        MenuScreen<AchieveUIMgr>("UI/AchieveUIMgr");
        MenuScreen<WndPropUIMgr>("UI/WndPropUIMgr");
        MenuScreen<DayAwardMgr>("UI/PELRIMEXDayAwardMgr", ui => Items(ui.mDayAwardMainUI, "mDayAwardItems", 7));   // a day of the streak each (DayAwardData)
        MenuScreen<DayTaskMgr>("UI/DayTaskMgr");
        MenuScreen<ShopMgr>("UI/ShopMgr");
        MenuScreen<WndNickNameUIMgr>("UI/WndNickNameUIMgr");
        MenuScreen<WorldMapUIMgr>("UI/WorldMapUIMgr", ui =>
        {
            Items(ui.mChooseLevelUI, "TargetLabelLst", 3);      // the most goals a level has (LevelTaskConfigData)
            Items(ui.mChooseLevelUI, "LevelAwardItemLst", 4);   // its prizeItemPos rows
        });
        MenuScreen<GainAttributeTipMgr>("UI/GainAttributeTipMgr");
        MenuScreen<PELRIMEXLevelMapMgr>("UI/PELRIMEXLevelMapMgr");
        MenuScreen<PELRIMEXGoodyBagMgr>("UI/PELRIMEXGoodyBagMgr");
        MenuScreen<PELRIMEXRewardDialogMgr>("UI/PELRIMEXRewardDialogMgr");
        MenuScreen<PELRIMEXShopMgr>("UI/PELRIMEXShopMgr");
        MenuScreen<LotteryPanelUI>("UI/Lottery/LotteryPanelUI");
        MenuScreen<LotteryRewardPanelUI>("UI/Lottery/LotteryRewardPanelUI");
        MenuScreen<CommonDialogMgr>("UI/CommonDilalogMgr");
        MenuScreen<WndSettlementUIMgr>("UI/WndSettlementUIMgr");
        MenuScreen<ShareManager>("UI/PELRIMEXShareUI", ui =>
        {
            foreach (string handler in new[] { "OnClose", "ShareQQ", "ShareWX", "ShareWB" })   // shown with the captured screen
                Button(ui, ui.ui.transform.Find(handler).gameObject, handler);
        });
        MenuScreen<LotteryMgr>("UI/PELRIMEXLottery", ui =>
        {
            Items(ui, "mTableCicles", 3);                        // LotteryType 1 to 3
            Items(ui, "mButtonCicles", 2);                       // one draw, more draws
            Items(ui.mEntityLotteryMainUI, "mCircles", 2);
            // The tabs: doChangeLotteryPanel tells them by name.
            foreach (string tab in new[] { "IntegralButton", "DiamondsButton", "GoldButton", "AwardButton" })
                Button(ui, ui.transform.Find(tab).gameObject, "OnChangeLottery");
            Button(ui, ui.btn1.gameObject, "OnLottery", ui.btn1);                    // one draw, more draws
            Button(ui, ui.btn2.gameObject, "OnLottery", ui.btn2);
            Buttons(ui, "Back");                                                      // back to the menu
            Button(ui, ui.integraGroup.transform.Find("OnClickIntegraBtn").gameObject, "OnClickIntegraBtn");   // points: to PK
            Button(ui, ui.mAwardPanel.transform.Find("CheckAwardItem").gameObject, "CheckAwardItem");         // the won real prizes
            // The won real prizes: one panel, which both modes open and close, with its rows.
            UnityEngine.Object.DestroyImmediate(ui.mEntityLotteryMainUI.mEntityAwardCheckPanel.gameObject);
            ui.mEntityLotteryMainUI.mEntityAwardCheckPanel = ui.mEntityAwardCheckPanel;
            Items(ui.mEntityAwardCheckPanel, "mLotterys", 6);
            Closed(ui.mEntityAwardCheckPanel.mLotteryPrefab);   // the row template
            Inputs(ui.UserInfoUpatePanel);                                           // the contact details of a real prize
            // The draw's prize animation: its items, one for each prize of the biggest draw (12), and its rare prize's close.
            Transform prizes = ui.transform.Find("LotRewardAnimMgr");
            LotRewardAnimMgr anim = prizes.GetComponent<LotRewardAnimMgr>();
            for (int i = 0; i < 12; i++) prizes.Find("animItem/" + i).GetComponent<LotRewardAnimItem>();
            Button(anim, anim.rewardPanel.transform.Find("CloseRewardPanel").gameObject, "CloseRewardPanel");
            Under(anim.rewardPanel.transform, anim.rewardIcon, anim.rewardName);
            // The treasure lottery inside the object that the real-prize mode hides.
            Under(ui.integraGroup.transform, ui.integraLabel);
            Under(ui.mAwardPanel.transform, ui.mAwardNumLabel);
            Under(ui.itemPanel.transform, ui.grid);
            Under(ui.mComonObj.transform, ui.integraGroup.transform, ui.mAwardPanel.transform, ui.parent.transform, ui.itemPanel, ui.btn1, ui.btn2,
                ui.mDiamondToggle, ui.mIntegralToggle, prizes);
            foreach (string child in new[] { "IntegralButton", "DiamondsButton", "GoldButton", "AwardButton", "Back", "mTableCicles", "mButtonCicles" })
                ui.transform.Find(child).parent = ui.mComonObj.transform;
        });
        MenuScreen<CatchedMysteryBoxWindow>("UI/CatchedMysteryBoxWindow", ui =>
        {
            // The box that the window flies in and opens: its model, a child, plays "Fly" and "Open" and holds the opening's particles.
            Component panel = (Component)Field(ui, "mUIPanel").GetValue(ui);
            Transform model = ((GameObject)Field(panel, "mysteryBoxPrefab").GetValue(panel)).transform.Find("Model");
            model.GetComponent<Animation>();
            model.GetComponent<ParticleSystem>();
        });
        MenuScreen<PELRIMEXSettingMgr>("UI/PELRIMEXSettingMgr", ui => Inputs(ui.mPELRIMEXSettingMainUI.mUserMessageUI));
        MenuScreen<PELRIMEXPrewarPropsMgr>("UI/PELRIMEXPrewarPropsMgr");
        MenuScreen<FingerTipMgr>("UI/PELRIMEXFingerTipMgr");
        MenuScreen<AnnouncementImageWindow>("UI/AnnouncementImageWindow");
        MenuScreen<AnnouncementTextWindow>("UI/AnnouncementTextWindow");
        MenuScreen<PELRIMEXUpgradePanelMgr>("UI/PELRIMEXUpgradePanelMgr");
        MenuScreen<PELRIMEXGameOverAchievementUIMgr>("UI/PELRIMEXGameOverAchievementUIMgr");
        MenuScreen<PELRIMEXCullPanelMgr>("UI/PELRIMEXCullPanleMgr");
        MenuScreen<PELRIMEXSignInMgr>("UI/PELRIMEXSignInMgr");
        MenuScreen<CharacterLevelUpPropItemInfoPanelController>("UI/CharacterLevelUpPropItemInfoPanel", ui =>
        {
            Buttons((Component)Field(ui, "mItemInfoPanel").GetValue(ui), "GoCollect", "GoBuy");
            Buttons((Component)Field(ui, "mBuyPropPanel").GetValue(ui), "OnClickMinus", "OnClickAdd", "OnCancle", "OnBuy");
        });
        MenuScreen<LimitCharacterOutOfDataInfoPanelController>("UI/LimitCharacterOutOfDataInfoPanel", ui =>
        {
            Buttons(ui, "OnPurchase", "OnClose");
            // inside the object that Show opens and OnClose hides
            Transform limit = ((GameObject)Field(ui, "mLimitObj").GetValue(ui)).transform;
            foreach (string child in new[] { "mCharacterName", "mBtnText", "mLimitEndContent", "characterRoot", "OnPurchase", "OnClose" })
                ui.transform.Find(child).parent = limit;
        });
        MenuScreen<SuperWelfarePanelController>("UI/SuperWelfarePanel", PackageButtons);
        MenuScreen<CharacterPackageInfoPanelController>("UI/CharacterPackageInfoPanel", PackageButtons);
        MenuScreen<CustomServiceController>("UI/CustomServiceWindow");
        MenuScreen<CDKeyRedeemMgr>("UI/CDkeyRedeemWindow", ui => Buttons(ui, "Close"));
        MenuScreen<PELRIMEXTutorialHandClick>("UI/PELRIMEXHandClick");
        MenuScreen<EmailUIMgr>("UI/Email");
        MenuScreen<EndlessRankMgr>("UI/EndLessRank");
        MenuScreen<SkillBtnMgr>("UI/SkillBtnMgr", ui => Items(ui.mIngameBtnMainUI, "mCommonSkillBtnList", 4));   // a button for each ingameSkillEffectValue row
        MenuScreen<PELRIMEXChallengeChooseMgr>("UI/PELRIMEXChallengeChooseMgr");
        MenuScreen<TearCardDailyPrizeMgr>("UI/TearCardDailyPrizeMgr");
        MenuScreen<NewSuperWelfarePanel>("UI/NewSuperWelfarePanel");
        MenuScreen<PELRIMEXCharacterInfoMgr>("UI/PELRIMEXCharacterInfoMgr");
        MenuScreen<PELRIMEXGuideCommonDilalogMgr>("UI/PELRIMEXGuideCommonDilalogMgr");
        MenuScreen<ImageCommonDialog>("UI/ImageCommonDialog");
        MenuScreen<PkPage>("UI/PKPanel", ui =>
        {
            // Each page is one object with its script; ShowSubPage shows one page at a time.
            ui.setNamePage = Shared(ui.setNamePage, ui.setNamePageCS);
            ui.selectRoomPage = Shared(ui.selectRoomPage, ui.selectRoomPageCS);
            ui.searchPage = Shared(ui.searchPage, ui.searchPageCS);
            SelectFacePageCS faces = ui.selectFacePage.GetComponent<SelectFacePageCS>();
            Items(faces, "allFaceBtn", SetNamePage.spriteName.Length);        // named by their index
            RankPage rank = ui.rankPage.GetComponent<RankPage>();
            Items(rank, "tabBtn", 2);                                   // the local and the world board
            rank.templete.GetComponent<PKRankItem>();                   // a row
            Button(rank, rank.preBtn, "PrePage");                       // its paging buttons and the way back
            Button(rank, rank.nextBtn, "NextPage");
            Buttons(rank, "Back");
            Closed(ui.setNamePage.GetComponent<SetNamePage>(), ui.selectRoomPageCS, ui.searchPageCS, ui.selectFacePage.transform, ui.rankPage.transform);
            Buttons(ui, "ToRankPage", "Back");
            Buttons(ui.setNamePageCS, "SetName", "OnRandomName", "CancelSetName", "ToSetName", "ShowFaceSelectPanel");
            Buttons(faces, "SubmitSelectFace");
            Buttons(ui.selectRoomPageCS, "OpenList");
            Button(ui.selectRoomPageCS, ui.selectRoomPageCS.getIntegralBtn.gameObject, "OnClickGetIntegralBtn");
            Button(ui.selectRoomPageCS, ui.selectRoomPageCS.mInteralLotteryBtn, "ShowRankPage");   // the points lottery
            Button(ui.selectRoomPageCS, ui.selectRoomPageCS.pkList.transform.Find("CloseList").gameObject, "CloseList");
            Button(ui.searchPageCS, ui.searchPageCS.backBtn, "Back");
            SearchPageCS search = ui.searchPageCS;   // each state's scores inside it (showPage shows one state)
            Under(search.waitResult.transform, search.waitResultMyScore);
            Under(search.sucess.transform, search.sucessMyScore, search.sucessOtherScore);
            Under(search.failure.transform, search.failureMyScore, search.failureOtherScore);
            // The rooms, from the name page once the account exists (its name shown).
            Button(ui, ui.setNamePageCS.nameShow.transform.Find("ToSelectRoomPageInit").gameObject, "ToSelectRoomPageInit");
            Items(ui.selectRoomPageCS, "romms", 3);   // a room button for each PVPSceneConfig row, by id
            ui.searchPageCS.tipStr = new[] { "matching", "waiting for the result", "matched" };   // the search page's tips
            // The run's PVP HUD sits beside the pages' object, which Show(false) hides for the run.
            ui.pvpPlayUI.transform.parent = ui.transform.parent;
        }, "PkPage");   // on a child of the root: PkPage.Instance takes it with GetComponentInChildren
        // The page of one character in the character screen (PELRIMEXUpgradePanelMainUI makes two).
        MenuScreen<CharacterStore>("UI/CharacterStore", ui =>
        {
            Items(ui, "mCharacterThemeList", 3);                   // the default look and two themes
            Items(ui.mLockStateUI, "mSpellsDesItems", 2);          // the most spells a character has (CharacterInitData)
            Items(ui.mUnLockStateUI, "mSpellsDesItems", 2);
            Items(ui.mUnLockStateUI, "mUpPropertyItems", 4);       // ePropertyState 11 to 14
            Items(ui.mUnLockStateUI, "levelUpPropItems", 2);       // two material slots
            // in the object that the page hides when a level needs no material
            ui.mUnLockStateUI.transform.Find("levelUpPropItems").parent = ((GameObject)Field(ui.mUnLockStateUI, "LevelUpPropObject").GetValue(ui.mUnLockStateUI)).transform;
            foreach (Component material in (Component[])Field(ui.mUnLockStateUI, "levelUpPropItems").GetValue(ui.mUnLockStateUI))
                Buttons(material, "OnClickAddShowInfo");
            Button(ui.mCharacterThemeInfo, ((Component)Field(ui.mCharacterThemeInfo, "mPurchaseCollider").GetValue(ui.mCharacterThemeInfo)).gameObject, "Purchase");   // the theme's buy button
        });
    }

    /// <summary>Registers the placeholder of the screen at `path` with its script T on the root (or on its child `at`), its windows closed.</summary>
    static void MenuScreen<T>(string path, Action<T> complete = null, string at = null) where T : Component
    {
        Engine.RegisterPrefab(path, () => RunScreen<T>(path, ui =>
        {
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (f.GetValue(ui) is MonoBehaviour window && window.gameObject != ui.gameObject && Opens(window.GetType()))
                    window.gameObject.SetActive(false);
            if (complete != null) complete(ui);
        }, at));
    }

    /// <summary>A package window's buy button, and its close and cancel buttons (one shows, by channel).</summary>
    static void PackageButtons(Component ui)
    {
        Button(ui, (GameObject)Field(ui, "mBuyBtn").GetValue(ui), "OnBuy");
        Button(ui, (GameObject)Field(ui, "mCloseBtn").GetValue(ui), "Close");
        Button(ui, (GameObject)Field(ui, "mCancelBtn").GetValue(ui), "Close");
    }

    static bool Opens(Type script)
    {
        foreach (MethodInfo m in script.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            if (m.Name.StartsWith("Open", StringComparison.Ordinal)) return true;
        return false;
    }

    /// <summary>The object of `script`, which the prefab's GameObject field `blank` names too: the blank goes.</summary>
    static GameObject Shared(GameObject blank, Component script)
    {
        UnityEngine.Object.DestroyImmediate(blank);
        return script.gameObject;
    }

    static FieldInfo Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>Fills the list or array `field` of a placeholder's script with `count` blank items, children field/0, field/1, ...</summary>
    static void Items(Component owner, string field, int count)
    {
        FieldInfo f = Field(owner, field);
        Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
        Array items = Array.CreateInstance(item, count);
        for (int i = 0; i < count; i++)
        {
            Transform child = owner.transform.Find(field + "/" + i);
            items.SetValue(item == typeof(GameObject) ? child.gameObject : item == typeof(Transform) ? (object)child : child.GetComponent(item), i);
        }
        f.SetValue(owner, f.FieldType.IsArray ? items : Activator.CreateInstance(f.FieldType, items));
    }

    /// <summary>The contact details' fields: each label is the text of the prefab's input (UIInput) that the player types in.</summary>
    static void Inputs(UserMessageUI ui)
    {
        foreach (UILabel label in new[] { ui.name, ui.phone, ui.address })
        {
            UIInput input = label.gameObject.AddComponent<UIInput>();
            UnityEngine.Object.DestroyImmediate(input.label.gameObject);   // the blank label that the placeholder gave it
            input.label = label;
        }
    }

    /// <summary>Buttons of the screen's script that the prefab binds to its handlers (no field names them): children named after the handlers.</summary>
    static void Buttons(Component screen, params string[] handlers)
    {
        foreach (string handler in handlers) Button(screen, screen.transform.Find(handler).gameObject, handler);
    }

    static void Button(Component screen, GameObject button, string handler, Component argument = null)
    {
        PrefabButton binding = button.AddComponent<PrefabButton>();
        binding.target = (MonoBehaviour)screen;
        binding.handler = handler;
        binding.argument = argument;
    }

    /// <summary>
    /// What NGUI's inspector binding of a button (UIButton's On Click, UIButtonMessage) does in the prefab: a tap sends
    /// the handler's name to the screen's script, with the button (or the argument the binding names).
    /// </summary>
    public class PrefabButton : MonoBehaviour
    {
        public MonoBehaviour target;
        public string handler;
        public Component argument;

        void OnClick() { target.SendMessage(handler, argument != null ? (object)argument : gameObject); }
    }

    // ---- scene building helpers

    /// <summary>NGUI's stand-in layout: "UI Root" with a "Camera" (orthographic, UICamera) on the UI layer.</summary>
    static GameObject NewUIRoot(out Camera uiCamera)
    {
        int layer = LayerMask.NameToLayer("UI");
        GameObject root = new GameObject("UI Root");
        root.layer = layer;
        root.AddComponent<UIRoot>();
        GameObject cameraObject = Child(root.transform, "Camera");
        cameraObject.AddComponent<UICamera>();
        uiCamera = cameraObject.GetComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        uiCamera.cullingMask = 1 << layer;
        return root;
    }

    /// <summary>A new child object on its parent's layer.</summary>
    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.layer = parent.gameObject.layer;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    static UISprite Sprite(Transform parent, string name, string spriteName)
    {
        UISprite sprite = Child(parent, name).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    static GameObject Logo(Transform parent, string name, string spriteName)
    {
        GameObject logo = Child(parent, name);
        logo.AddComponent<UIPanel>();
        Sprite(logo.transform, "Image", spriteName);
        return logo;
    }

    /// <summary>Sets a serialized field (public or private [SerializeField]) as a scene file would.</summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // ---- commands

    static bool Run(string command, string arg)
    {
        switch (command)
        {
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f) return false;
                Wait(seconds);
                return true;
            case "tap":
                if (arg.Length == 0) return false;
                Tap(arg);
                return true;
            case "swipe":
                Vector2 direction;
                if (!Direction(arg, out direction)) return false;
                Swipe(direction);
                return true;
            case "drag":
                string[] drag = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (drag.Length < 2 || !Direction(drag[1], out direction)) return false;
                Drag(drag[0], direction);
                return true;
            case "type":
                string[] type = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (type.Length < 2) return false;
                TypeText(type[0], type[1]);
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key) || int.TryParse(arg, out _)) return false;
                Key(key);
                return true;
            case "show":
                Console.Write(Show());
                return true;
            default:
                return false;
        }
    }

    // Frames keep pace with the clock, as on a phone, so that replies over the network come at the game time they would.
    static readonly Stopwatch s_Clock = Stopwatch.StartNew();
    static TimeSpan s_NextFrame;

    static void Frame()
    {
        if (Engine.QuitRequested) return;
        TimeSpan now = s_Clock.Elapsed;
        if (s_NextFrame > now) Thread.Sleep(s_NextFrame - now);
        else s_NextFrame = now;
        s_NextFrame += TimeSpan.FromSeconds(Dt);
        Engine.Step(Dt);
    }

    static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / Dt);
        for (int i = 0; i < frames; i++) Frame();
    }

    // NAME#N: the N-th active object of that name or path, in the order `show` lists them; else the first found.
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#'), n;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n) || n < 1) return GameObject.Find(name);
        string[] parts = name.Substring(0, hash).Split('/', StringSplitOptions.RemoveEmptyEntries);
        var found = new List<GameObject>();
        foreach (GameObject root in Engine.Roots) Matches(root.transform, parts, found);
        return n <= found.Count ? found[n - 1] : null;
    }

    static void Matches(Transform t, string[] parts, List<GameObject> found)
    {
        if (!t.gameObject.activeSelf) return;
        Transform up = t;
        int i = parts.Length - 1;
        while (i >= 0 && up != null && up.name == parts[i])
        {
            up = up.parent;
            i--;
        }
        if (i < 0) found.Add(t.gameObject);
        for (int c = 0; c < t.childCount; c++) Matches(t.GetChild(c), parts, found);
    }

    static void Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null) Console.WriteLine("no active object '" + name + "'");
        else if (!UICamera.Tap(go)) Console.WriteLine("'" + name + "' takes no input");
        Frame();
    }

    // Text typed into the field's input (UIInput), as the phone's keyboard gives it.
    static void TypeText(string name, string text)
    {
        GameObject go = Find(name);
        UIInput[] inputs = go == null ? new UIInput[0] : go.GetComponents<UIInput>();
        if (inputs.Length == 0) Console.WriteLine("no active input '" + name + "'");
        else inputs[0].value = text;
        Frame();
    }

    // The directions of a swipe or drag: across, up and down, and the diagonals between.
    static readonly string[] s_Directions = { "up", "upright", "right", "downright", "down", "downleft", "left", "upleft" };

    static bool Direction(string word, out Vector2 direction)
    {
        word = word.ToLowerInvariant();
        direction = new Vector2(word.EndsWith("right") ? 1f : word.EndsWith("left") ? -1f : 0f, word.StartsWith("up") ? 1f : word.StartsWith("down") ? -1f : 0f).normalized;
        return Array.IndexOf(s_Directions, word) >= 0;
    }

    // A swipe that starts on the object: UICamera sends it the press, the drags and the release.
    static void Drag(string name, Vector2 direction)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object '" + name + "'");
            Frame();
        }
        else Swipe(direction, go);
    }

    // A finger down in the middle of the screen, moving a third of the screen height over four frames, then up.
    // As on a phone, the touch is also seen as the mouse.
    static void Swipe(Vector2 direction, GameObject on = null)
    {
        const int moves = 4;
        Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
        float stepLength = Screen.height / 3f / moves;
        Vector2 delta = new Vector2(direction.x * stepLength, direction.y * stepLength);
        Finger(TouchPhase.Began, position, Vector2.zero, true, on);
        for (int i = 0; i < moves; i++)
        {
            position = position + delta;
            Finger(TouchPhase.Moved, position, delta, true, on);
        }
        Finger(TouchPhase.Ended, position, Vector2.zero, false, on);
        Input.SetTouches();
    }

    static void Finger(TouchPhase phase, Vector2 position, Vector2 delta, bool down, GameObject on)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Dt, tapCount = 1, phase = phase });
        Input.SetMouse(new Vector3(position.x, position.y, 0f), down);
        if (on != null && phase == TouchPhase.Moved) UICamera.Drag(on, delta);
        else if (on != null) UICamera.Press(on, down);
        Frame();
    }

    static void Key(KeyCode key)
    {
        Input.SetKeyDown(key);
        Frame();
        Input.SetKeyUp(key);
        Frame();
    }

    // ---- show: the active UI in tree order, one object a line, indented by depth, with what its widgets show

    public static string Show()
    {
        var text = new StringBuilder();
        text.AppendLine("[" + Application.loadedLevelName + ", " + Number(Time.time) + " s]");
        int before = text.Length;
        foreach (GameObject root in Engine.Roots)
            if (root.activeInHierarchy) ShowTree(root.transform, 0, text);
        if (text.Length == before) text.AppendLine("(nothing on screen)");
        ShowTrack(text);
        return text.ToString();
    }

    /// <summary>How far ahead of the runner `show` looks on the track.</summary>
    const float ShowAhead = 60f;

    /// <summary>What gets the runner past an obstacle, by ColliderType.</summary>
    static readonly string[] s_Passes = { "", "go round", "go round", "jump", "slide" };

    // During a run, what the phone shows of the track ahead, nearest first: distance, lane (the runner's lanes, 1.7
    // apart) and kind of each obstacle (a thrown one too), thrower, mystery box, pickup, bull, ledge piece (its lane
    // the side with floor), and the boss with what it throws and drops; a row of the same kind in a lane (coins) is
    // one line.
    static void ShowTrack(StringBuilder text)
    {
        GameController game = GameController.SharedInstance;
        GamePlayer player = GamePlayer.SharedInstance;
        if (game == null || player == null || !game.IsGameStarted) return;
        Transform runner = player.transform;
        var seen = new List<(float ahead, int lane, string kind)>();
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            // (a thrown object's box sits in its model, below the ObstacleThrow; GetComponents adds nothing to a placeholder)
            Transform thrown = o is EnemyColliderType ? ((Component)o).transform : null;
            while (thrown != null && thrown.GetComponents<ObstacleThrow>().Length == 0) thrown = thrown.parent;
            string kind = o is EnemyColliderType obstacle ? "obstacle " + (thrown ?? obstacle.transform.parent).name.Split('(')[0] + ": " + s_Passes[(int)obstacle.colliderType]
                    + (thrown != null && obstacle.transform.parent.position.y > thrown.position.y + 0.2f ? ", in the air" : "")
                : o is ObstacleFire ? "thrower " + ((Component)o).name.Split('(')[0]
                : o is MovingBox ? "mystery box"
                : o is MyBonusItem pickup ? "pickup " + pickup.BonusType
                : o is BullObstacle ? "bull"
                : o is BossBehaviour ? "the boss"
                : o is BossWeaponItem weapon ? "boss's " + (BossSkill)weapon.id
                : o is BossPropItem prop ? "boss prop " + (BOSS_PROPS)prop.id : null;
            if (kind == null) continue;
            Vector3 to = ((Component)o).transform.position - runner.position;
            float ahead = Vector3.Dot(to, runner.forward);
            if (ahead <= 0f || ahead > ShowAhead) continue;
            float ground = o is BossWeaponItem lance && lance.id == (int)BossSkill.Lance ? 1.1f : 0f;   // a lance lands standing
            if (o is BossItemBase && ((Component)o).transform.position.y > ground + 0.2f) kind += ", in the air";
            if (o is MyBonusItem && HeightOverTrack(((Component)o).transform) > 2f) kind += ", in the air";   // over a springboard's glide, along a zip line's wire
            // (a cart keeps to the track's middle: the runner stands there, and its lane offset from before the mine is not applied)
            float across = Vector3.Dot(to, runner.right) + (player.IsOnMineCart ? 0f : player.DistanceAlongRight);
            seen.Add((ahead, Mathf.Clamp(Mathf.RoundToInt(across / TrackPiece.MaxHorzOffset), -1, 1), kind));
        }
        // Ledge pieces hold no object: where each starts, and the side that has floor (a cart leans to it).
        for (TrackPiece piece = player.OnTrackPiece; piece != null; piece = piece.NextTrackPiece)
        {
            float ahead = Vector3.Dot(piece.transform.position - runner.position, runner.forward);
            bool left = TrackBuilder.SharedInstance.IsAnyLeftLedgeType(piece.TrackType);
            if (piece.IsLedge() && ahead > 0f && ahead <= ShowAhead)
                seen.Add((ahead, left ? -1 : 1, (piece.IsMine() ? "mine ledge" : "ledge") + ", floor on the " + (left ? "left" : "right")));
        }
        seen.Sort((a, b) => a.ahead.CompareTo(b.ahead));
        var rows = new List<(float from, float to, int lane, string kind, int count)>();
        foreach (var s in seen)
        {
            int last = rows.FindLastIndex(r => r.lane == s.lane && r.kind == s.kind);
            if (last >= 0 && s.ahead - rows[last].to < 4f) rows[last] = (rows[last].from, s.ahead, s.lane, s.kind, rows[last].count + 1);
            else rows.Add((s.ahead, s.ahead, s.lane, s.kind, 1));
        }
        // In a cart, the side it leans to, as the mine's ledges read it.
        string where = !player.IsOnMineCart ? "in the " + game.CurrentPlayerAimLocation.ToString().ToLowerInvariant() + " lane"
            : "in a cart, " + (player.PlayerXOffset < -0.1f ? "leaning left" : player.PlayerXOffset > 0.1f ? "leaning right" : "not leaning");
        text.AppendLine("runner " + where + "; ahead:" + (rows.Count == 0 ? " nothing" : ""));
        foreach (var r in rows)
            text.AppendLine((Number(r.from) + (r.to > r.from + 0.01f ? "-" + Number(r.to) : "")).PadLeft(15) + " m  " + new[] { "left", "middle", "right" }[r.lane + 1].PadRight(6)
                + "  " + r.kind + (r.count > 1 ? " x" + r.count : ""));
    }

    // How high a thing on a track piece is over the piece's path where it lies (0 off a piece).
    static float HeightOverTrack(Transform t)
    {
        TrackPiece[] pieces = t.parent != null ? t.parent.GetComponents<TrackPiece>() : new TrackPiece[0];
        if (pieces.Length == 0 || pieces[0].GeneratedPath == null || pieces[0].GeneratedPath.Count == 0) return 0f;
        Vector3 near = pieces[0].GeneratedPath[0];
        foreach (Vector3 p in pieces[0].GeneratedPath)
            if (new Vector2(p.x - t.position.x, p.z - t.position.z).sqrMagnitude < new Vector2(near.x - t.position.x, near.z - t.position.z).sqrMagnitude) near = p;
        return t.position.y - near.y;
    }

    // Prints the object when it or an active object below it shows something; returns whether it printed.
    static bool ShowTree(Transform t, int depth, StringBuilder text)
    {
        string what = Describe(t.gameObject);
        bool below = false;
        var children = new StringBuilder();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) below |= ShowTree(child, depth + 1, children);
        }
        if (what == null && !below) return false;
        text.Append(' ', depth * 2).Append(t.gameObject.name);
        if (!string.IsNullOrEmpty(what)) text.Append("  ").Append(what);
        text.AppendLine();
        text.Append(children);
        return true;
    }

    // What the object shows: label text, sprite name, slider value, panel alpha, and [tap] when it takes taps.
    // Null when it holds nothing of the UI.
    static string Describe(GameObject go)
    {
        var parts = new List<string>();
        bool ui = false;
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is UILabel label) parts.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
            else if (c is UISprite sprite) parts.Add("sprite " + sprite.spriteName);
            else if (c is UITexture) parts.Add("texture");
            else if (c is UISlider slider) parts.Add("slider " + Number(slider.value));
            if (c is UIWidget widget && widget.alpha < 1f) parts.Add("alpha " + Number(widget.alpha));
            if (c is UIPanel panel && panel.alpha < 1f) parts.Add("alpha " + Number(panel.alpha));
            ui |= c is UIWidget || c is UISlider || c is UIPanel || c is UIRoot;
        }
        if (TakesTaps(go))
        {
            parts.Add("[tap]");
            ui = true;
        }
        return ui ? string.Join("  ", parts) : null;
    }

    static string Number(float value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }

    static bool TakesTaps(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is UIEventListener listener)
            {
                if (listener.onClick != null || listener.onPress != null) return true;
                continue;
            }
            for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                if (type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                    return true;
        }
        return false;
    }
}
