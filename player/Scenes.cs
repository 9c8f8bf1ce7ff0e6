/*
 * The two scenes, built in code as the editor would have made them: only the objects, components,
 * values and references that the scripts find, read or call, named as the scripts name them.
 * Sprites and audio clips are blank named placeholders. Prefabs are built once and belong to no
 * scene. Layout follows shared/SCENES.md.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the Loading and MainScene objects when the engine asks, by registering one builder method
/// per scene name. Each builder creates root objects and children through small helpers, fills
/// component fields with fixed numbers, and then wires the components to each other. The Prefabs
/// instance is stored statically and made on the first MainScene build, so a later rebuild of
/// MainScene reuses the same projectiles, shield, windows and shop rather than making new ones.
/// Layers drives both the background layers placed in MainScene and the resources registered by
/// Prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Fifteen background names in a fixed order. BuildMainScene activates only the last two (index
    /// 13, SuburbsNeighboorhood1, and index 14, SuburbsHouse, because 15 - 2 = 13). Reordering the
    /// array therefore changes which layers start visible.
    /// </summary>
    static readonly string[] Layers =
    {
        "SpaceRepeat", "Space", "City5", "City4", "City3", "City2", "City1", "Shore", "Bridge",
        "SuburbsNeighboorhood5", "SuburbsNeighboorhood4", "SuburbsNeighboorhood3",
        "SuburbsNeighboorhood2", "SuburbsNeighboorhood1", "SuburbsHouse",
    };

    /// <summary>
    /// Null until the first BuildMainScene, then kept for the rest of the run.
    /// </summary>
    static Prefabs prefabs;

    /// <summary>
    /// Phone.Start calls this before loading "Loading". The second name must match
    /// LoadingUI.sceneToLoad, which is set below.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("MainScene", BuildMainScene);
    }

    // ---- Small builders ----

    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        // The requested components are added at creation. Callers then fetch them with
        // GetComponent rather than AddComponent.
        GameObject go = new GameObject(name, components);
        // A null parent leaves the object at the scene root. That is why At() positions on root
        // objects are also their world positions.
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // Every UI object gets a RectTransform after the requested types. Rect(),
        // menu.titleMoveRect and the shop's anchorMax all read it.
        List<Type> all = new List<Type>(components) { typeof(RectTransform) };
        return Obj(name, parent, all.ToArray());
    }

    /// <summary>
    /// Sets the local position and returns the same object, so it can wrap an Obj() call. z
    /// defaults to 0, and only the camera is given another value.
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A label built with enabled false is skipped by Phone.Show, which lists only enabled Text.
    /// Hidden tutorial lines therefore exist but do not appear until enabled.
    /// </summary>
    static Text Label(string name, GameObject parent, string text, bool enabled = true)
    {
        Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        label.enabled = enabled;
        return label;
    }

    /// <summary>
    /// The sprite is named by the third argument, not by the object. Phone.Show prints it as "Name:
    /// [sprite]".
    /// </summary>
    static Image Picture(string name, GameObject parent, string sprite, bool enabled = true)
    {
        Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = new Sprite(sprite);
        image.enabled = enabled;
        return image;
    }

    /// <summary>
    /// The button's image uses the button's own name as its sprite, so `show` prints, for example,
    /// "PlayButton: [PlayButton]". Listeners are added in the order given, which is the order `tap`
    /// fires them through onClick.
    /// </summary>
    static Button Press(string name, GameObject parent, params UnityAction[] onClick)
    {
        Button button = Picture(name, parent, name).gameObject.AddComponent<Button>();
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Min and max are set before the value, so a start of 4 on a 1 to 10 slider is not held to the
    /// default range. Callers add onValueChanged listeners only after this returns, so the starting
    /// value calls none of them.
    /// </summary>
    static Slider Slide(string name, GameObject parent, float min, float max, float value)
    {
        Slider slider = Ui(name, parent, typeof(Slider)).GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// Phone.Find and Phone.Show skip objects that are not activeInHierarchy. An object passed
    /// here, and all its children, cannot be tapped, slid or shown until something activates it.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Clips are appended to the new Animator. Called with none, as for WinTop, WinBottom and
    /// ComboAnim, the Animator starts with an empty clip list.
    /// </summary>
    static Animator Animate(GameObject go, params AnimatorClip[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.clips.AddRange(clips);
        return animator;
    }

    // An effect that shows itself once and hides at the end of its clip.
    static GameObject OneShot(string name, float length)
    {
        // The effect is a root object whose one clip has a single state named after the effect and
        // lasting `length` seconds (1 for ShieldUp, 0.5 for SonicBoom), with TurnOffAnim as the
        // state's third argument. It is built inactive, so `show` does not list it at first.
        GameObject effect = Obj(name, null, typeof(DeactivateAnim), typeof(SpriteRenderer));
        effect.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        Animate(effect, new AnimatorClip(null, new AnimatorState(name, length, "TurnOffAnim")));
        return Inactive(effect);
    }

    // ---- Loading ----

    static void BuildLoading()
    {
        // The loading screen hangs from one root carrying LoadingUI. Its pictures and fact text
        // are children of that root, and their RectTransforms are handed to LoadingUI.
        GameObject ui = Ui("LoadingUI", null, typeof(LoadingUI));
        LoadingUI loading = ui.GetComponent<LoadingUI>();
        // Must equal the name registered for BuildMainScene in Register, or nothing is found under
        // this name.
        loading.sceneToLoad = "MainScene";
        loading.uiSpeed = 5;
        loading.timeToTylerFacts = 0.5f;
        loading.timeToDaltaBex = 1;
        loading.extraWaitTime = 1;
        // Two entries are added to the list that LoadingUI keeps under this field name.
        loading.tyleyFacts.Add("Fact: the ring has eight shields.");
        loading.tyleyFacts.Add("Fact: good notes build the ring, bad ones break it.");
        // Rect() is the extension defined below, and it returns the picture's RectTransform.
        loading.background = Picture("Background", ui, "LoadingBackground").Rect();
        GameObject facts = Ui("TyleyFacts", ui);
        loading.tyleyFactsRect = facts.GetComponent<RectTransform>();
        loading.tyleyFactsText = Label("TyleyFactsText", facts, "");
        loading.daltaBexRect = Picture("DaltaBex", ui, "DaltaBexLogo").Rect();
        loading.spinner = Picture("Spinner", ui, "Spinner").Rect();

        // The play button is a second root, not a child of LoadingUI. Its LoadingBar is added
        // after the Button and hooked to it, so `tap PlayButton` runs LoadGame.
        GameObject play = Press("PlayButton", null).gameObject;
        LoadingBar bar = play.AddComponent<LoadingBar>();
        play.GetComponent<Button>().onClick.AddListener(bar.LoadGame);
        // The fill picture is a child of the button and starts at 0. Because Phone.Show adds a
        // fill figure below 1, it prints "LoadingBarFill: [LoadingBarFill] fill 0.00".
        bar.loadingBar = Picture("LoadingBarFill", play, "LoadingBarFill");
        bar.loadingBar.fillAmount = 0;
    }

    /// <summary>
    /// Extension on any component, used only on objects built by Ui(), which always carry a
    /// RectTransform.
    /// </summary>
    static RectTransform Rect(this Component c) { return c.GetComponent<RectTransform>(); }

    // ---- MainScene ----

    static void BuildMainScene()
    {
        // Built only on the first MainScene build. Later builds reuse the objects already
        // registered as prefabs.
        if (prefabs == null) prefabs = new Prefabs();

        // The camera sits at z -10 with orthographic size 10, so it sees world y from -10 to 10.
        // Phone.OnScreen reads this through Camera.main, which the MainCamera tag lets it find, at
        // Screen.height / 20 pixels per unit. For example, on a 1920 pixel high screen the Pillar
        // at y -9 shows at pixel y 960 - 9 * 96 = 96.
        GameObject cam = At(Obj("Main Camera", null, typeof(Camera)), 0, 0, -10);
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographicSize = 10;

        Obj("GlobalControl", null, typeof(GlobalControl));

        // Seven managers share one object. Each reference below is fetched from this same object,
        // so moving a component elsewhere breaks those lookups.
        GameObject managers = Obj("GameStateManager", null, typeof(StateManager), typeof(ComboManager), typeof(LifeCounter),
            typeof(WinAnimations), typeof(ComboMeterScript), typeof(GoogleAdTester), typeof(UserControls));
        StateManager state = managers.GetComponent<StateManager>();
        ComboManager combo = managers.GetComponent<ComboManager>();
        UserControls controls = managers.GetComponent<UserControls>();

        GameObject levels = Obj("LevelManager", null, typeof(LevelProgression));
        LevelProgression progression = levels.GetComponent<LevelProgression>();

        GameObject music = Obj("Music", null, typeof(AudioSource), typeof(BackgroundMusic));
        BackgroundMusic backgroundMusic = music.GetComponent<BackgroundMusic>();
        backgroundMusic.backgroundAudio = music.GetComponent<AudioSource>();
        backgroundMusic.suburbSong = new AudioClip("SuburbSong");
        backgroundMusic.citySong = new AudioClip("CitySong");
        backgroundMusic.spaceSong = new AudioClip("SpaceSong");
        backgroundMusic.mainMenuSong = new AudioClip("MainMenuSong");

        GameObject spawn = Obj("SpawnManager", null, typeof(ProjectileManager), typeof(SpawnTool));
        ProjectileManager projectiles = spawn.GetComponent<ProjectileManager>();
        projectiles.projectilePrefabs = prefabs.projectiles;
        // These indices point into the kinds table in Prefabs: 0 is EnemyStraight, 4 is
        // KittyStraight and 12 is ExtraLife. Reordering that table changes which prefab each field
        // holds.
        projectiles.badProjectile = prefabs.projectiles[0];
        projectiles.goodProjectile = prefabs.projectiles[4];
        projectiles.powerupProjectile = prefabs.projectiles[12];
        // The three lists start empty and are not filled here.
        projectiles.powerupProjectileNum = new List<GameObject>();
        projectiles.goodProjectileNum = new List<GameObject>();
        projectiles.badProjectileNum = new List<GameObject>();

        // An empty root that ShieldOrientation uses as shieldParent. StateManager also holds it as
        // fullShield.
        GameObject fullShield = Obj("FullShield", null);
        GameObject shieldManager = Obj("ShieldManager", null, typeof(ShieldController), typeof(ShieldOrientation));
        ShieldController shields = shieldManager.GetComponent<ShieldController>();
        shields.brokenShield = new Sprite("BrokenShield");
        shields.fullShield = new Sprite("FullShield");
        shields.brokenShieldPulse = new Sprite("BrokenShieldPulse");
        shields.fullShieldPulse = new Sprite("FullShieldPulse");
        shields.destroyShield = new Sprite("DestroyShield");
        shields.buildShield = new Sprite("BuildShield");
        ShieldOrientation orientation = shieldManager.GetComponent<ShieldOrientation>();
        orientation.shieldPrefab = prefabs.shield;
        orientation.shieldParent = fullShield;

        // The clips are stored on AudioStorage. The AudioSource beside it gets no clip here, so
        // Phone.Show lists nothing for it until a clip is playing.
        GameObject audio = Obj("AudioCollisions", null, typeof(AudioStorage), typeof(AudioSource));
        AudioStorage sounds = audio.GetComponent<AudioStorage>();
        sounds.goodOnShield = new AudioClip("GoodOnShield");
        sounds.goodOnShield2 = new AudioClip("GoodOnShield2");
        sounds.badOnShield = new AudioClip("BadOnShield");
        sounds.goodOnCenter = new AudioClip("GoodOnCenter");
        sounds.gameOver = new AudioClip("GameOver");
        sounds.powerUp = new AudioClip("PowerUp");
        sounds.revertPower = new AudioClip("RevertPower");

        // The collider is centred at y 9.5 with height 1, so it covers y 9 to 10, the top unit of
        // the camera's 10-unit half height. Its width is 11.25.
        BoxCollider2D uiBar = At(Obj("UIBar", null, typeof(BoxCollider2D)), 0, 9.5f).GetComponent<BoxCollider2D>();
        uiBar.size = new Vector2(11.25f, 1);

        // Built inactive. The JuiceManager's ActivateAnim points at it, and the tutorial holds
        // that same ActivateAnim as innerShieldIndicator.
        GameObject innerShield = Inactive(Obj("InnerShield", null, typeof(SpriteRenderer)));
        innerShield.GetComponent<SpriteRenderer>().sprite = new Sprite("InnerShield");
        GameObject recordBody = Obj("RecordBody", null, typeof(SpriteRenderer));
        recordBody.GetComponent<SpriteRenderer>().sprite = new Sprite("RecordBody");
        GameObject recordOutline = Obj("RecordOutline", null, typeof(SpriteRenderer));
        recordOutline.GetComponent<SpriteRenderer>().sprite = new Sprite("RecordOutline");
        // The JuiceManager ActivateAnim here is separate from the Character's ActivateAnim further
        // down, which targets SonicBoom.
        GameObject juice = Obj("JuiceManager", null, typeof(ScreenShake), typeof(ActivateAnim), typeof(RecordSpin));
        juice.GetComponent<ActivateAnim>().anim = innerShield;
        RecordSpin spin = juice.GetComponent<RecordSpin>();
        spin.recordBody = recordBody;
        spin.recordOutline = recordOutline;
        spin.rotationSpeed = 20;
        spin.rotationSize = 30;

        GameObject clearEffect = Obj("ScreenClearEffect", null, typeof(ParticleSystem));
        GameObject freezeEffect = Obj("FreezeEffect", null, typeof(ParticleSystem));
        // The two particle objects are left active at the root and passed by reference to
        // ProjectileAnimations.
        ProjectileAnimations effects = Obj("ProjectileAnimManager", null, typeof(ProjectileAnimations)).GetComponent<ProjectileAnimations>();
        effects.ScreenClearActive = clearEffect;
        effects.FreezeActive = freezeEffect;

        // Animators with no clips, made only so that the objects carry an Animator.
        Animate(Obj("WinTop", null));
        Animate(Obj("WinBottom", null));
        GameObject comboAnim = Obj("ComboAnim", null);
        Animate(comboAnim);
        // A root image whose fill starts at 0. ComboManager receives it as comboMeter.
        Image comboMeter = Picture("ComboMeter", null, "ComboMeter");
        comboMeter.fillAmount = 0;

        GameObject shieldUp = OneShot("ShieldUp", 1f);
        GameObject shieldDown = OneShot("ShieldDown", 1f);
        GameObject sonicBoom = OneShot("SonicBoom", 0.5f);
        GameObject loseZap = Inactive(Obj("LoseZap", null, typeof(SpriteRenderer)));
        loseZap.GetComponent<SpriteRenderer>().sprite = new Sprite("LoseZap");
        // The pulse targets its own object and uses the same speed (2) and growth (0.1) on both
        // axes.
        GameObject center = Obj("Center", null, typeof(SpriteRenderer), typeof(PulseEffect));
        center.GetComponent<SpriteRenderer>().sprite = new Sprite("Heart");
        PulseEffect pulse = center.GetComponent<PulseEffect>();
        pulse.pulseObj = center;
        pulse.pulseSpeedX = pulse.pulseSpeedY = 2;
        pulse.growthSizeX = pulse.growthSizeY = 0.1f;

        GoogleAdTester ads = managers.GetComponent<GoogleAdTester>();
        // The ad menu is a root UI object left active. Its only button calls
        // ads.ShowRewardedVideo, and StateManager holds the menu as adMenu.
        GameObject adMenu = Ui("AdMenu", null);
        Press("WatchAdButton", adMenu, ads.ShowRewardedVideo);

        GameObject character = Obj("Character", null, typeof(CharacterAnimations), typeof(ScreenShake), typeof(ActivateAnim), typeof(SpriteRenderer));
        character.GetComponent<SpriteRenderer>().sprite = new Sprite("Tylee");
        // BassDrop chains three 0.5 second states, 1.5 seconds in all, with TurnOnAnim on the
        // last. Death lasts 1.5 seconds and GetShield lasts 0.3 seconds.
        Animate(character,
            new AnimatorClip("BassDrop", new AnimatorState("BassDropAnim1", 0.5f), new AnimatorState("BassDropAnim2", 0.5f),
                new AnimatorState("BassDropAnim3", 0.5f, "TurnOnAnim")),
            new AnimatorClip("Death", new AnimatorState("Death", 1.5f)),
            new AnimatorClip("GetShield", new AnimatorState("GetShield", 0.3f)));
        ActivateAnim boom = character.GetComponent<ActivateAnim>();
        boom.anim = sonicBoom;
        CharacterAnimations characterAnimations = character.GetComponent<CharacterAnimations>();
        // The pillar starts at (0, -9), the same point as PillarPoint0 below.
        GameObject pillar = At(Obj("Pillar", null, typeof(SpriteRenderer)), 0, -9);
        pillar.GetComponent<SpriteRenderer>().sprite = new Sprite("Pillar");

        // UI root: backgrounds, title, menus, windows
        GameObject uiRoot = Ui("UIManager", null, typeof(BackgroundController), typeof(MenuUI));
        BackgroundController background = uiRoot.GetComponent<BackgroundController>();
        // The holder is a child of UIManager at local position (834, 4121). Every background layer
        // is placed under it.
        GameObject holder = At(Obj("Backgrounds", uiRoot), 834, 4121);
        background.backgroundHolder = holder;
        for (int i = 0; i < Layers.Length; i++)
        {
            // Each layer's sprite has the same name as the layer.
            GameObject layer = Obj(Layers[i], holder, typeof(SpriteRenderer));
            layer.GetComponent<SpriteRenderer>().sprite = new Sprite(Layers[i]);
            // Only the Space layer gets the planet and nebula controller.
            if (Layers[i] == "Space") BuildSpace(layer);
            // Runs after BuildSpace, so Space's children exist before the layer is switched off.
            layer.SetActive(i >= Layers.Length - 2);
        }
        background.character = character.transform;
        background.pillar = pillar.transform;
        // Four waypoints as x, y pairs, each a root object, so the local positions set by At() are
        // world positions.
        float[][] path = { new[] { -3f, -8f }, new[] { 3f, -8f }, new[] { 0f, -8f }, new[] { 0f, 0f } };
        for (int i = 0; i < path.Length; i++)
            background.path.Add(At(Obj("PathPoint" + i, null), path[i][0], path[i][1]).transform);
        // The pillar path runs from (0, -9), matching the pillar's start, to (0, -1).
        background.pillarPath.Add(At(Obj("PillarPoint0", null), 0, -9).transform);
        background.pillarPath.Add(At(Obj("PillarPoint1", null), 0, -1).transform);
        // The character starts at the first waypoint, (-3, -8, 0).
        character.transform.position = background.path[0].position;

        MenuUI menu = uiRoot.GetComponent<MenuUI>();
        menu.uiSpeed = 5;
        menu.waveInfoBoxLength = 2;
        menu.handSinMag = 0.01f;
        menu.handSinFreq = 2;
        menu.stateManager = state;
        menu.levelProg = progression;
        menu.spawnmanager = spawn;
        menu.windowPrefab = prefabs.window;
        // The window contents are held in this order: game over, retreat, shop, settings.
        menu.windowContent.AddRange(new[] { prefabs.gameOver, prefabs.retreat, prefabs.shop, prefabs.settings });
        menu.pancakeButtonPancakeSprite = new Sprite("PancakeIcon");
        menu.pancakeButtonCloseSprite = new Sprite("CloseIcon");
        menu.pancakeButtonPauseSprite = new Sprite("PauseIcon");
        menu.pancakeButtonPlaySprite = new Sprite("PlayIcon");

        GameObject title = Ui("Title", uiRoot);
        menu.titleMoveRect = title.GetComponent<RectTransform>();
        Label("TitleText", title, "Tap start to play");
        GameObject startHolder = Ui("StartButtonHolder", title);
        menu.startButton = startHolder;
        // StartButton fires menu.startGame first and background.StartAnimButton second.
        menu.titleStartButton = Press("StartButton", startHolder, menu.startGame, background.StartAnimButton).gameObject;
        menu.startHand = Picture("StartHand", uiRoot, "Hand").Rect();

        // The button's own image uses the sprite "PancakeButton", and the child PancakeButtonIcon
        // starts as "PancakeIcon", so `show` prints two lines for it.
        GameObject pancakeButton = Press("PancakeButton", uiRoot, menu.UpdatePancakeMenu).gameObject;
        menu.pancakeButtonRect = pancakeButton.GetComponent<RectTransform>();
        menu.pancakeButtonIcon = Picture("PancakeButtonIcon", pancakeButton, "PancakeIcon");
        menu.pancakeButtonInsideTransform = Ui("PancakeButtonInside", pancakeButton).transform;

        GameObject pancakeMenu = Ui("PancakeMenu", uiRoot);
        menu.pancakeMenuRect = pancakeMenu.GetComponent<RectTransform>();
        menu.pancakeMenuText = Label("PancakeMenuTitle", pancakeMenu, "Menu");
        GameObject menuPanel = Ui("MenuPanel", pancakeMenu);
        menu.pancakeMenuMenusMenu = menuPanel;
        Press("ShopButton", menuPanel, () => menu.OpenWindow("Shop"));
        Press("SettingsButton", menuPanel, () => menu.OpenWindow("Settings"));
        // The pause panel starts inactive. Its buttons and SensSlider cannot be tapped or slid
        // until something activates it, and until then `tap PauseRestart` reports that no active
        // Button has that name.
        GameObject pausePanel = Inactive(Ui("PausePanel", pancakeMenu));
        menu.pancakeMenuMenusPause = pausePanel;
        menu.pancakeMenuPauseWaveText = Label("PauseWaveText", pausePanel, "");
        Press("PauseRestart", pausePanel, menu.Restart);
        Press("PauseHome", pausePanel, menu.BackToMenu);
        // Range 1 to 10, starting at 4. UpdateSensitivity is hooked only afterwards, and the
        // slider is also handed to UserControls.
        Slider sensSlider = Slide("SensSlider", pausePanel, 1, 10, 4);
        sensSlider.onValueChanged.AddListener(controls.UpdateSensitivity);
        controls.sensSlider = sensSlider;

        GameObject waveBox = Ui("WaveInfoBox", uiRoot);
        menu.waveInfoBoxRect = waveBox.GetComponent<RectTransform>();
        menu.waveInfoNewText = Label("WaveInfoNew", waveBox, "");
        // Each wave line is stored both as its Text and as its GameObject.
        menu.waveInfoNew = menu.waveInfoNewText.gameObject;
        menu.waveInfoUpText = Label("WaveInfoUp", waveBox, "");
        menu.waveInfoUp = menu.waveInfoUpText.gameObject;

        // Tutorial
        TutorialManager tutorial = Obj("TutorialManager", null, typeof(TutorialManager)).GetComponent<TutorialManager>();
        // The panel hangs under TutorialManager and stays active. Most of its pictures and labels
        // are built disabled, so `show` hides them until they are enabled, while the hand is
        // hidden by deactivating its object instead.
        GameObject panel = Ui("Tutorial", tutorial.gameObject);
        tutorial.tutorial = panel;
        tutorial.regularLeft = Picture("RegularLeft", panel, "SwipeLeft", false);
        tutorial.regularRight = Picture("RegularRight", panel, "SwipeRight", false);
        tutorial.hand = Inactive(Picture("TutorialHand", panel, "Hand").gameObject);
        tutorial.speech_bubble = Picture("SpeechBubble", panel, "SpeechBubble", false);
        tutorial.regControlsText = Label("RegControlsText", panel, "Swipe around the ring to turn the shields.", false);
        tutorial.blockBadText = Label("BlockBadText", panel, "Block the bad ones with a shield.", false);
        tutorial.getGoodText = Label("GetGoodText", panel, "Let the good ones through a gap.", false);
        tutorial.ShieldPowerupText = Label("ShieldPowerupText", panel, "Catch the extra life.", false);
        tutorial.ClearScreenPowerupText = Label("ClearScreenPowerupText", panel, "Catch the clear screen.", false);
        tutorial.SlowPowerupText = Label("SlowPowerupText", panel, "Catch the freeze.", false);
        tutorial.deadMessage = Label("DeadMessage", panel, "A bad one got through! Try again.", false);
        tutorial.comboText = Label("ComboText", panel, "Full combo!", false);
        tutorial.comboNotFullText = Label("ComboNotFullText", panel, "Six good ones in a row fill the combo.", false);
        tutorial.Shop = Label("ShopText", panel, "Spend notes in the shop.", false);
        tutorial.fullRing = Label("FullRingText", panel, "Fill the ring to win a wave. Press start!", false);
        GameObject buttonHost = Ui("ButtonHost", tutorial.gameObject);
        tutorial.buttonHost = buttonHost;
        // Both buttons share ButtonHost, which is passed to the tutorial as buttonHost.
        tutorial.nextButton = Press("NextButton", buttonHost, tutorial.NextClicked);
        tutorial.startButton = Press("TutorialStartButton", buttonHost, tutorial.StartGame);
        tutorial.spawn_manager = spawn;
        tutorial.shieldController = shields;
        tutorial.stateManager = state;
        tutorial.comboManager = combo;
        tutorial.innerShieldIndicator = juice.GetComponent<ActivateAnim>();
        tutorial.lifeCounter = managers.GetComponent<LifeCounter>();

        // Independent of the references set below, it needs only the progression and projectile
        // managers.
        BuildBalanceTool(progression, projectiles);

        // References between the managers
        state.levelProgression = progression;
        state.shieldController = shields;
        state.projectileManager = projectiles;
        state.lifeCounter = managers.GetComponent<LifeCounter>();
        state.adScript = ads;
        state.tutorial = tutorial;
        state.characterAnimations = characterAnimations;
        state.winAnim = managers.GetComponent<WinAnimations>();
        state.menuUI = menu;
        state.sonicBoom = boom;
        state.adMenu = adMenu;
        state.loseZap = loseZap;
        state.fullShield = fullShield;
        state.centerObject = center;
        state.backgroundMovement = true;
        combo.comboMeter = comboMeter;
        combo.shieldUp = shieldUp;
        combo.shieldDown = shieldDown;
        // Reuses the LifeCounter stored in state a few lines up, so this line must stay after that
        // assignment.
        combo.lifeCounter = state.lifeCounter;
        combo.animations = managers.GetComponent<ComboMeterScript>();
        combo.comboAnim = comboAnim;
        progression.backgroundMusic = backgroundMusic;
        progression.characterAnimations = characterAnimations;
        progression.stateManager = state;
    }

    static void BuildSpace(GameObject layer)
    {
        // Storage holds three planet sprites and two nebula sprites, while only two planet
        // pictures and one nebula picture are placed.
        SpaceStorage storage = layer.AddComponent<SpaceStorage>();
        storage.planetSprites = new[] { new Sprite("Planet1"), new Sprite("Planet2"), new Sprite("Planet3") };
        storage.nebulaSprites = new[] { new Sprite("Nebula1"), new Sprite("Nebula2") };
        SpaceController space = layer.AddComponent<SpaceController>();
        space.spaceStorage = storage;
        // Both planet pictures share the name "Planet". `tap` would need the index argument to
        // pick the second one.
        space.planets = new[] { Picture("Planet", layer, "Planet1"), Picture("Planet", layer, "Planet2") };
        space.nebulas = new[] { Picture("Nebula", layer, "Nebula1") };
        // World positions are set directly: planet 0 at y 0 and planet 1 at y 10.
        for (int i = 0; i < space.planets.Length; i++) space.planets[i].transform.position = new Vector3(0, 10 * i, 0);
    }

    /// <summary>
    /// Builds a root panel of tuning controls. `type Speed 5` in Phone finds the object named Speed
    /// and writes "5" into the InputField beneath it.
    /// </summary>
    static void BuildBalanceTool(LevelProgression progression, ProjectileManager projectiles)
    {
        GameObject panel = Ui("BalanceTool", null, typeof(BalanceTool), typeof(UpdateSpeedFreq));
        // Each field is a child called Input under a named holder. Phone's type command searches
        // the children of that holder, so the holder's name is the command's target.
        Ui("Input", Ui("Speed", panel), typeof(InputField)).GetComponent<InputField>().text = "4";
        Ui("Input", Ui("Frequency", panel), typeof(InputField)).GetComponent<InputField>().text = "1.2";
        // Each chance gets a holder, a slider named with a "Slider" suffix, such as
        // "ZigZagSlider", ranging from 0 to 100 and starting at 0, and a "Value" label on the
        // slider carrying ValueScript.
        foreach (string chance in new[] { "ZigZag", "Straight", "Arc", "Egyptian", "Random", "Adjacent", "Triad" })
        {
            Slider slider = Slide(chance + "Slider", Ui(chance, panel), 0, 100, 0);
            Label("Value", slider.gameObject, "0").gameObject.AddComponent<ValueScript>();
        }
        Label("Status", panel, "");
        // The restart button calls the BalanceTool on the same panel.
        Press("BalanceRestart", panel, panel.GetComponent<BalanceTool>().RestartClick);

        UpdateSpeedFreq tuning = panel.GetComponent<UpdateSpeedFreq>();
        tuning.levelProgression = progression;
        tuning.projectileManager = projectiles;
        // Titles, names, ranges and calls are matched by index across four entries, so all four
        // arrays and the loop bound of 4 must stay the same length.
        tuning.titles = new[] { "Speed: ", "Speed step: ", "Spawn time: ", "Spawn time step: " };
        string[] names = { "SpeedSlider", "SpeedStepSlider", "SpawnTimeSlider", "SpawnTimeStepSlider" };
        // Each entry is min, max, start. For example, spawn time runs from 0.1 to 5 and starts at
        // 1.2, and spawn time step runs from -0.1 to 0 and starts at -0.005.
        float[][] ranges = { new[] { 0f, 20f, 4f }, new[] { 0f, 2f, 0.5f }, new[] { 0.1f, 5f, 1.2f }, new[] { -0.1f, 0f, -0.005f } };
        UnityAction[] calls = { tuning.UpdateCurrentSpeed, tuning.UpdateIncreaseSpeed, tuning.UpdateCurrentSpawnTimer, tuning.UpdateDecreaseSpawnTimer };
        tuning.sliders = new Slider[4];
        tuning.sliderTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            tuning.sliders[i] = Slide(names[i], panel, ranges[i][0], ranges[i][1], ranges[i][2]);
            // The listener is added after Slide has set the start value, so building the slider
            // calls no tuning method.
            tuning.sliders[i].onValueChanged.AddListener(calls[i]);
            // The label starts as the title followed by the start value, for example "Speed: 4".
            tuning.sliderTexts[i] = Label(names[i] + "Label", panel, tuning.titles[i] + ranges[i][2]);
        }
    }

    // ---- Prefabs (built once, in no scene) ----

    sealed class Prefabs
    {
        /// <summary>
        /// The table in the constructor fills this array in order. MainScene reads fixed indices
        /// from it.
        /// </summary>
        public readonly GameObject[] projectiles;
        public readonly GameObject shield;
        public readonly GameObject window;
        public readonly GameObject gameOver;
        public readonly GameObject retreat;
        public readonly GameObject shop;
        public readonly GameObject settings;

        public Prefabs()
        {
            (string, string)[] kinds =
            {
                ("EnemyStraight", "ProjectileBad"), ("EnemyEgyptian", "ProjectileBad"), ("EnemyArc", "ProjectileBad"),
                ("EnemyZigZag", "ProjectileBad"), ("KittyStraight", "ProjectileGood"), ("KittyEgyptian", "ProjectileGood"),
                ("KittyArc", "ProjectileGood"), ("KittyZigZag", "ProjectileGood"), ("EnemySwirly", "ProjectileBad"),
                ("KittySwirly", "ProjectileGood"), ("Coin", "TestCoinPower"), ("EnemyJump", "ProjectileBad"),
                ("ExtraLife", "TestExtraLife"), ("ScreenClear", "TestClearScreen"), ("Freeze", "TestFreezeProjectiles"),
            };
            projectiles = new GameObject[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                // Every projectile gets the same six components and a collider radius of 0.4. Only
                // the name, tag and sprite differ.
                GameObject projectile = Obj(kinds[i].Item1, null, typeof(SpriteRenderer), typeof(CircleCollider2D),
                    typeof(ProjectileMovement), typeof(Collision), typeof(TrailRenderer), typeof(TrailScript));
                projectile.tag = kinds[i].Item2;
                projectile.GetComponent<SpriteRenderer>().sprite = new Sprite(kinds[i].Item1);
                projectile.GetComponent<CircleCollider2D>().radius = 0.4f;
                projectiles[i] = Done(projectile);
            }

            // The shield's collider radius is 1.25. Its Destroy clip is one 0.3 second state whose
            // third argument is DisableShield.
            shield = Obj("Shield", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Collision));
            shield.tag = "Shield";
            shield.GetComponent<SpriteRenderer>().sprite = new Sprite("FullShield");
            shield.GetComponent<CircleCollider2D>().radius = 1.25f;
            Animate(shield, new AnimatorClip("Destroy", new AnimatorState("Destroy", 0.3f, "DisableShield")));
            // A child collider of radius 0.8 set 1.2 units below the shield's centre, with its own
            // tag.
            GameObject hidden = At(Obj("HiddenShieldCollider", shield, typeof(CircleCollider2D)), 0, -1.2f);
            hidden.tag = "HiddenShieldCollider";
            hidden.GetComponent<CircleCollider2D>().radius = 0.8f;
            Obj("Sparks", shield, typeof(ParticleSystem), typeof(SparkSystem));
            Done(shield);

            window = Ui("Window", null, typeof(WindowController));
            WindowController controller = window.GetComponent<WindowController>();
            Label("Header", window, "");
            // The close button's image sprite is "CloseButton", and its child CloseIcon picture is
            // handed to the controller separately.
            Button close = Press("CloseButton", window, controller.Close);
            controller.windowCloseIcon = Picture("CloseIcon", close.gameObject, "CloseIcon");
            controller.restartIcon = new Sprite("RestartIcon");
            controller.windowNoteDisplay = Ui("NoteDisplay", window);
            controller.windowNoteDisplayText = Label("NoteText", controller.windowNoteDisplay, "");
            GameObject scroll = Ui("ScrollView", window, typeof(ScrollRect));
            controller.scrollRect = scroll.GetComponent<ScrollRect>();
            controller.windowContentArea = Ui("ContentArea", scroll);
            Done(window);

            gameOver = Ui("Game Over", null, typeof(GameOverController));
            GameOverController over = gameOver.GetComponent<GameOverController>();
            over.waveText = Label("WaveText", gameOver, "");
            over.noteText = Label("NoteText", gameOver, "Game over");
            // The prefixes keep these names apart from the Retreat buttons, so `tap` reaches each
            // one without an index.
            Press("GameOverRestart", gameOver, over.Restart);
            Press("GameOverHome", gameOver, over.Home);
            Press("GameOverShop", gameOver, over.Shop);
            Done(gameOver);

            retreat = Ui("Retreat", null, typeof(EndGameController));
            EndGameController end = retreat.GetComponent<EndGameController>();
            end.waveText = Label("WaveText", retreat, "");
            end.noteText = Label("NoteText", retreat, "");
            Press("RetreatRestart", retreat, end.Restart);
            Press("RetreatHome", retreat, end.Home);
            Press("RetreatShop", retreat, end.Shop);
            Done(retreat);

            shop = BuildShop();

            settings = Ui("Settings", null);
            // The mute button is given an Image with no sprite set here. Its Button is added
            // afterwards and hooked to UpdateMute.
            GameObject mute = Ui("MuteButton", settings, typeof(Image), typeof(MuteController));
            MuteController muteController = mute.GetComponent<MuteController>();
            muteController.mutedSprite = new Sprite("Muted");
            muteController.unmutedSprite = new Sprite("Unmuted");
            mute.AddComponent<Button>().onClick.AddListener(muteController.UpdateMute);
            // The settings slider shares the 1 to 10 range and start of 4 with SensSlider but has
            // a different name. The label is a child of the slider and starts empty.
            Slider sensitivity = Slide("SensitivitySlider", settings, 1, 10, 4);
            SensitivityController sensitivityController = sensitivity.gameObject.AddComponent<SensitivityController>();
            sensitivityController.sensitivitySlider = sensitivity;
            sensitivityController.sensitivitySliderText = Label("SensitivityText", sensitivity.gameObject, "");
            sensitivity.onValueChanged.AddListener(sensitivityController.UpdateSlider);
            // Press adds no listener here. The DeleteController is added afterwards and its Nuke
            // becomes the only listener.
            GameObject delete = Press("DeleteButton", settings).gameObject;
            delete.GetComponent<Button>().onClick.AddListener(delete.AddComponent<DeleteController>().Nuke);
            Done(settings);

            // Each background name is also registered as a resource under that name, as a prefab
            // carrying only a SpriteRenderer.
            foreach (string layer in Layers) Engine.AddResource(layer, Done(Obj(layer, null, typeof(SpriteRenderer))));
        }

        static GameObject BuildShop()
        {
            // The header and upgrade row are made before the shop root and turned into prefabs
            // through Done() when handed to ShopController.
            GameObject header = Ui("HeaderRow", null, typeof(HeaderController));
            Label("HeaderText", header, "");
            GameObject row = Ui("UpgradeRow", null, typeof(UpgradeController));
            UpgradeController upgrade = row.GetComponent<UpgradeController>();
            upgrade.headerText = Label("Name", row, "");
            upgrade.iconUI = Picture("Icon", row, "UpgradeIcon");
            upgrade.stateText = Label("State", row, "");
            upgrade.costText = Label("Cost", row, "");
            row.AddComponent<Button>().onClick.AddListener(upgrade.Upgrade);

            GameObject content = Ui("Shop", null, typeof(ShopController));
            ShopController shopController = content.GetComponent<ShopController>();
            // Only anchorMax is set, to (1, 1).
            content.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            shopController.headerPrefab = Done(header);
            shopController.upgradePrefab = Done(row);
            shopController.headerSize = 0.1f;
            shopController.upgradeSize = 0.2f;
            shopController.offset = 0.02f;
            shopController.bottomOffset = 0.05f;
            ShopHeader notes = ScriptableObject.CreateInstance<ShopHeader>();
            notes.optionName = "Notes";
            // The shop lists the Notes header first and then the three upgrades, in the order they
            // are added.
            shopController.options.Add(notes);
            // Each upgrade gets three values and three level names but only two costs.
            shopController.options.Add(Upgrade("Multiplier", "shopUpgradeCredits", new[] { 1f, 2f, 3f }, new[] { 10, 25 }, "x1", "x2", "x3"));
            shopController.options.Add(Upgrade("Shields", "shopUpgradeShields", new[] { 0f, 1f, 2f }, new[] { 15, 40 }, "None", "One", "Two"));
            shopController.options.Add(Upgrade("Charge", "shopUpgradeCharge", new[] { 6f, 5f, 4f }, new[] { 10, 30 }, "Six", "Five", "Four"));
            return Done(content);
        }

        static ShopUpgrade Upgrade(string name, string pref, float[] values, int[] costs, params string[] levelNames)
        {
            ShopUpgrade upgrade = ScriptableObject.CreateInstance<ShopUpgrade>();
            upgrade.optionName = name;
            upgrade.playPrefRef = pref;
            // The icon sprite is named after the option, for example "MultiplierIcon".
            upgrade.upgradeIcon = new Sprite(name + "Icon");
            upgrade.upgradeValues.AddRange(values);
            upgrade.upgradeCosts.AddRange(costs);
            upgrade.upgradeNames.AddRange(levelNames);
            return upgrade;
        }

        static GameObject Done(GameObject prefab)
        {
            // Registers the object with the engine as a prefab and returns it unchanged, so the
            // call can wrap any builder expression.
            Engine.MakePrefab(prefab);
            return prefab;
        }
    }
}
