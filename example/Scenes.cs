// The scenes the host builds in code: objects, components and inspector fields. Clips, sprites and
// materials are named blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// Builds the three scenes in code. Engine.LoadScene runs a builder with loading set and only
/// afterwards wakes the active root objects, so fields set here are in place by then; objects left
/// inactive, with everything under them, wake only when they are activated later.
/// </summary>
static class Scenes
{
    internal static void Register()
    {
        Engine.s_Scenes["city"] = City;
        Engine.s_Scenes["gems"] = Gems;
        Engine.s_Scenes["endlevel"] = EndLevel;
    }

    static void City()
    {
        var gm = Make("GameManager", null, 0, 0, 0).AddComponent<GameManager>();
        gm.m_RotationSpeed = 40;
        gm.m_DecrementSpeed = 0.1f;
        var music = Make("MusicManager", null, 0, 0, 0);
        music.AddComponent<AudioSource>();
        var mm = music.AddComponent<MusicManager>();
        mm.m_SFX = new[] { Clip("tap"), Clip("crash"), Clip("click"), Clip("tick"), Clip("hover") };
        mm.m_Music = new[] { Clip("menu"), Clip("game") };

        // GameManager's camera start pose.
        var camera = Make("Main Camera", null, 517.67f, 45.474f, 187.78f);
        // The tag and the Camera make this the object Camera.main returns, so the mouse and click
        // commands project through it.
        camera.tag = "MainCamera";
        camera.transform.localEulerAngles = new Vector3(0, -51.99f, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        gm.m_Camera = camera.transform;

        gm.m_Terrain = Make("Terrain", null, 0, 0, 0).transform;
        var prefabs = Make("Prefabs", null, 0, 0, 0);
        // The inactive parent keeps the prefabs out of frames, wakes and show output; Engine's
        // clone copies each object's own active flag, so a clone placed under an active parent is
        // active and wakes.
        prefabs.SetActive(false);
        gm.m_CityPrefabs = new GameObject[5];
        for (int i = 0; i < 5; i++)
            gm.m_CityPrefabs[i] = Show(Make("City" + (i + 1), prefabs.transform, 760, 40, 300), "city" + (i + 1));

        gm.m_Wave = Show(Make("Wave", null, 910, 25, 163), "wave").transform;
        gm.m_Wave.localScale = new Vector3(25, .1f, .1f);
        gm.m_BigOcean = Show(Make("BigOcean", null, 800, 20, 200), "ocean");
        // Each Show call makes its own material, so the two oceans share a material name but not a
        // Material object.
        gm.m_SmallerOcean = Show(Make("SmallerOcean", null, 800, 25, 200), "ocean");

        var canvas = Make("GameplayCanvas", null, 0, 0, 0);
        gm.m_GameplayCanvas = canvas;
        gm.m_GPAnim = canvas.AddComponent<Animator>();
        gm.m_WaveChargeBar = Make("WaveChargeBar", canvas.transform, 0, 0, 0).AddComponent<Slider>();
        gm.m_CityHealthBar = Make("CityHealthBar", canvas.transform, 0, 0, 0).AddComponent<Slider>();
        gm.m_CityHealthText = Label("CityHealthText", canvas.transform);
        gm.m_TimerText = Label("TimerText", canvas.transform);
        gm.m_GameText = Label("GameText", canvas.transform);
        gm.m_AttemptText = Label("AttemptText", canvas.transform);

        // Menu, store and newspaper stand in front of the camera; their items are on layer 8.
        var menu = Make("Menu", camera.transform, 0, 0, 5);
        gm.m_Menu = menu;
        var mainMenu = menu.AddComponent<MainMenuManager>();
        mainMenu.m_GM = gm;
        mainMenu.m_Logo = Make("Logo", menu.transform, 0, 2, 0).AddComponent<SpriteRenderer>();
        // The items are stacked 0.75 apart: 1, 0.25 and -0.5 for the first set, -1.25 and -2 for
        // the second, all 5 units ahead of the camera.
        mainMenu.m_FirstMenuItems = new[] { MenuItem("PlayButton", menu, 1), MenuItem("StoreButton", menu, 0.25f), MenuItem("OptionButton", menu, -0.5f) };
        mainMenu.m_SecondMenuItems = new[] { MenuItem("ResetButton", menu, -1.25f), MenuItem("BackButton", menu, -2) };

        gm.m_StoreCanvas = Make("StoreCanvas", null, 0, 0, 0);
        // Four units ahead of the camera, closer than the menu at five; the newspaper sits at
        // three.
        var store = Make("Store", camera.transform, 0, 0, 4);
        gm.m_Store = store;
        store.AddComponent<Animator>();
        var storeManager = store.AddComponent<StoreManager>();
        storeManager.m_GM = gm;
        storeManager.m_CurrentMoney = Label("CurrentMoney", gm.m_StoreCanvas.transform);
        storeManager.m_LevelUnlockMaterials = new[] { Mat("locked"), Mat("unlocked") };
        storeManager.m_ButtonMaterials = new[] { Mat("raised"), Mat("pressed"), Mat("greyed"), Mat("maxed") };
        string[] upgrades = { "MoreTries", "MaxDamage", "MorePerClick", "MoreTime", "EarnMore" };
        storeManager.m_StoreButtons = new StoreButton[upgrades.Length];
        for (int i = 0; i < upgrades.Length; i++)
        {
            // Buttons are 1.5 apart: -3 + 1.5 i gives x = -3, -1.5, 0, 1.5 and 3 for the five
            // upgrades.
            var button = Make(upgrades[i], store.transform, -3 + 1.5f * i, -1, 0.144f);
            button.AddComponent<MeshRenderer>();
            // The collider gives the mouse and click commands a centre to aim at and a target for
            // rays.
            Box(button, 1, 1, 0.1f);
            for (int tier = 0; tier < 4; tier++)
                Make(upgrades[i] + "Tier" + (tier + 1), button.transform, -0.375f + 0.25f * tier, 0.6f, 0).AddComponent<MeshRenderer>();
            var storeButton = button.AddComponent<StoreButton>();
            storeButton.m_UpgradeName = upgrades[i];
            storeButton.m_PriceTag = Make(upgrades[i] + "Price", button.transform, 0, -0.7f, 0).AddComponent<TextMesh>();
            storeManager.m_StoreButtons[i] = storeButton;
        }
        // Deactivated only after its buttons exist: while loading this wakes nothing, and the
        // load's wake pass skips the store and all its children.
        store.SetActive(false);

        var paper = Make("NewsPaper", camera.transform, 0, 0, 3);
        paper.AddComponent<Animator>();
        var levelOver = paper.AddComponent<LevelOverManager>();
        gm.m_NewsPaper = levelOver;
        levelOver.m_GM = gm;
        levelOver.m_TitleText = Make("TitleText", paper.transform, 0, 2.2f, 0).AddComponent<TextMesh>();
        levelOver.m_DamageText = Make("DamageText", paper.transform, 0, 1.6f, 0).AddComponent<TextMesh>();
        gm.m_NewsPicture = Show(Make("NewsPicture", paper.transform, 0, 0, 0), "newspaper").GetComponent<MeshRenderer>();
        // Home, store and play-again buttons at x -2, 0 and 2, below the paper's centre.
        levelOver.m_Buttons = new[] { PaperButton("HomeButton", paper, -2), PaperButton("StoreButton", paper, 0), PaperButton("PlayAgainButton", paper, 2) };
        paper.SetActive(false);
    }

    static void Gems()
    {
        // A 20 by 20 floor centred 0.5 down with height 1, so its top face lies at y 0.
        Box(Show(Make("Floor", null, 0, -0.5f, 0), "floor"), 20, 1, 20);
        var prefabs = Make("Prefabs", null, 0, 0, 0);
        prefabs.SetActive(false);
        var wave = Show(Make("Wave", prefabs.transform, 0, 0, 0), "wave");
        wave.AddComponent<WaveController>();
        Make("Torus", wave.transform, 0, 0, 0).AddComponent<Animator>();

        // The pad's trigger reaches 1 above the floor, so a falling player meets it in the air.
        var pad = Show(Make("Pad", null, 0, 0, 0), "pad");
        var padBox = Box(pad, 3, 1, 3);
        padBox.center = new Vector3(0, 0.5f, 0);
        padBox.isTrigger = true;
        var diamondUp = pad.AddComponent<DiamondUp>();
        diamondUp.ray = 0.4f;
        diamondUp.wave = wave.transform;
        diamondUp.swoosh = Clip("swoosh");
        diamondUp.ps = Make("Particles", pad.transform, 0, 0.5f, 0).AddComponent<ParticleSystem>();
        // Three gems tagged Coin under the inactive Prefabs parent, each with a Rigidbody, a 0.2
        // box and the gem clip, handed to the pad in order.
        for (int i = 0; i < 3; i++)
        {
            var gem = Show(Make("Gem" + (i + 1), prefabs.transform, 0, 0, 0), "gem");
            gem.tag = "Coin";
            diamondUp.diamonds[i] = gem.AddComponent<Rigidbody>();
            Box(gem, 0.2f, 0.2f, 0.2f);
            gem.AddComponent<DiamondCollision>().mp3c = Clip("gem");
        }

        // One clip object, shared by both players.
        var boing = Clip("boing");
        Player("P1", 1, 0, boing);
        Player("P2", 2, 4, boing);

        var timer = Make("Timer", null, 0, 0, 0).AddComponent<Timer>();
        timer.timerStartat = 60;
        timer.Endtime = 0;
        timer.CountDownTimer = true;
        timer.NormalTimer = false;
        timer.timerStyle = new GUIStyle();

        Show(Make("Glass", null, 0, 1, 5), "glass").AddComponent<alphaCTRL>().alpha = 0.5f;

        // Both cameras pitch down 45 degrees onto the origin: A from 10 back along z facing +z, B
        // from 10 along x turned -90 to face -x. Both are tagged MainCamera, and with B inactive
        // Camera.main returns A.
        var cameraA = GemsCamera("Camera A", 0, 10, -10, 0);
        var cameraB = GemsCamera("Camera B", 10, 10, 0, -90);
        cameraB.SetActive(false);
        var cameraSwitch = Make("CameraSwitch", null, 0, 0, 0).AddComponent<CameraSwitch>();
        cameraSwitch.objects = new[] { cameraA, cameraB };
        cameraSwitch.text = Label("CameraLabel", null);

        Make("LevelReset", null, 0, 0, 0).AddComponent<LevelReset>();
        Show(Make("Target", null, 0, 0, 3), "target").AddComponent<PlaceTargetWithMouse>();

        var menuUI = Make("MenuUI", prefabs.transform, 0, 0, 0);
        menuUI.AddComponent<SceneAndURLLoader>();
        Make("PauseMenu", menuUI.transform, 0, 0, 0).AddComponent<PauseMenu>();
        // Given the menu object that was built under the inactive Prefabs parent.
        Make("MenuSceneLoader", null, 0, 0, 0).AddComponent<MenuSceneLoader>().menuUI = menuUI;
    }

    static void EndLevel()
    {
        var end = Make("EndText", null, 0, 0, 0);
        end.AddComponent<Text>();
        end.AddComponent<EndScript>();
    }

    /// <summary>
    /// Builds one player at x: tag, physics, scripts and a score label; the number goes as an int
    /// to NanoMovement and ScoreScript but as a string to CustomPlayerController.
    /// </summary>
    static void Player(string name, int number, float x, AudioClip boing)
    {
        var player = Make(name, null, x, 0, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        // Raising the centre by 1 makes the 2-high box span y 0 to 2 above the player's position.
        Box(player, 1, 2, 1).center = new Vector3(0, 1, 0);
        player.AddComponent<Animator>();
        player.AddComponent<NanoMovement>().numPlayer = number;
        player.AddComponent<ThirdPersonCharacter>();
        player.AddComponent<CustomPlayerController>().numplayer = number.ToString();
        var score = player.AddComponent<ScoreScript>();
        score.numplayer = number;
        score.win = 30;
        score.textui = Label(name + "Score", null);
        score.textui.text = "Score:\n0";
        score.imagewin = Make(name + "Win", null, 0, 0, 0).AddComponent<Image>();
        score.img = new Sprite { name = name + "Win" };
        score.mp3boing = boing;
    }

    static GameObject GemsCamera(string name, float x, float y, float z, float yaw)
    {
        var camera = Make(name, null, x, y, z);
        camera.tag = "MainCamera";
        camera.transform.localEulerAngles = new Vector3(45, yaw, 0);
        camera.AddComponent<Camera>();
        return camera;
    }

    static Transform MenuItem(string name, GameObject menu, float y)
    {
        var item = Make(name, menu.transform, 0, y, 0);
        item.layer = 8;
        // The text is the name without Button, so PlayButton reads Play and BackButton reads Back,
        // drawn in black.
        item.AddComponent<TextMesh>().text = name.Replace("Button", "");
        item.GetComponent<TextMesh>().color = new Color(0, 0, 0);
        Box(item, 3, 0.5f, 0.1f);
        return item.transform;
    }

    static GameObject PaperButton(string name, GameObject paper, float x)
    {
        var button = Make(name, paper.transform, x, -2, 0);
        button.AddComponent<SpriteRenderer>();
        Box(button, 1.5f, 0.5f, 0.1f);
        return button;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        var go = new GameObject(name);
        // Parent first, then the local position, so x, y and z are relative to the parent; with a
        // null parent the object is a root and they are world coordinates.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Show(GameObject go, string material)
    {
        // Every call makes a new material, so no two objects share one through this helper.
        go.AddComponent<MeshRenderer>().material = Mat(material);
        return go;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    static Text Label(string name, Transform parent)
    {
        return Make(name, parent, 0, 0, 0).AddComponent<Text>();
    }

    /// <summary>
    /// Each call makes a new clip object; Player shares one boing clip by taking it as an argument.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static Material Mat(string name) { return new Material { name = name }; }
}
