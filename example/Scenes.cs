/*
 * Builds every scene in code. Register maps each scene name to a builder that Engine runs on load,
 * and the three game scenes share Game, which differs only in the extras callback it runs at the
 * end. Small helpers create a named object at a local position, add one component with its
 * inspector values, and return it so callers can wire scripts to each other. The engine holds back
 * Awake and OnEnable while a builder runs and wakes the active root objects afterwards. So every
 * field set here is in place before any script sees it, and objects left inactive are not woken at
 * all.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's five scenes, built in code as their Unity scenes hold them: objects, tags, layers,
/// children, components and the inspector values that the scripts are given. Positions are in world
/// units; the camera shows 16.7 x 10 of them on an 800 x 480 screen.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["MainMenu"] = MainMenu;
        // MainScene is the plain game; Tutorial and Sensitivity add their parts to the same game
        // scene once MainControl is wired.
        Engine.Scenes["MainScene"] = () => Game(null);
        Engine.Scenes["Tutorial"] = () => Game(TutorialParts);
        Engine.Scenes["Sensitivity"] = () => Game(SensitivityParts);
        Engine.Scenes["About"] = About;
    }

    /// <summary>
    /// The parent is set before the position. SetParent keeps the new object's world position at
    /// the origin, so x and y end up relative to the parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Canvases are always roots. Those built without a raycaster still count as taking touches in
    /// the console's button check, which rejects only a disabled raycaster.
    /// </summary>
    static Transform Canvas(string name, bool raycaster = true)
    {
        GameObject go = Obj(name);
        go.AddComponent<Canvas>();
        if (raycaster) go.AddComponent<GraphicRaycaster>();
        return go.transform;
    }

    static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        Text t = Obj(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static TextVisibleTemp FadingLabel(string name, Transform parent, float x, float y)
    {
        TextVisibleTemp t = Label(name, parent, x, y).gameObject.AddComponent<TextVisibleTemp>();
        t.normalColor = Color.white;
        t.GoodColor = new Color(0, 1, 0);
        t.PerfectColor = new Color(1, 0.8f, 0);
        return t;
    }

    static GameObject Button(string name, Transform parent, float x, float y, UnityAction click)
    {
        GameObject go = Obj(name, parent, x, y);
        Button button = go.AddComponent<Button>();
        // A null click leaves the button with no listener, for callers that attach one only after
        // the script it calls exists.
        if (click != null) button.onClick.AddListener(click);
        return go;
    }

    /// <summary>
    /// Makes a bare asset carrying only a name; it is used for sprites, clips and materials.
    /// </summary>
    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    static Slider Slider(string name, Transform parent, float max)
    {
        Slider s = Obj(name, parent).AddComponent<Slider>();
        s.maxValue = max;
        return s;
    }

    static SliderTimerColor Timer(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        GameObject go = Obj(name, parent, x, y, tag);
        SliderTimerColor timer = go.AddComponent<SliderTimerColor>();
        timer.normalColor = Color.white;
        timer.FreezedColor = new Color(0.5f, 0.8f, 1);
        // Each timer has two images, left and right, and two sliders, l and r, each with maximum
        // 100. Both images start on the normal sprite.
        timer.img = Obj("left", go.transform).AddComponent<Image>();
        timer.img2 = Obj("right", go.transform).AddComponent<Image>();
        timer.lSlide = Slider("l", go.transform, 100);
        timer.rSlide = Slider("r", go.transform, 100);
        timer.normal = timer.img.sprite = timer.img2.sprite = Named<Sprite>("normal");
        timer.freez = Named<Sprite>("freeze");
        return timer;
    }

    static PowerButton Power(string name, Transform parent, float x, PowerButton.PowerUp type, float max, bool button)
    {
        // All power slots sit on one row at y -4.3. A slot built with button false, life here,
        // gets no Button component, so press never reaches it.
        GameObject go = button ? Button(name, parent, x, -4.3f, null) : Obj(name, parent, x, -4.3f);
        PowerButton p = go.AddComponent<PowerButton>();
        // The click goes to the PowerButton on the same object, so the listener can only be added
        // once that component exists.
        if (button) go.GetComponent<Button>().onClick.AddListener(p.UsePowerUp);
        p.powerType = type;
        p.InactiveColor = new Color(0.4f, 0.4f, 0.4f);
        p.image = go.AddComponent<Image>();
        p.activeImage = Obj("active", go.transform).AddComponent<Image>();
        p.texto = FadingLabel("points", go.transform, 0, 0.6f);
        // The meter slider is created but not stored on the script; its maximum comes from max.
        Slider(name + "Meter", go.transform, max);
        go.AddComponent<AudioSource>().clip = Named<AudioClip>(name + "-power");
        // The achievement ids are built from the name; for slow, the three ids end in SLOW_USED_1,
        // SLOW_USED_3 and SLOW_USED_15.
        string id = "YOUR_ACHIEVEMENT_ID_" + name.ToUpperInvariant() + "_USED_";
        p.Use1TimesRef = id + "1";
        p.Use3TimesRef = id + "3";
        p.Use15TimesRef = id + "15";
        return p;
    }

    static void Camera()
    {
        // The MainCamera tag lets Camera.main find it, and z -10 puts it in front of the z 0 plane
        // that everything else is built on.
        Obj("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
    }

    static void MainMenu()
    {
        Camera();
        // Of the three rotating props, the second gets r -20, the third r 30, and the first keeps
        // its default.
        MenuLoading menu = Obj("Menu").AddComponent<MenuLoading>();
        menu.rotateMenu = true;
        menu.r1 = Obj("rotate1", null, -5, 2).AddComponent<RotateScript>();
        menu.r2 = Obj("rotate2", null, 0, 3).AddComponent<RotateScript>();
        menu.r3 = Obj("rotate3", null, 5, 2).AddComponent<RotateScript>();
        menu.r2.r = -20;
        menu.r3.r = 30;
        Transform canvas = Canvas("MenuCanvas");
        Button("play", canvas, 0, 1, menu.LoadGame);
        Button("tutorial", canvas, 0, 0, menu.LoadTutorial);
        Button("sensitivity", canvas, 0, -1, menu.LoadSensitivity);
        Button("more", canvas, 0, -2, menu.LoadMoreGames);
        Button("exit", canvas, 0, -3, menu.Exit);
        // A second canvas with no raycaster holds the LoadingScreen script and its text.
        Transform loading = Canvas("LoadingCanvas", false);
        loading.gameObject.AddComponent<LoadingScreen>();
        Label("loading", loading, 0, 0, "Loading...");
    }

    static void About()
    {
        Camera();
        GameObject about = Obj("About");
        // Both scripts share one object, and the two buttons call into them.
        OpenMarketURL market = about.AddComponent<OpenMarketURL>();
        MenuLoading menu = about.AddComponent<MenuLoading>();
        Transform canvas = Canvas("AboutCanvas");
        Button("market", canvas, 0, 0, market.OpenURL);
        Button("menu", canvas, 0, -2, menu.LoadMenu);
    }

    static void Game(Action<MainControl> extras)
    {
        Camera();
        PhysicsScript physics = Obj("Physics").AddComponent<PhysicsScript>();
        SaveControl save = Obj("SaveControl").AddComponent<SaveControl>();

        // Bamboos stand 2.3 units apart, at x -2.3, 0, 2.3 and 4.6, the same distance as
        // totalMoveAmount on MainControl below. Their heights all lie between minHeight -2.5 and
        // maxHeight -1.
        float[] heights = { -2f, -1.5f, -1.8f, -1.2f };
        for (int i = 0; i < 4; i++)
        {
            GameObject bamboo = Obj("bamboo" + (i + 1), null, -2.3f + 2.3f * i, heights[i], "Moving");
            // The top collider is added before the label, so it is child 0, the child that the
            // console's show reads.
            Obj("top", bamboo.transform).AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
            Label("label", bamboo.transform, 0, -1);
        }

        GameObject playerObject = Obj("Player", null, 0, -1.5f);
        PlayerControl player = playerObject.AddComponent<PlayerControl>();
        player.maxJumpForce = 20;
        playerObject.AddComponent<AudioSource>();
        playerObject.AddComponent<Animator>();
        // The player's AudioSource starts with the fight clip, and the same asset is the script's
        // fight field.
        player.fight = playerObject.GetComponent<AudioSource>().clip = Named<AudioClip>("fight");
        player.ken = Named<AudioClip>("ken");
        player.bo = Named<AudioClip>("bo");
        player.shuriken = Named<AudioClip>("shuriken");
        player.revive = Named<AudioClip>("revive");
        player.miss = Named<AudioClip>("miss");
        player.jump = Named<AudioClip>("jump");
        player.fire = Obj("fire", playerObject.transform).AddComponent<ParticleSystem>();
        player.summon1 = Obj("summon1", playerObject.transform).AddComponent<ParticleSystem>();
        player.summon2 = Obj("summon2", playerObject.transform).AddComponent<ParticleSystem>();
        // All three particle systems start with emission off.
        player.fire.enableEmission = player.summon1.enableEmission = player.summon2.enableEmission = false;
        player.t1 = Obj("t1", playerObject.transform).AddComponent<TrailRenderer>();
        player.t2 = Obj("t2", playerObject.transform).AddComponent<TrailRenderer>();
        player.f1 = Obj("f1", playerObject.transform).AddComponent<TrailRenderer>();
        player.f2 = Obj("f2", playerObject.transform).AddComponent<TrailRenderer>();
        player.target = Obj("target", playerObject.transform).AddComponent<SpriteRenderer>();
        // path is a child of the player that holds the four aim checkpoints. PathDraw is a root
        // object and reaches them through its check fields.
        Transform path = Obj("path", playerObject.transform).transform;
        PathDraw pathDraw = Obj("PathDraw").AddComponent<PathDraw>();
        LineRenderer pathLine = pathDraw.gameObject.AddComponent<LineRenderer>();
        pathDraw.gameObject.AddComponent<SelectSortingLayer>();
        pathDraw.player = player;
        pathDraw.physics = physics;
        pathDraw.check = Obj("check1", path).transform;
        pathDraw.check2 = Obj("check2", path).transform;
        pathDraw.check3 = Obj("check3", path).transform;
        pathDraw.check4 = Obj("check4", path).transform;

        string[] enemies = { "shurikenEnemy", "boEnemy", "swordEnemy" };
        for (int i = 0; i < 3; i++)
        {
            // Enemies wait off screen at (6, 6), tagged Enemy, on layers 8, 9 and 10 in the order
            // shuriken, bo, sword.
            GameObject enemy = Obj(enemies[i], null, 6, 6, "Enemy", 8 + i);
            enemy.AddComponent<Animator>();
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<EnemyDieScript>();
        }

        Transform slice = Canvas("SliceCanvas", false);
        Transform crits = Obj("crits", slice, 0, 0, "Crit").transform;
        BoxCollider2D critSpawn = Obj("critSpawn", slice, 0.5f, 1.6f).AddComponent<BoxCollider2D>();
        critSpawn.size = new Vector2(5, 2.4f);
        // The spawn area is given to each crit as spawnBounds and starts disabled.
        critSpawn.enabled = false;
        // Crits are chained through previous. Each slash's tail is the crit before it, with
        // crit1's slash pointing at crit1 itself. Each crit's nextLine is the next crit's
        // LineRenderer, so crit1 leads to crit2, crit2 to crit3 and crit3 to crit4, and crit4 gets
        // no nextLine.
        CritScript previous = null;
        for (int i = 0; i < 4; i++)
        {
            GameObject critObject = Obj("crit" + (i + 1), crits, 0, 0, "Touchable");
            critObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            critObject.AddComponent<Image>().color = new Color(1, 1, 0.6f);
            GameObject slash = Obj("slash", critObject.transform);
            LineRenderer line = slash.AddComponent<LineRenderer>();
            slash.AddComponent<SlashScript>().tail = previous == null ? critObject : previous.gameObject;
            CritScript crit = critObject.AddComponent<CritScript>();
            crit.spawnBounds = critSpawn;
            crit.over = new Color(0, 1, 0);
            if (previous != null) previous.nextLine = line;
            previous = crit;
        }

        Transform shurikenCanvas = Canvas("ShurikenCanvas", false);
        Transform shurikens = Obj("shurikens", shurikenCanvas, 0, 0, "Shuriken").transform;
        BoxCollider2D spawn = Obj("shurikenSpawn", shurikenCanvas, 4.5f, 3.5f).AddComponent<BoxCollider2D>();
        spawn.size = new Vector2(3, 1);
        BoxCollider2D aim = Obj("shurikenTarget", shurikenCanvas, 0, 1).AddComponent<BoxCollider2D>();
        aim.size = new Vector2(1, 1);
        // All three shurikens share these two boxes, and both boxes start disabled.
        spawn.enabled = aim.enabled = false;
        for (int i = 0; i < 3; i++)
        {
            GameObject shuriken = Obj("shuriken" + (i + 1), shurikens, 0, 0, "Touchable");
            shuriken.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            shuriken.AddComponent<Rigidbody2D>();
            shuriken.AddComponent<SpriteRenderer>();
            ShurikenScript script = shuriken.AddComponent<ShurikenScript>();
            script.SpawnBox = spawn;
            script.TargetBox = aim;
        }

        Transform kenCanvas = Canvas("KenCanvas", false);
        // The kenjutsu bar is 3 units wide, on layer 5. Its stroke starts at local x -1.5 and its
        // tail sits 3 further on, so the stroke spans the bar from world x -1.5 to 1.5 at y 1.5.
        GameObject kenjutsu = Obj("kenjutsu", kenCanvas, 0, 1.5f, "Untagged", 5);
        kenjutsu.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.3f);
        GameObject stroke = Obj("stroke", kenjutsu.transform, -1.5f, 0);
        stroke.AddComponent<LineRenderer>();
        stroke.AddComponent<SlashScript>().tail = Obj("tail", stroke.transform, 3, 0);
        kenjutsu.AddComponent<KenjutsuSlashScript>();

        // AttackLine starts hidden, and FingerTrail gets SelectSortingLayer like PathDraw.
        Obj("AttackLine", null, 0, 0, "AttackLine").AddComponent<LineRenderer>().enabled = false;
        Obj("FingerTrail", null, 0, 0, "FingerTrail").AddComponent<TrailRenderer>().gameObject.AddComponent<SelectSortingLayer>();

        GameObject showTextObject = Obj("ShowText", null, 0, 3, "ShowText");
        ShowText showText = showTextObject.AddComponent<ShowText>();
        // Fading feedback sprites get ImageVisibleTemp and stay enabled. The x2 and x4 sprites get
        // none and start disabled.
        SpriteRenderer Feedback(string name, bool fades)
        {
            SpriteRenderer sprite = Obj(name, showTextObject.transform).AddComponent<SpriteRenderer>();
            if (fades) sprite.gameObject.AddComponent<ImageVisibleTemp>();
            else sprite.enabled = false;
            return sprite;
        }
        showText.x2 = Feedback("x2", false);
        showText.x4 = Feedback("x4", false);
        showText.miss = Feedback("miss", true);
        showText.bad = Feedback("bad", true);
        showText.ok = Feedback("ok", true);
        showText.good = Feedback("good", true);
        showText.perfect = Feedback("perfect", true);

        Transform stats = Canvas("StatsCanvas");
        Text score = Label("score", stats, -7, 4.5f, "0");
        Text timeLabel = Label("timeLabel", stats, 7, 4.5f);
        TextVisibleTemp bonus = FadingLabel("bonus", stats, -7, 3.8f);
        player.showHP = FadingLabel("hpText", stats, -3, 3.8f);
        // BoTimer and KenTimer share the spot (0, 4); only MainTimer and HP carry tags.
        SliderTimerColor mainTimer = Timer("MainTimer", stats, 0, 4.5f, "MainTimer");
        SliderTimerColor boTimer = Timer("BoTimer", stats, 0, 4f);
        SliderTimerColor kenTimer = Timer("KenTimer", stats, 0, 4f);
        SliderTimerColor hp = Timer("HP", stats, -3, 4.5f, "HP");
        // HP starts full, with both sliders at their maximum of 100.
        hp.lSlide.value = hp.rSlide.value = 100;
        // The meter maxima are 4 for slow, life and power, and 30 for the ultimate.
        PowerButton slow = Power("slow", stats, -6, PowerButton.PowerUp.Slow, 4, true);
        PowerButton life = Power("life", stats, -4, PowerButton.PowerUp.Life, 4, false);
        PowerButton power = Power("power", stats, 4, PowerButton.PowerUp.Fire, 4, true);
        PowerButton ultimate = Power("ultimate", stats, 6, PowerButton.PowerUp.YingYang, 30, true);
        GameObject pauseButton = Button("pause", stats, 7.5f, 3.8f, null);
        // OpenPause is added inside the same statement, and its Pause becomes the listener.
        pauseButton.GetComponent<Button>().onClick.AddListener(pauseButton.AddComponent<OpenPause>().Pause);

        Transform retry = Canvas("RetryCanvas");
        // RetryCanvas starts disabled, which hides all its buttons from press and show until it is
        // enabled.
        retry.GetComponent<Canvas>().enabled = false;
        Text tScore = Label("tScore", retry, 0, 2, "0");
        Text tHighScore = Label("tHighScore", retry, 0, 1, "0");
        GLeaderBoard board = Obj("GLeaderBoard", retry).AddComponent<GLeaderBoard>();
        board.displayText = FadingLabel("message", board.transform, 0, 0);
        Button("leaderboard", retry, -2, -2, board.LeaderBoard);
        Button("achievements", retry, 2, -2, board.Achievements);

        Transform pauseCanvas = Canvas("PauseCanvas");
        GameObject panel = Obj("PausePanel", pauseCanvas);
        PauseScript pause = panel.AddComponent<PauseScript>();
        pause.noMusic = Obj("noMusic", panel.transform, 1, 0).AddComponent<Image>();
        pause.noSound = Obj("noSound", panel.transform, -1, 0).AddComponent<Image>();
        Button("continue", panel.transform, 0, 1, pause.Continue);
        Button("sound", panel.transform, -1, 0, pause.ToggleSound);
        Button("music", panel.transform, 1, 0, pause.ToggleMusic);
        Button("menu", panel.transform, 0, -1, pause.LoadMenu);

        AudioSource music = Obj("Music").AddComponent<AudioSource>();
        music.clip = Named<AudioClip>("music");
        Obj("Achievements").AddComponent<Achivments>();

        // MainControl is created last, after every object it is given. The retry button is added
        // here because it calls control.Reload.
        MainControl control = Obj("MainControl").AddComponent<MainControl>();
        pathDraw.control = control;
        Button("retry", retry, 0, -1, control.Reload);
        control.totalMoveAmount = 2.3f;
        control.totalMoveTime = 0.1f;
        control.minHeight = -2.5f;
        control.maxHeight = -1;
        control.physics = physics;
        control.player = player;
        control.saveControl = save;
        control.pathTransform = path;
        control.pathRenderer = pathLine;
        control.music = music;
        control.paralaxM1 = Named<Material>("parallax1");
        control.paralaxM2 = Named<Material>("parallax2");
        control.paralaxM3 = Named<Material>("parallax3");
        control.paralaxM4 = Named<Material>("parallax4");
        control.MainTimer = mainTimer;
        control.BoTimer = boTimer;
        control.KenTimer = kenTimer;
        control.showBonusPoints = bonus;
        control.score = score;
        control.timeLabel = timeLabel;
        control.tScore = tScore;
        control.tHighScore = tHighScore;
        control.retryCanvas = retry.GetComponent<Canvas>();
        control.statsCanvas = stats.GetComponent<Canvas>();
        control.PauseObject = panel;
        control.PauseBT = pauseButton;
        control.SliceCanvas = slice.GetComponent<Canvas>();
        control.ShurikenCanvas = shurikenCanvas.GetComponent<Canvas>();
        control.KenCanvas = kenCanvas.GetComponent<Canvas>();
        control.SlowButton = slow;
        control.LifeButton = life;
        control.PowerButton = power;
        control.UltimateButton = ultimate;
        // Extras run after every field is set, so they can change them, as the tutorial does with
        // enemyInterval.
        if (extras != null) extras(control);
    }

    static void TutorialParts(MainControl control)
    {
        control.enemyInterval = 2;
        Transform canvas = Canvas("TipsCanvas");
        GameObject tips = Obj("HelpTips", canvas);
        HelpTips help = tips.AddComponent<HelpTips>();
        // The three tips share one position and the HelpTip tag, and the next button calls
        // HelpTips.NextItem.
        Label("tip1", tips.transform, 0, 2, "Drag up or down on the right to aim").tag = "HelpTip";
        Label("tip2", tips.transform, 0, 2, "Let go while the aim crosses a bamboo to jump").tag = "HelpTip";
        Label("tip3", tips.transform, 0, 2, "Swipe through shurikens to send them back").tag = "HelpTip";
        Button("next", tips.transform, 0, 1, help.NextItem);
        help.DragTip = Obj("DragTip", canvas, 3, 0);
        help.DragTip.AddComponent<DragTip>();
        Label("dragText", help.DragTip.transform, 0, 0, "Drag here");
        // DragTip is deactivated while the scene is still being built, so its script is not woken
        // when the load ends.
        help.DragTip.SetActive(false);

        // This is a prefab copy of the drag tip. MakeAsset takes it and its children out of the
        // scene and their scripts out of the frame loop. ClonePrefabAt gets it, and gets its own
        // tipSpot object as CreateAt.
        GameObject prefab = Obj("DragTipPrefab", null, 3, 0);
        prefab.AddComponent<DragTip>();
        Label("dragText", prefab.transform, 0, 0, "Drag here");
        Engine.MakeAsset(prefab);
        ClonePrefabAt clone = Obj("tipSpot", canvas, 3, 0).AddComponent<ClonePrefabAt>();
        clone.CreateAt = clone.gameObject;
        clone.prefab = prefab;
        Button("tip", canvas, 7, 2, clone.Create);

        control.endTip = Obj("EndTip", canvas);
        Label("endText", control.endTip.transform, 0, 2, "Well done!");
        MenuLoading menu = control.endTip.AddComponent<MenuLoading>();
        Button("play", control.endTip.transform, -1, 0, menu.LoadGame);
        Button("menu", control.endTip.transform, 1, 0, menu.LoadMenu);
        // The end tip has its own MenuLoading for its play and menu buttons, and it starts
        // inactive.
        control.endTip.SetActive(false);

        GameObject mode = Obj("TutorialMode", canvas);
        mode.AddComponent<TutorialMode>();
        Label("modeText", mode.transform, 0, 4, "Tutorial");
    }

    static void SensitivityParts(MainControl control)
    {
        Transform canvas = Canvas("SensitivityCanvas");
        SetSensitivity sensitivity = Obj("SetSensitivity", canvas).AddComponent<SetSensitivity>();
        // The value label is a child of the SetSensitivity object, and the four buttons call that
        // script's methods.
        sensitivity.text = Label("value", sensitivity.transform, 0, 2);
        Button("inc", canvas, 1, 1, sensitivity.Inc);
        Button("dec", canvas, -1, 1, sensitivity.Dec);
        Button("save", canvas, -1, 0, sensitivity.SaveAndClose);
        Button("close", canvas, 1, 0, sensitivity.Close);
    }
}
