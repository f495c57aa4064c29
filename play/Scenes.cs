/*
 * Builds the "Splash" and "Gameplay" scenes in code and registers each builder with Engine under
 * its scene name; Host calls Register, and Engine runs a builder when that scene loads. Builders
 * create GameObjects through small helpers (Obj, Label, Picture, Press, Sprite2D), attach the
 * game's scripts, fill their fields with the objects they need and wire button and animation
 * listeners. Static fields link building to the per-frame Layout: Row records row containers with
 * their spacing, and BuildMenu keeps the menu and page roots that Layout slides together. Each
 * builder clears layouts first, so a newly loaded scene leaves no entries from the previous one.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityStandardAssets.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes the scripts expect, built in code as the engine would load them: "Splash", which
/// loads "Gameplay". Art is blank placeholders; the catalogues are in Catalogue.
/// </summary>
public static class Scenes
{
    /// <summary>Half the width of the screen in world units; what lies further out is off screen.</summary>
    public const float ScreenHalfWidth = 3.2f;
    /// <summary>
    /// Host.Describe treats any object whose world y lies beyond ±6 as off screen and leaves it out
    /// of its report.
    /// </summary>
    public const float ScreenHalfHeight = 6f;
    /// <summary>
    /// This is the distance between the menu's page positions, and between the shop pages under
    /// Pages. Pages sit at x -6, +6 and +12, and the menu positions are 6, 0, -6 and -12.
    /// </summary>
    const float PageWidth = 6f;

    /// <summary>
    /// Each entry holds a row container and the offset between its children. Layout places child i
    /// at step × i. Only Row adds entries, and each scene builder clears the list.
    /// </summary>
    static readonly List<(Transform container, Vector3 step)> layouts = new List<(Transform, Vector3)>();
    /// <summary>
    /// BuildMenu assigns these four fields. Layout reads menu and pages, and the shop back buttons
    /// and the trophies page in BuildShops read menuAnimator and trophiesNotification, so BuildMenu
    /// must run before BuildShops.
    /// </summary>
    static Transform menu, pages;
    static MenuAnimatorScript menuAnimator;
    static Image trophiesNotification;

    public static void Register()
    {
        // The gameplay scene's name is taken from GlobalStringsContainer, which is also the name
        // that SplashScreen is told to load in BuildSplash.
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene(GlobalStringsContainer.GAMEPLAYSCENENAME, BuildGameplay);
    }

    /// <summary>
    /// What the canvas does in the engine: the layout groups place their children in a row, and the
    /// shop pages slide with the menu.
    /// </summary>
    public static void Layout()
    {
        // Runs on every frame through Host.Frame and after the first scene loads, so a row's order
        // in the layout follows its current child order.
        foreach (var (container, step) in layouts)
        {
            // An entry whose container compares equal to null is skipped, and the rest are still
            // laid out.
            if (container == null) continue;
            // With a step of (0.8, 0), children sit at x 0, 0.8 and 1.6 from the row's own
            // position. Any position set on a child before this runs is overwritten.
            for (int i = 0; i < container.childCount; i++) container.GetChild(i).localPosition = step * i;
        }
        // Only the menu's x carries over, and Pages keeps y and z at 0. When the menu lerps to 6,
        // Pages moves to 6, so the knife shop at local x -6 lands at world x 0, in the middle of
        // the screen.
        if (menu != null && pages != null) pages.localPosition = new Vector3(menu.localPosition.x, 0, 0);
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent is called with false, so the x and y given here are local to the parent and
        // not world positions.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The object is deactivated only after it is parented and placed. Components that callers
        // add afterwards still end up on an inactive object.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, bool active = true)
    {
        Text label = Obj(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, Sprite sprite, float x = 0, float y = 0, bool active = true)
    {
        Image image = Obj(name, parent, x, y, active).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Button Press(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        Button button = Obj(name, parent, x, y).AddComponent<Button>();
        // Each button gets a white Image named after the button, so Host.Describe can show and
        // report it.
        button.gameObject.AddComponent<Image>().sprite = Sprite.Placeholder(name, Color.white);
        // Listeners are added in the order they are passed. The trophies button first lerps the
        // menu and then calls GameManager.TrophiesButton.
        foreach (UnityAction call in onClick) button.onClick.AddPersistentListener(call);
        return button;
    }

    static SpriteRenderer Sprite2D(string name, Transform parent, Sprite sprite, float x = 0, float y = 0, bool active = true)
    {
        SpriteRenderer renderer = Obj(name, parent, x, y, active).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    static T With<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// This matches Catalogue.Art, so a name like "Knife" gets the same tint in both places.
    /// </summary>
    static Sprite Art(string name) => Sprite.Placeholder(name, Catalogue.Tint(name));

    static Transform Row(string name, Transform parent, float x, float y, float dx, float dy)
    {
        Transform row = Obj(name, parent, x, y).transform;
        // Registering the row is what makes Layout move its children. A plain Obj container does
        // not have its children arranged.
        layouts.Add((row, new Vector3(dx, dy, 0)));
        return row;
    }

    // ---- Splash ----

    static void BuildSplash()
    {
        // A gameplay scene that was loaded before would otherwise keep its rows, menu and pages in
        // the static fields.
        layouts.Clear();
        menu = pages = null;
        GameObject splash = Obj("SplashScreen");
        Picture("SplashBackground", splash.transform, Art("SplashBackground"));
        SplashScreen script = With<SplashScreen>(splash);
        // SplashScreen writes its text into this label, which is placed below the centre of the
        // screen.
        script.timepassStrings = Label("SplashText", splash.transform, "", 0, -2);
        script.nextSceneName = GlobalStringsContainer.GAMEPLAYSCENENAME;
        // A bare Slider whose value and maximum Host.Describe prints as "value / max".
        With<Slider>(Obj("LoadingSlider", splash.transform, 0, -3));
    }

    // ---- Gameplay ----

    static void BuildGameplay()
    {
        // menu and pages are not nulled here because BuildMenu assigns both of them again later in
        // this build.
        layouts.Clear();

        // The object tagged GameController with EventMaster and the managers.
        GameObject controller = Obj("GameController");
        // The tag lets scripts find this object, which holds EventMaster and every manager and
        // container.
        controller.tag = GlobalStringsContainer.GAMECONTROLLER;
        With<EventMaster>(controller);
        GameManager gameManager = With<GameManager>(controller);
        // The score counts a slice before the level hears of it, so a cleared stage's score has it.
        StreakScript streakScript = With<StreakScript>(controller);
        LevelManager levelManager = With<LevelManager>(controller);
        BossFightManager bossFightManager = With<BossFightManager>(controller);
        EconomyManager economyManager = With<EconomyManager>(controller);
        UIManager uiManager = With<UIManager>(controller);
        SoundManager soundManager = With<SoundManager>(controller);
        KnifeContainer knifeContainer = With<KnifeContainer>(controller);
        BossContainer bossContainer = With<BossContainer>(controller);
        TaskContainer taskContainer = With<TaskContainer>(controller);
        BallsContainer ballsContainer = With<BallsContainer>(controller);
        BossBallContainer bossBallContainer = With<BossBallContainer>(controller);
        // GameManager gets its managers by direct assignment, not by looking them up.
        gameManager.levelManager = levelManager;
        gameManager.bossFightManager = bossFightManager;
        gameManager.streakScript = streakScript;

        // Camera.
        GameObject cameraObject = Obj("Main Camera");
        gameManager.mainCamera = With<Camera>(cameraObject);
        With<DOTweenAnimation>(cameraObject);
        With<ShakeCamera>(cameraObject);

        // The player's knife: it shows at home, at its menu size, and is thrown in play.
        SpriteRenderer knifeSprite = Sprite2D("Knife", null, Art("Knife"), 0, -3.5f);
        GameObject knifeObject = knifeSprite.gameObject;
        // The knife is put on the UI layer, using the layer name GlobalStringsContainer gives.
        knifeObject.layer = LayerMask.NameToLayer(GlobalStringsContainer.UILayer);
        With<Rigidbody2D>(knifeObject);
        With<BoxCollider2D>(knifeObject);
        Knife knife = With<Knife>(knifeObject);
        // The knife's scale is 1.5 on the menu and 1 in play.
        knife.mainMenuScale = 1.5f;
        knife.gameplayScale = 1f;
        gameManager.player = knifeObject.transform;

        // At y 6.5 the boundary is above ScreenHalfHeight, so it is off screen. Host.Throw touches
        // this object, found by its tag, for every knife that leaves the circle.
        GameObject boundary = Obj("BoundaryCollider", null, 0, 6.5f);
        boundary.tag = GlobalStringsContainer.OUTERBOUNDARY;
        With<BoxCollider2D>(boundary).isTrigger = true;
        With<PrintNameOfOtherObjectOnCollision>(boundary);

        // The world of a level: the circle the balls turn around, and the balls.
        GameObject gameplayObjects = Obj("GameplayObjects", null, 0, 0, false);
        GameObject gameSprites = Obj("GameSprites", gameplayObjects.transform);
        SpriteRenderer circle = Sprite2D("Circle", gameSprites.transform, Art("Circle"), 0, 1.5f);
        CircleScript circleScript = With<CircleScript>(circle.gameObject);
        Animator circleAnimator = With<Animator>(circle.gameObject);
        circleAnimator.AddState("Idle", 0);
        AnimatorState circleState = circleAnimator.AddState("Circle1", 1f);
        // states[0] is Idle because it was added first, so after Circle1 the animator returns to
        // Idle.
        circleState.next = circleAnimator.states[0];
        var onCircleDone = ScriptableObject.CreateInstance<AnimationCompleteEvent>();
        // When Circle1 completes, this behaviour calls CircleScript.KnifeOnNextWave, and that
        // links the circle's animation to the next wave.
        onCircleDone.eventOnAnimationComplete.AddPersistentListener(circleScript.KnifeOnNextWave);
        circleState.behaviours.Add(onCircleDone);
        Transform balls = Obj("Balls", gameSprites.transform).transform;
        // The balls turn around the circle's transform, which sits at y 1.5 under GameSprites.
        gameManager.ballRotateAroundTarget = circle.transform;

        GameObject victoryParticles = Obj("VictoryParticles", null, 0, 2, false);
        With<ParticleSystem>(victoryParticles);
        With<SpriteRenderer>(victoryParticles).sprite = Art("Confetti");

        // The stages and their waves.
        GameObject levels = Obj("Levels");
        Level level = With<Level>(levels);
        // There is one LevelWaves per stage, with one Wave object per inner array. Stage 2 gives
        // Stage2Wave1 to Stage2Wave3, with ball IDs [1,2,3], [4,0,1] and [2,3].
        level.levelWaves = new LevelWaves[Catalogue.Stages.Length];
        for (int s = 0; s < Catalogue.Stages.Length; s++)
        {
            level.levelWaves[s] = new LevelWaves { waves = new List<Wave>() };
            for (int w = 0; w < Catalogue.Stages[s].Length; w++)
            {
                Wave wave = With<Wave>(Obj("Stage" + (s + 1) + "Wave" + (w + 1), levels.transform));
                wave.ballIDS = Catalogue.Stages[s][w];
                level.levelWaves[s].waves.Add(wave);
            }
        }
        // levelInfo gets the stage data, the circle's animator and the Balls parent, the object
        // that holds the spawned balls.
        levelManager.levelInfo.levelData = level;
        levelManager.levelInfo.circleAnimator = circleAnimator;
        levelManager.levelInfo.ballsParent = balls;

        // Prefabs: templates under an inactive holder, as the engine keeps them out of the scene.
        Transform prefabs = Obj("Prefabs", null, 0, 0, false).transform;
        gameManager.ballPrefab = BuildBall<SimpleBall>("Ball", GlobalStringsContainer.SIMPLEBALLTAG, prefabs);
        // Boss balls use the same build as plain balls, with a different tag, plus movement, a
        // hidden reaction sprite and a hit particle.
        BossBall bossBall = BuildBall<BossBall>("BossBall", GlobalStringsContainer.BOSSBALLTAG, prefabs);
        With<AutoMoveAndRotate>(bossBall.gameObject);
        bossBall.reactionSpriteImage = Sprite2D("Reaction", bossBall.transform, null, 0, 0, false);
        bossBall.bossHitParticle = With<ParticleSystem>(Obj("BossHitParticle", bossBall.transform));
        gameManager.bossBallPrefabCopy = bossBall;

        // Host's "bossknife" throw looks for a child of the boss ball with this tag.
        GameObject bossKnife = Obj("BossKnife", prefabs);
        bossKnife.tag = GlobalStringsContainer.BOSSKNIFE;
        With<Rigidbody>(bossKnife);
        With<BoxCollider2D>(bossKnife);
        // The destroy timer starts disabled.
        With<DestroyGameObjectAfterTime>(bossKnife).enabled = false;
        Sprite2D("BossKnifeSprite", bossKnife.transform, Art("Knife"), 0, -0.5f);
        bossFightManager.bossKnifePrefab = bossKnife;

        // Ball sprites and boss faces.
        foreach (BallSprites sprites in Catalogue.BallSprites()) ballsContainer.ballSprites.Add(sprites);
        bossContainer.bossReactionSprites = Catalogue.ReactionSprites();
        // Both containers hold the same BossReactionSprites object.
        bossBallContainer.bossReactionSprites = bossContainer.bossReactionSprites;

        // The catalogues and their saved states.
        Catalogue.FillKnives(knifeContainer);
        Catalogue.FillBosses(bossContainer);
        Catalogue.FillTasks(taskContainer);

        // Sounds.
        GameObject sounds = Obj("Sounds");
        soundManager.musicAudioSource = With<AudioSource>(Obj("Music", sounds.transform));
        // There are four effect sources, Effects1 to Effects4, next to one music source.
        for (int i = 0; i < 4; i++) soundManager.efxSources.Add(With<AudioSource>(Obj("Effects" + (i + 1), sounds.transform)));
        AudioClipData clips = soundManager.audioClipData;
        // Each clip is named, and the second argument is passed through to AudioClip.Placeholder.
        clips.ballSlicedClip = AudioClip.Placeholder("BallSliced", 0.3f);
        clips.buttonClickClip = AudioClip.Placeholder("ButtonClick", 0.1f);
        clips.knifeFiredClip = AudioClip.Placeholder("KnifeFired", 0.2f);
        clips.bossHitClip = AudioClip.Placeholder("BossHit", 0.3f);
        clips.bossDefeatedClip = AudioClip.Placeholder("BossDefeated", 1f);
        clips.victoryClip = AudioClip.Placeholder("Victory", 1f);
        clips.knifeHitKnifeClip = AudioClip.Placeholder("KnifeHitKnife", 0.3f);
        clips.knifeUnlockClip = AudioClip.Placeholder("KnifeUnlock", 0.5f);
        clips.claimRewardClip = AudioClip.Placeholder("ClaimReward", 0.2f);

        // BuildUI runs after the world, prefabs and catalogues exist, because it passes
        // gameplayObjects, gameSprites, victoryParticles and prefabs on to the panels and shops.
        BuildUI(gameManager, uiManager, economyManager, streakScript, gameplayObjects, gameSprites, victoryParticles, prefabs);

        // Last, so that every other Start (the knife's, the containers') has run when data loads.
        DataManager dataManager = With<DataManager>(Obj("DataManager"));
        // DataManager gets the three containers whose persistent data the Fill calls built.
        dataManager.dataClasses.knifeContainer = knifeContainer;
        dataManager.dataClasses.taskContainer = taskContainer;
        dataManager.dataClasses.bossContainer = bossContainer;
    }

    static T BuildBall<T>(string name, string tag, Transform parent) where T : Ball
    {
        // The tag is what separates a simple ball from a boss ball in collisions and lookups.
        GameObject ball = Obj(name, parent);
        ball.tag = tag;
        ball.AddComponent<SpriteRenderer>();
        // The ball's collider is a trigger, so Host reaches it through OnTriggerEnter2D.
        ball.AddComponent<CircleCollider2D>().isTrigger = true;
        T script = ball.AddComponent<T>();
        script.colliderReductionOffset = 0.1f;
        // The two halves sit at x ±0.2 inside the ball, and both start hidden.
        script.ballSpriteTransforms.sprite1 = BuildHalf("Half1", ball.transform, -0.2f);
        script.ballSpriteTransforms.sprite2 = BuildHalf("Half2", ball.transform, 0.2f);
        script.ballSliceTextTransform = Obj("SliceTextPoint", ball.transform, 0, 0.6f).transform;
        // The splash effect starts inactive and has its own ParticleSystem plus a Drops child with
        // another.
        script.ballParticles = Obj("Splash", ball.transform, 0, 0, false);
        script.ballParticles.AddComponent<ParticleSystem>();
        With<ParticleSystem>(Obj("Drops", script.ballParticles.transform));
        return script;
    }

    static Transform BuildHalf(string name, Transform ball, float x)
    {
        // The half has no sprite and its renderer is disabled, so Host.Describe reports nothing
        // for it until it is shown.
        SpriteRenderer half = Sprite2D(name, ball, null, x);
        half.enabled = false;
        half.gameObject.AddComponent<Rigidbody2D>();
        // Each half gets a Rigidbody2D and a destroy timer that starts disabled.
        half.gameObject.AddComponent<DestroyGameObjectAfterTime>().enabled = false;
        return half.transform;
    }

    static void BuildUI(GameManager gameManager, UIManager ui, EconomyManager economy, StreakScript streak,
        GameObject gameplayObjects, GameObject gameSprites, GameObject victoryParticles, Transform prefabs)
    {
        Transform canvas = Obj("Canvas").transform;
        // The panel objects are stored on UIManager's panelsUI, which the UI builders below fill
        // in.
        PanelsUI panels = ui.panelsUI;
        panels.gameplayObjects = gameplayObjects;
        panels.gameSpritesObject = gameSprites;
        panels.victoryParticles = victoryParticles;

        // Always on screen: the coins.
        Transform overlay = Obj("Overlay", canvas).transform;
        Picture("CoinIcon", overlay, Art("Coin"), 1.6f, 5.2f);
        ui.overLayUI.coinsText = Label("CoinsText", overlay, "0", 2.2f, 5.2f);
        With<DOTweenAnimation>(ui.overLayUI.coinsText.gameObject);
        economy.coinsData.coinTargetTransform = ui.overLayUI.coinsText.transform;
        // All coin sprites are children of this object, and their target is the coin counter text.
        economy.coinsData.coinsParentTransform = Obj("Coins", overlay).transform;
        for (int i = 0; i < 15; i++)
        {
            // The 15 coins start inactive in a grid 5 wide and 3 tall. For coin 7, x is (7 % 5 −
            // 2) × 0.2 = 0 and y is −(7 / 5) × 0.2 = −0.2, with integer division.
            SpriteRenderer coin = Sprite2D("Coin", economy.coinsData.coinsParentTransform, Art("Coin"), (i % 5 - 2) * 0.2f, -(i / 5) * 0.2f, false);
            With<DOTweenPath>(coin.gameObject).duration = 0.5f;
            With<Coin>(coin.gameObject);
            economy.coinsData.coinsList.Add(coin.transform);
        }

        // The notification of a finished task.
        ui.notificationUI.notificationObject = Obj("Notification", canvas, 0, 4, false);
        Picture("NotificationBackground", ui.notificationUI.notificationObject.transform, Art("Panel"));
        ui.notificationUI.notificationText = Label("NotificationText", ui.notificationUI.notificationObject.transform, "");
        // The notification starts inactive and has a 3-second disable time.
        With<DisableObjectAfterTime>(ui.notificationUI.notificationObject).disableTime = 3f;

        // BuildMenu has to run before BuildShops, because BuildShops uses pages, menuAnimator and
        // trophiesNotification, which BuildMenu sets.
        BuildMenu(gameManager, ui, canvas);
        BuildGameplayUI(ui, streak, canvas);
        BuildPanels(gameManager, ui, canvas);
        BuildShops(ui, canvas, prefabs);
    }

    static void BuildMenu(GameManager gameManager, UIManager ui, Transform canvas)
    {
        // The menu slides between its pages: 0 the knife shop, 1 home, 2 the boss shop, 3 trophies.
        GameObject menuObject = Obj("Menu", canvas);
        menu = menuObject.transform;
        MenuAnimatorScript menuScript = With<MenuAnimatorScript>(menuObject);
        menuScript.lerpTime = 0.5f;
        // The values follow PageWidth: positionData[i] is the menu x for page i. LerpToPosition(2)
        // moves the menu to −6, so Pages moves to −6 and the boss shop at +6 sits at world x 0.
        menuScript.positionData.AddRange(new[] { PageWidth, 0f, -PageWidth, -2 * PageWidth });
        ui.panelsUI.mainMenuPanel = menuObject;

        Transform home = Obj("Home", menu).transform;
        ui.panelsUI.homeUI = home.gameObject;
        // HighScoreText is attached to this label, which starts at "0".
        Text highScore = Label("HomeHighScoreText", home, "0", 0, 3.3f);
        With<HighScoreText>(highScore.gameObject);
        Button play = Press("PlayButton", home, 0, 0.5f, gameManager.StartGame);
        // Each home button also has a ShowAdButton marked with its own ad type.
        With<ShowAdButton>(play.gameObject).adButtonType = AdButtonType.GPSTART_AD;
        Button knifeShop = Press("KnifeShopButton", home, -2, -1, () => menuScript.LerpToPosition(0));
        With<ShowAdButton>(knifeShop.gameObject).adButtonType = AdButtonType.KNIFESHOP_AD;
        Button bossShop = Press("BossShopButton", home, 0, -1, () => menuScript.LerpToPosition(2));
        With<ShowAdButton>(bossShop.gameObject).adButtonType = AdButtonType.BOSSSHOP_AD;
        Button trophies = Press("TrophiesButton", home, 2, -1, () => menuScript.LerpToPosition(3), gameManager.TrophiesButton);
        With<ShowAdButton>(trophies.gameObject).adButtonType = AdButtonType.TROPHIESSHOP_AD;
        // The badge starts hidden and is handed to TrophiesScript later through
        // trophiesNotification.
        Image trophiesBadge = Picture("TrophiesNotification", trophies.transform, Art("Badge"), 0.3f, 0.3f, false);
        // The daily reward button is built with no click listener, only the ShowAdButton below.
        Button daily = Press("DailyRewardButton", home, -2, -2);
        With<ShowAdButton>(daily.gameObject).adButtonType = AdButtonType.DAILYREWARD_AD;
        // These three buttons each have an OpenLinkButton and an FBEventLogger, both set to the
        // same analytics event.
        BuildLinkButton("RateUsButton", home, 0, -2, FBAnalyticsEvent.RATEUS);
        BuildLinkButton("MoreGamesButton", home, 2, -2, FBAnalyticsEvent.MOREGAMES);
        BuildLinkButton("RemoveAdsButton", home, -2, -4.5f, FBAnalyticsEvent.REMOVEADS);

        // Settings: sound and vibration.
        GameObject settingsObject = Obj("Settings", home, 0, -5.2f);
        SettingsScript settings = With<SettingsScript>(settingsObject);
        settings.soundToggleOnImage = Art("SoundOn");
        settings.soundToggleOffImage = Art("SoundOff");
        settings.vibrationToggleOnImage = Art("VibrationOn");
        settings.vibrationToggleOffImage = Art("VibrationOff");
        (settings.soundToggle, settings.soundImage) = BuildToggle("SoundToggle", settingsObject.transform, -1, "SOUND");
        (settings.vibrationToggle, settings.vibrationImage) = BuildToggle("VibrationToggle", settingsObject.transform, 1, "VIBRATION");

        // Pages is a child of the canvas, not of the menu, and follows the menu only because
        // Layout copies the menu's x every frame.
        pages = Obj("Pages", canvas).transform;
        trophiesNotification = trophiesBadge;
        menuAnimator = menuScript;
    }

    static void BuildLinkButton(string name, Transform parent, float x, float y, FBAnalyticsEvent eventType)
    {
        Button button = Press(name, parent, x, y);
        With<OpenLinkButton>(button.gameObject).eventType = eventType;
        // Both components get the same event type, so one press is linked to one link and one
        // logged event.
        With<FBEventLogger>(button.gameObject).eventType = eventType;
    }

    static (Toggle, Image) BuildToggle(string name, Transform parent, float x, string caption)
    {
        GameObject toggleObject = Obj(name, parent, x, 0);
        // The toggle's image starts with no sprite, and its caption is placed below it.
        Toggle toggle = With<Toggle>(toggleObject);
        Image image = Picture(name + "Image", toggleObject.transform, null);
        ToggleButtonEvents events = With<ToggleButtonEvents>(toggleObject);
        events.toggleOnColor = Color.white;
        // ToggleButtonEvents is given the on and off colours, white and dark grey, and the image
        // and caption to apply them to.
        events.toggleOffColor = new Color(0.4f, 0.4f, 0.4f);
        events.toggleImage = image;
        events.toggleText = Label(name + "Text", toggleObject.transform, caption, 0, -0.4f);
        // Host's toggle command flips isOn, and this listener passes the change on to
        // ToggleButtonEvents.
        toggle.onValueChanged.AddPersistentListener(events.ToggleEvents);
        return (toggle, image);
    }

    static void BuildGameplayUI(UIManager ui, StreakScript streak, Transform canvas)
    {
        // The whole gameplay UI starts inactive under the canvas.
        GameObject gameplayUI = Obj("GameplayUI", canvas, 0, 0, false);
        ui.panelsUI.gameplayUI = gameplayUI;
        Transform t = gameplayUI.transform;

        LevelUI level = ui.levelUI;
        level.progressSlider = With<Slider>(Obj("ProgressSlider", t, 0, 4.6f));
        Picture("ProgressBar", level.progressSlider.transform, Art("Bar"));
        level.levelNameText = Label("LevelNameText", t, "", 0, 4.1f);
        With<DOTweenAnimation>(level.levelNameText.gameObject);
        // Three life knives sit in a column at x −2.6, at y −5, −4.5 and −4.
        level.lifeKnivesList = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Image lifeKnife = Picture("LifeKnife" + (i + 1), t, Art("LifeKnife"), -2.6f, -5 + i * 0.5f);
            With<LifeKnife>(lifeKnife.gameObject);
            level.lifeKnivesList[i] = lifeKnife.gameObject;
        }

        StreakUI s = ui.streakUI;
        s.streakBG = Picture("StreakBG", t, Art("StreakBG"), 0, 3.4f);
        s.electricityImage = Picture("Electricity", t, Art("Electricity"), 0, 3.4f);
        s.streakCounterText = Label("StreakCounterText", t, "0", 0, 3.4f);
        With<DOTweenAnimation>(s.streakCounterText.gameObject);
        s.highScoreText = Label("GameHighScoreText", t, "0", 2.2f, 4.6f);
        With<HighScoreText>(s.highScoreText.gameObject);
        // Active, so that its place is taken before the first slice moves it.
        s.ballStreakText = Label("BallStreakText", t, "", 0, 0);
        // The label stays active until its 1-second disable time, and its position is reset
        // whenever it is disabled.
        With<DisableObjectAfterTime>(s.ballStreakText.gameObject).disableTime = 1f;
        With<ResetPositionOnDisable>(s.ballStreakText.gameObject);
        // The slice streak text starts inactive. It restarts its animation on enable, resets its
        // scale on disable and has a 1.5-second disable time.
        s.sliceStreakText = Label("SliceStreakText", t, "", 0, 2.6f, false);
        With<DOTweenAnimation>(s.sliceStreakText.gameObject);
        With<RestartAnimationOnEnable>(s.sliceStreakText.gameObject);
        With<ResetScaleOnDisable>(s.sliceStreakText.gameObject);
        With<DisableObjectAfterTime>(s.sliceStreakText.gameObject).disableTime = 1.5f;
        // These are the two materials the streak UI switches, one for sprites and one for UI
        // images.
        s.spriteStreakMat = new Material("SpriteStreak");
        s.uiStreakMat = new Material("UIStreak");
        // The streak script has two background colours and two shader colours, one of each for
        // normal play and one for a streak.
        streak.normalBGColor = new Color(0.2f, 0.2f, 0.3f);
        streak.streakBGColor = new Color(0.9f, 0.5f, 0.1f);
        streak.shaderNormalColor = Color.white;
        streak.shaderStreakColor = new Color(1f, 0.8f, 0.2f);

        BossFightUI boss = ui.bossFightUI;
        // Before a fight, the player and boss portraits sit at x ±1.5 with the boss name above
        // them. The category text starts hidden.
        boss.bossFightBeforeBattleUI = Obj("BossFightTitle", t, 0, 0, false);
        Transform before = boss.bossFightBeforeBattleUI.transform;
        boss.playerFightImage = Picture("PlayerFightImage", before, null, -1.5f, 0);
        boss.bossFightImage = Picture("BossFightImage", before, null, 1.5f, 0);
        boss.bossNameTextBeforeFight = Label("BossNameTitle", before, "", 0, 1.5f);
        boss.bossCategoryText = Label("BossCategoryText", before, "", 0, -1.5f, false);
        boss.bossFightInBattleUI = Obj("BossFightBattle", t, 0, 0, false);
        Transform during = boss.bossFightInBattleUI.transform;
        boss.bossNameTextDuringFight = Label("BossNameText", during, "", 0, 4.1f);
        // Five health frames run from x −1 to 1 in steps of 0.5, and each has a fill image as a
        // child. The array holds the frames, not the fills.
        boss.bossHealthImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            Image health = Picture("BossHealth" + (i + 1), during, Art("HealthFrame"), -1 + i * 0.5f, 3.7f);
            Picture("BossHealthFill" + (i + 1), health.transform, Art("Health"));
            boss.bossHealthImages[i] = health;
        }
    }

    static void BuildPanels(GameManager gameManager, UIManager ui, Transform canvas)
    {
        PanelsUI p = ui.panelsUI;
        Transform panelsRoot = Obj("Panels", canvas).transform;

        // Level complete.
        p.levelCompletePanel = Obj("LevelCompletePanel", panelsRoot, 0, 0, false);
        Picture("LevelCompleteBackground", p.levelCompletePanel.transform, Art("Panel"));
        Label("LevelCompleteTitle", p.levelCompletePanel.transform, "STAGE CLEARED", 0, 2);
        // The level complete panel's score and stage labels start empty.
        p.levelCompleteScoreText = Label("LevelCompleteScoreText", p.levelCompletePanel.transform, "", 0, 1);
        p.levelCompleteStageText = Label("LevelCompleteStageText", p.levelCompletePanel.transform, "", 0, 0);

        // Level failed: it slides in, then time stops until Restart or Home.
        p.levelFailedPanel = Obj("LevelFailedPanel", panelsRoot, 0, 0, false);
        Transform failed = p.levelFailedPanel.transform;
        Picture("LevelFailedBackground", failed, Art("Panel"));
        Label("LevelFailedTitle", failed, "LEVEL FAILED", 0, 2.5f);
        p.currentScoreText = Label("CurrentScoreText", failed, "", 0, 1.5f);
        p.levelNumberText = Label("LevelNumberText", failed, "", 0, 1);
        p.maxScoreText = Label("MaxScoreText", failed, "", 0, 0.5f);
        // The failed panel's best-score label also gets HighScoreText.
        With<HighScoreText>(p.maxScoreText.gameObject);
        Button restart = Press("RestartButton", failed, -1, -1, gameManager.Restart);
        With<ShowAdButton>(restart.gameObject).adButtonType = AdButtonType.GPSTART_AD;
        Button home = Press("HomeButton", failed, 1, -1, gameManager.HomeButton);
        With<ShowAdButton>(home.gameObject).adButtonType = AdButtonType.MAINMENU_AD;
        // PanelIn fires EnableParticles and SetTimeScaleToZero at 0.5, the same number the state
        // was added with.
        p.panelAnimator = With<Animator>(p.levelFailedPanel);
        AnimatorState slideIn = p.panelAnimator.AddState("PanelIn", 0.5f);
        slideIn.events.Add((0.5f, "EnableParticles"));
        slideIn.events.Add((0.5f, "SetTimeScaleToZero"));
        PanelAnimation panelAnimation = With<PanelAnimation>(p.levelFailedPanel);
        // The sparkles start inactive and are handed to PanelAnimation to enable after the
        // animation.
        panelAnimation.particlesToEnableAfterAnimation = Sprite2D("FailedParticles", failed, Art("Sparkles"), 0, 3, false).gameObject;

        // Revive offer: a countdown, then the failed panel.
        p.revivePanel = Obj("RevivePanel", panelsRoot, 0, 0, false);
        Transform revive = p.revivePanel.transform;
        Picture("ReviveBackground", revive, Art("Panel"));
        p.rewardedHeaderText = Label("RewardedHeaderText", revive, "Continue?", 0, 2.5f);
        p.rewardedPanelInfoText = Label("RewardedPanelInfoText", revive, "Watch a video to get another chance", 0, 1.8f);
        p.revivePanelScoreText = Label("RevivePanelScoreText", revive, "", 0, 1);
        // Both revive buttons sit at the same spot. The coin button is turned off right away, so
        // only the video button is shown at first, and each passes its own string to
        // ContinueFromSameLevel.
        p.rewardedButtonObject = Press("WatchVideoButton", revive, 0, 0, () => gameManager.ContinueFromSameLevel("WatchVideo")).gameObject;
        p.coinButtonObject = Press("SpendCoinsButton", revive, 0, 0, () => gameManager.ContinueFromSameLevel("SpendCoins")).gameObject;
        p.coinButtonObject.SetActive(false);
        // Turning the offer down shows the game over panel, and its ShowAdButton uses the
        // end-of-game ad type.
        Button noThanks = Press("NoThanksButton", revive, 0, -1.5f, gameManager.ShowGameOverPanel);
        With<ShowAdButton>(noThanks.gameObject).adButtonType = AdButtonType.GPEND_AD;
        Animator reviveAnimator = With<Animator>(p.revivePanel);
        // The countdown fires PlayKnifeFallSound at 0 and GameOver at 5, the number the state was
        // added with.
        AnimatorState countdown = reviveAnimator.AddState("Countdown", 5f);
        countdown.events.Add((0f, "PlayKnifeFallSound"));
        countdown.events.Add((5f, "GameOver"));
        ContinuePanelAnimation continuePanel = With<ContinuePanelAnimation>(p.revivePanel);
        continuePanel.knifeFallSource = With<AudioSource>(Obj("KnifeFallSound", revive));
        continuePanel.knifeFallSource.clip = AudioClip.Placeholder("KnifeFall", 0.5f);

        // Rate us, every 4th failure, with time stopped.
        p.rateUsPanel = Obj("RateUsPanel", panelsRoot, 0, 0, false);
        Picture("RateUsBackground", p.rateUsPanel.transform, Art("Panel"));
        Label("RateUsText", p.rateUsPanel.transform, "Enjoying the game? Rate us!", 0, 1);
        GameObject rateUsPanel = p.rateUsPanel;
        // The panel is first copied into a local, and the lambda captures that local. The button
        // hides the panel and then calls UpdateGameOverPanels.
        Button rate = Press("RateUsContinueButton", p.rateUsPanel.transform, 0, -1, () => rateUsPanel.SetActive(false), gameManager.UpdateGameOverPanels);
        With<OpenLinkButton>(rate.gameObject).eventType = FBAnalyticsEvent.RATEUS;
        With<FBEventLogger>(rate.gameObject).eventType = FBAnalyticsEvent.RATEUS;

        p.pausePanel = Obj("PausePanel", panelsRoot, 0, 0, false);
        Picture("PauseBackground", p.pausePanel.transform, Art("Panel"));

        p.noVideoAvailablePanel = Obj("NoVideoPanel", panelsRoot, 0, 0, false);
        Picture("NoVideoBackground", p.noVideoAvailablePanel.transform, Art("Panel"));
        p.videoPanelText = Label("VideoPanelText", p.noVideoAvailablePanel.transform, "");
        // The no-video panel starts inactive and has a 2-second disable time.
        With<DisableObjectAfterTime>(p.noVideoAvailablePanel).disableTime = 2f;
    }

    static void BuildShops(UIManager ui, Transform canvas, Transform prefabs)
    {
        // Both shops share these four category colours and the locked sprite.
        Color common = new Color(0.6f, 0.6f, 0.6f), epic = new Color(0.6f, 0.2f, 0.8f), rare = new Color(0.2f, 0.5f, 1f), secret = new Color(1f, 0.8f, 0.1f);
        Sprite locked = Art("Locked");
        // Both shops share this one list of dummy sprites.
        List<Sprite> dummies = new List<Sprite> { Art("Knife"), Art("Knife2") };

        // Knife shop.
        GameObject knifePage = Obj("KnifeShop", pages, -PageWidth, 0);
        Transform k = knifePage.transform;
        // Every back button lerps to position 1, which is home.
        Press("KnifeShopBackButton", k, -2.5f, 5, () => menuAnimator.LerpToPosition(1));
        KnifeSelection knives = With<KnifeSelection>(knifePage);
        knives.commonKnifeColor = common;
        knives.epicKnifeColor = epic;
        knives.rareKnifeColor = rare;
        knives.secretKnifeColor = secret;
        // The cell template is built under the inactive Prefabs holder, and its click calls the
        // item's own KnifeButtonClicked.
        knives.KnifeItemPrefab = BuildCell<KnifeItem>("KnifeCell", prefabs, (item, button, bg, image, outline) =>
        {
            item.KnifeBG = bg;
            item.knifeImage = image;
            item.outline = outline;
            button.onClick.AddPersistentListener(item.KnifeButtonClicked);
        });
        knives.knifeNameText = Label("KnifeNameText", k, "", 0, 4);
        knives.kinfeBGImage = Picture("KnifeBG", k, Art("Panel"), 0, 3);
        knives.knifeImage = Picture("KnifeImage", k, null, 0, 3);
        knives.lockedSprite = locked;
        // Each category row lays out its cells 0.8 apart from x −2, and the four rows step down by
        // 1 in y.
        knives.commonKnivesParent = Row("CommonKnives", k, -2, 1.5f, 0.8f, 0);
        knives.epicKnivesParent = Row("EpicKnives", k, -2, 0.5f, 0.8f, 0);
        knives.rareKnivesParent = Row("RareKnives", k, -2, -0.5f, 0.8f, 0);
        knives.secretKnivesParent = Row("SecretKnives", k, -2, -1.5f, 0.8f, 0);
        knives.unlockKnifeButton = Press("UnlockKnifeButton", k, 0, -3, knives.UnlockKnife);
        // The price label is written once from unlockKnifePrice when the scene is built.
        Label("UnlockKnifePrice", knives.unlockKnifeButton.transform, knives.unlockKnifePrice.ToString(), 0, -0.4f);
        // The unlock overlay starts hidden, and so does its "NEW KNIFE!" part with the Use button.
        knives.unlockknifeUI = Obj("UnlockKnifeUI", k, 0, 0, false);
        Picture("UnlockKnifeBackground", knives.unlockknifeUI.transform, Art("Panel"));
        knives.unlockingKnifeText = Label("UnlockingKnifeText", knives.unlockknifeUI.transform, "", 0, 1.5f);
        knives.unlockingKnifeImage = Picture("UnlockingKnifeImage", knives.unlockknifeUI.transform, null, 0, 0.5f);
        knives.knifeUnlockedUI = Obj("KnifeUnlockedUI", knives.unlockknifeUI.transform, 0, -1, false);
        Label("KnifeUnlockedText", knives.knifeUnlockedUI.transform, "NEW KNIFE!");
        Press("UseKnifeButton", knives.knifeUnlockedUI.transform, 0, -1, knives.UseKnife);
        knives.KnifeDummySprites = dummies;

        // Boss shop.
        GameObject bossPage = Obj("BossShop", pages, PageWidth, 0);
        Transform b = bossPage.transform;
        Press("BossShopBackButton", b, -2.5f, 5, () => menuAnimator.LerpToPosition(1));
        BossSelection bosses = With<BossSelection>(bossPage);
        bosses.spawnSecretBosses = true;
        bosses.commonKnifeColor = common;
        bosses.epicKnifeColor = epic;
        bosses.rareKnifeColor = rare;
        bosses.secretKnifeColor = secret;
        // This cell template uses the same layout as the knife cell but calls BossButtonClicked.
        bosses.BossItemPrefab = BuildCell<BossItem>("BossCell", prefabs, (item, button, bg, image, outline) =>
        {
            item.KnifeBG = bg;
            item.knifeImage = image;
            item.outline = outline;
            button.onClick.AddPersistentListener(item.BossButtonClicked);
        });
        bosses.knifeNameText = Label("BossNameShopText", b, "", 0, 4.2f);
        bosses.kinfeBGImage = Picture("BossBG", b, Art("Panel"), 0, 3);
        bosses.knifeImage = Picture("BossImage", b, null, 0, 3);
        bosses.lockedSprite = locked;
        bosses.bossHealthImages = new GameObject[5];
        // The boss shop's five health pips are built active, at the same x spacing as the fight's
        // health frames.
        for (int i = 0; i < 5; i++) bosses.bossHealthImages[i] = Picture("BossShopHealth" + (i + 1), b, Art("Health"), -1 + i * 0.5f, 2.2f).gameObject;
        // Each boss row sits inside its own group object, and its cells are 0.6 apart.
        bosses.commonKnivesParent = Row("CommonBosses", Obj("CommonBossesGroup", b).transform, -2.4f, 1.3f, 0.6f, 0);
        bosses.epicKnivesParent = Row("EpicBosses", Obj("EpicBossesGroup", b).transform, -2.4f, 0.6f, 0.6f, 0);
        bosses.rareKnivesParent = Row("RareBosses", Obj("RareBossesGroup", b).transform, -2.4f, -0.1f, 0.6f, 0);
        bosses.secretKnivesParent = Row("SecretBosses", Obj("SecretBossesGroup", b).transform, -2.4f, -0.8f, 0.6f, 0);
        bosses.unlockKnifeButton = Press("UnlockBossButton", b, -1.5f, -2, bosses.UnlockKnife);
        // The boss price label is a fixed "500", not read from BossSelection.
        Label("UnlockBossPrice", bosses.unlockKnifeButton.transform, "500", 0, -0.4f);
        Press("BossVideoButton", b, 1.5f, -2, bosses.WatchVideoToGetCoins);
        bosses.unlockknifeUI = Obj("UnlockBossUI", b, 0, 0, false);
        Picture("UnlockBossBackground", bosses.unlockknifeUI.transform, Art("Panel"));
        bosses.unlockingKnifeText = Label("UnlockingBossText", bosses.unlockknifeUI.transform, "", 0, 1.5f);
        bosses.unlockingKnifeImage = Picture("UnlockingBossImage", bosses.unlockknifeUI.transform, null, 0, 0.5f);
        bosses.knifeUnlockedUI = Obj("BossUnlockedUI", bosses.unlockknifeUI.transform, 0, -1, false);
        Label("BossUnlockedText", bosses.knifeUnlockedUI.transform, "NEW BOSS!");
        Press("UseBossButton", bosses.knifeUnlockedUI.transform, 0, -1, bosses.UseKnife);
        bosses.KnifeDummySprites = dummies;
        // The claim area starts visible at the bottom of the page.
        bosses.claimRewardUI = Obj("ClaimRewardUI", b, 0, -3.5f);
        bosses.currentKnifeToUnlockImage = Picture("KnifeToUnlockImage", bosses.claimRewardUI.transform, null, -1.5f, 0);
        bosses.bossKilledText = Label("BossesDiscoveredText", bosses.claimRewardUI.transform, "", 0, 0);
        bosses.claimRewardButton = Press("ClaimKnifeButton", bosses.claimRewardUI.transform, 1.5f, 0, bosses.ClaimReward);
        // The claim button starts non-interactable, so Host reports it as not interactable until
        // BossSelection enables it.
        bosses.claimRewardButton.interactable = false;
        With<DOTweenAnimation>(bosses.claimRewardButton.gameObject);
        bosses.notificationImage = Picture("ClaimKnifeNotification", bosses.claimRewardButton.transform, Art("Badge"), 0.3f, 0.3f, false);

        // Trophies.
        GameObject trophiesPage = Obj("Trophies", pages, 2 * PageWidth, 0);
        Transform tr = trophiesPage.transform;
        Press("TrophiesBackButton", tr, -2.5f, 5, () => menuAnimator.LerpToPosition(1));
        TrophiesScript trophies = With<TrophiesScript>(trophiesPage);
        trophies.titleText = Label("TrophiesTitleText", tr, "", 0, 4.5f);
        // Task rows stack downward 0.7 apart, in-progress rows from y 3.6 and completed rows from
        // y −2.
        trophies.inProgressContentParent = Row("InProgressTasks", tr, 0, 3.6f, 0, -0.7f);
        trophies.completedTasksParent = Row("CompletedTasks", tr, 0, -2, 0, -0.7f);
        trophies.claimRewardButton = Press("ClaimRewardButton", tr, 0, 5, trophies.ClaimReward);
        // The trophies claim button also starts non-interactable.
        trophies.claimRewardButton.interactable = false;
        With<DOTweenAnimation>(trophies.claimRewardButton.gameObject);
        // This hands over the home badge that BuildMenu created, so BuildMenu must have run first.
        trophies.trophiesNotificationImage = trophiesNotification;
        trophies.taskItem = BuildTaskRow(prefabs);
    }

    /// <summary>
    /// Builds a shop cell template with a Button, a background Image, a disabled Outline and an
    /// empty child image, then lets the caller's wire delegate assign them and hook up the click.
    /// </summary>
    static T BuildCell<T>(string name, Transform prefabs, System.Action<T, Button, Image, Image, Outline> wire) where T : Component
    {
        GameObject cell = Obj(name, prefabs);
        Button button = With<Button>(cell);
        Image bg = With<Image>(cell);
        bg.sprite = Art("Cell");
        Outline outline = With<Outline>(cell);
        // The outline starts disabled.
        outline.enabled = false;
        Image image = Picture(name + "Image", cell.transform, null);
        T item = With<T>(cell);
        wire(item, button, bg, image, outline);
        return item;
    }

    static TaskItem BuildTaskRow(Transform prefabs)
    {
        GameObject row = Obj("TaskRow", prefabs);
        Picture("TaskRowBackground", row.transform, Art("Row"));
        // The task row template gets its three text labels, a progress bar and a hidden tick
        // image.
        TaskItem task = With<TaskItem>(row);
        task.taskText = Label("TaskText", row.transform, "", -1, 0.1f);
        task.progressText = Label("TaskProgressText", row.transform, "", 1, 0.1f);
        task.taskRewardText = Label("TaskRewardText", row.transform, "", 2, 0.1f);
        task.progressImage = Picture("TaskProgress", row.transform, Art("Bar"), 0, -0.2f);
        // The progress bar starts at a fill of 0.
        task.progressImage.fillAmount = 0;
        task.taskCompletedImage = Picture("TaskTick", row.transform, Art("Tick"), 2.6f, 0, false);
        // The skip button sits at the same place as the hidden tick image.
        task.skipButton = Press("SkipTaskButton", row.transform, 2.6f, 0, task.SkipTask);
        return task;
    }
}
