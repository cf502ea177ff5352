// The scenes that Unity would load, built in code as the Unity scenes hold them: objects, serialized fields and
// buttons wired by onClick. Build index 1 is the menu; 2 and 3 are the gameplay of modes 0 and 1.
using System.Collections.Generic;
using System.Reflection;
using LocalNotifications;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when Host loads its index and creates the scene's objects in code, setting
/// serialized fields by name with Set, since there are no scene files to read them from.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the scenes with the engine stand-in, loads the menu and runs its first frame.</summary>
    public static void Start()
    {
        Application.productName = "Shooter";
        // The builders are handed over as delegates and run only when Host.Load is called with
        // their index.
        Host.AddScene(1, "Menu", BuildMenu);
        // Both gameplay scenes share one builder and so get the same two objects; only their index
        // and name tell them apart.
        Host.AddScene(2, "GamePlay Mode 0", BuildGamePlay);
        Host.AddScene(3, "GamePlay Mode 1", BuildGamePlay);
        // Loading comes after all three registrations, so scene changes made from the menu already
        // find their builders.
        Host.Load(1);
        // The menu gets one frame before the first typed command is read.
        Host.Frame();
    }

    static void BuildGamePlay()
    {
        // AdsManager and GenericPopup are not built here: their Awake marks them
        // DontDestroyOnLoad, so the menu's instances carry over into gameplay.
        Add<GamePlayController>(Obj("GamePlayController"));
        // The MainCamera tag is what Camera.main looks for, and Commands.Show uses Camera.main to
        // print the camera.
        Add<Camera>(Obj("Main Camera", tag: "MainCamera"));
    }

    static void BuildMenu()
    {
        GameObject camera = Obj("Main Camera", tag: "MainCamera");
        Add<Camera>(camera);
        // Vector3 is a struct, so the camera and Point00 each hold their own copy of (0, 1, -10).
        camera.transform.position = Obj("Point00").transform.position = new Vector3(0, 1, -10);
        Obj("Point01").transform.position = new Vector3(2, 1.5f, -4);
        Obj("Player", tag: "Player");
        string[] heroes = { "Recruit", "Gunner", "Sniper", "Commando", "Veteran" };
        GameObject repo = Obj("UserHeroesRepo", tag: "UserHeroesRepo");
        // Child i of the repo is hero i's model, in the same order as the stats and unlock arrays;
        // only "Recruit Model" (i == 0) starts active.
        for (int i = 0; i < heroes.Length; i++) Obj(heroes[i] + " Model", repo.transform, i == 0);

        GameObject audio = Obj("AudioManager");
        Add<AudioManager>(audio, "musicSource", Add<AudioSource>(Obj("Music", audio.transform)),
            "sfxSource", Add<AudioSource>(Obj("Effects", audio.transform)),
            "buttonClip", Clip("Button Click"), "levelButtonClip", Clip("Level Button"), "gameOverClip", Clip("Game Over"),
            "gameCompleteClip", Clip("Game Complete"), "menuBGClip", Clip("Menu Music"), "gamePlayBGClip", Clip("Gameplay Music"));
        // The game id must not be empty: the Advertisement.IsReady shown here answers true only
        // after Initialize got a non-empty id. A finished rewarded video passes 500 to
        // OnRewardedVideoCompleted.
        Add<AdsManager>(Obj("AdsManager"), "accountUsed", AccountTitle.CaldaTro, "unityAdsGameId", "1234567", "rewardedVideoCash", 500);
        Add<IAPController>(Obj("IAPController"));
        // Hero 0 is free; then one each by cash, purchase, both and level. Hero i goes with product i.
        Add<UserHeroController>(Obj("UserHeroController"),
            "userStats", new[]
            {
                Stats(heroes[0], 20, 12, 4), Stats(heroes[1], 30, 30, 8), Stats(heroes[2], 90, 5, 1),
                Stats(heroes[3], 45, 25, 6), Stats(heroes[4], 60, 20, 5)
            },
            "userHeroUnlockMeta", new[]
            {
                Unlock(false, HeroUnlockCriteria.VirtualCurrency, 0, 0), Unlock(true, HeroUnlockCriteria.VirtualCurrency, 1000, 0),
                Unlock(true, HeroUnlockCriteria.IAP, 2, 0), Unlock(true, HeroUnlockCriteria.Both, 3000, 3),
                Unlock(true, HeroUnlockCriteria.LevelBased, 3, 0)
            });
        Add<LocalNotificationManager>(Obj("LocalNotificationManager"));
        Add<BackStackController>(Obj("BackStackController"));
        Add<EventSystem>(Obj("EventSystem"));
        BuildRateUs();
        BuildGenericPopup();
        BuildUIManager();
    }

    /// <summary>
    /// Only MainMenu starts active; the other menus and Notif are built hidden. Buttons are wired
    /// to UIManager handlers, the UIManager fields are set, and the level buttons are then made by
    /// the private InitLevels.
    /// </summary>
    static void BuildUIManager()
    {
        GameObject canvas = Obj("UIManager");
        Add<Canvas>(canvas);
        // The exit dialog is a panel on this canvas, so it stays with the menus that call it.
        ExitDialog exitDialog = BuildExitDialog(canvas.transform);
        // The arguments are evaluated first, so the Animator is on the canvas before UIManager is
        // added; target gets two empty slots.
        UIManager ui = Add<UIManager>(canvas, "anim", Add<Animator>(canvas), "target", new Transform[2]);
        Transform main = Obj("MainMenu", canvas.transform).transform;
        Transform heroMenu = Obj("UserHeroSelectionMenu", canvas.transform, false).transform;
        Transform modes = Obj("ModeSelectionMenu", canvas.transform, false).transform;
        Transform levels = Obj("LevelsMenu", canvas.transform, false).transform;
        Transform gamePlay = Obj("GamePlayMenu", canvas.transform, false).transform;
        Transform paused = Obj("GamePausedMenu", canvas.transform, false).transform;
        Transform clear = Obj("LevelClearMenu", canvas.transform, false).transform;
        Transform failed = Obj("LevelFailedMenu", canvas.transform, false).transform;
        GameObject notif = Obj("Notif", canvas.transform, false);
        Label("NotifText", notif.transform);

        Press("Play", main, ui.OnMainMenuPlayNextClicked);
        Press("More Games", main, ui.OnMainMenuMoreGamesClicked);
        Press("Earn Cash", main, ui.OnMainMenuEarnCashClicked);
        Press("Rate Us", main, ui.OnMainMenuRateUsClicked);
        Press("Like Us", main, ui.OnMainMenuLikeUsClicked);
        Add<PlatformSpecificButton>(Press("No Ads", main, ui.OnNoAdsClicked).gameObject, "enableAndroid", true);
        Add<PlatformSpecificButton>(Press("Restore", main, ui.OnRestoreClicked).gameObject, "enableAndroid", false);
        Press("Exit", main, exitDialog.ToggleExitDialog);
        // A foreach variable is new on each pass, so each lambda keeps its own pack: "Grenades 5"
        // calls BuyGrenades(5).
        foreach (int pack in new[] { 3, 5, 10 }) Press("Grenades " + pack, main, () => ui.BuyGrenades(pack));

        UserHeroSelection selection = Add<UserHeroSelection>(heroMenu.gameObject);
        // The Unlock button is kept in a variable because its Price label is its child and it is
        // also passed as unlockButton.
        Button unlock = Press("Unlock", heroMenu, selection.OnHeroUnlockClicked);
        Set(selection, "unlockButton", unlock.gameObject, "selectButton", Press("Select", heroMenu, ui.OnUserHeroSelectionNextClicked),
            "gunName", Label("Name", heroMenu), "damage", Label("Damage", heroMenu), "clipsize", Label("MagSize", heroMenu),
            "firerate", Label("FireRate", heroMenu), "priceText", Label("Price", unlock.transform));
        Press("Previous Hero", heroMenu, selection.OnPreviousHeroClicked);
        Press("Next Hero", heroMenu, selection.OnNextHeroClicked);
        Press("Hero Back", heroMenu, ui.OnUserHeroSelectionBackClicked);

        Press("Mode 0", modes, () => ui.OnModeSelectionNextClicked(0));
        Press("Mode 1", modes, () => ui.OnModeSelectionNextClicked(1));
        Press("Mode Back", modes, ui.OnModeSelectionBackClicked);

        Press("Play Level", levels, ui.OnLevelsMenuNextClicked);
        Press("Levels Back", levels, ui.OnLevelsMenuBackClicked);
        Press("Pause", gamePlay, ui.OnPauseGameClicked);
        Press("Resume", paused, ui.OnPauseMenuResumeClicked);
        // The three restart buttons share one handler but need different names: Commands.Press
        // clicks the first active, interactable Button with the typed name.
        Press("Restart", paused, ui.OnLevelRestartClicked);
        Press("Main Menu", paused, ui.OnMainMenuClicked);
        Press("Play Next", clear, ui.OnLevelClearPlayNextClicked);
        Press("Clear Restart", clear, ui.OnLevelRestartClicked);
        Press("Clear Main Menu", clear, ui.OnMainMenuClicked);
        Press("Failed Restart", failed, ui.OnLevelRestartClicked);
        Press("Failed Main Menu", failed, ui.OnMainMenuClicked);

        // The level buttons come from UIManager's own "Init Levels" editor helper, run on a level prefab.
        GameObject prefabs = Obj("Prefabs", null, false);
        // The level template lives under the inactive Prefabs root, so it never shows on the
        // screen.
        GameObject level = Obj("Level", prefabs.transform);
        Add<Button>(level);
        Add<LevelView>(level, "levelNumberLabel", Label("Number", level.transform));
        Transform levelButtons = Obj("Levels", levels).transform;
        Set(ui, "mainMenu", main.gameObject, "userHeroSelectionMenu", heroMenu.gameObject, "modeSelectionMenu", modes.gameObject,
            "levelsMenu", levels.gameObject, "gamePlayMenu", gamePlay.gameObject, "gamePausedMenu", paused.gameObject,
            "levelClearMenu", clear.gameObject, "levelFailedMenu", failed.gameObject, "loadingPanel", Obj("LoadingPanel", canvas.transform, false),
            "playerCashText", Label("Cash", main), "Notif", notif,
            "gcKillCount", Label("Clear Kills", clear), "gcReward", Label("Clear Reward", clear),
            "gcX2Button", Press("Clear x2", clear, ui.ScoreMultiply).gameObject,
            "goKillCount", Label("Failed Kills", failed), "goReward", Label("Failed Reward", failed),
            "goX2Button", Press("Failed x2", failed, ui.ScoreMultiply).gameObject,
            "numberOfLevels", 5, "levelPrefab", level, "levelsParent", levelButtons);
        // This comes after the Set above, so the level fields are already in place. If the method
        // is renamed, GetMethod returns null and Invoke throws.
        typeof(UIManager).GetMethod("InitLevels", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ui, null);
        // The template is destroyed at once, leaving only the copies under Levels.
        Object.DestroyImmediate(prefabs);
        for (int i = 0; i < levelButtons.childCount; i++)
        {
            Transform button = levelButtons.GetChild(i);
            // Each copy is wired to the LevelView on its own object, so the third button calls the
            // third copy's OnLevelSelected.
            button.GetComponent<Button>().onClick.AddListener(button.GetComponent<LevelView>().OnLevelSelected);
        }
    }

    static void BuildRateUs()
    {
        GameObject root = Obj("RateUs");
        RateUs rateUs = Add<RateUs>(root);
        Transform popup = Obj("RateUsPopup", root.transform, false).transform;
        var filledStars = new GameObject[5];
        for (int i = 0; i < filledStars.Length; i++)
        {
            // A fresh variable per pass is needed because the for variable i is shared: capturing
            // i would give every star the value 5. Here "Star 3" calls OnRatingSelected(3).
            int stars = i + 1;
            filledStars[i] = Obj("Filled", Press("Star " + stars, popup, () => rateUs.OnRatingSelected(stars)).transform, false);
        }
        Button rate = Press("Rate", popup, rateUs.OnRateClicked);
        Label("Label", rate.transform, "Rate");
        // Cancel is a plain container for Later and No Thanks; the GameObject itself is what goes
        // into cancelButton.
        GameObject cancel = Obj("Cancel", popup);
        Press("Later", cancel.transform, rateUs.OnLaterClicked);
        Press("No Thanks", cancel.transform, rateUs.OnCancelClicked);
        Set(rateUs, "popup", popup.gameObject, "bg", Add<RectTransform>(Obj("Background", popup)), "cancelButton", cancel,
            "rateButton", rate.gameObject, "filledStars", filledStars, "feebackText", Add<InputField>(Obj("Feedback", popup)));
    }

    static ExitDialog BuildExitDialog(Transform canvas)
    {
        GameObject root = Obj("ExitDialog", canvas);
        ExitDialog exitDialog = Add<ExitDialog>(root);
        Image overlay = Add<Image>(Obj("Overlay", root.transform));
        overlay.enabled = false;
        // The panel starts hidden and the overlay Image disabled; these are the single entries of
        // gameObjectsRef and imagesRef below.
        Transform panel = Obj("ExitPanel", root.transform, false).transform;
        Press("Yes", panel, exitDialog.OnYesClicked);
        Press("No", panel, exitDialog.OnNoClicked);
        Press("Exit More Games", panel, exitDialog.OnMoreGamesClicked);
        // Set returns its target, so the configured dialog is handed straight back to
        // BuildUIManager.
        return Set(exitDialog, "imagesRef", new[] { overlay }, "gameObjectsRef", new[] { panel.gameObject }, "adsGameObjects", new List<GameObject>());
    }

    static void BuildGenericPopup()
    {
        GameObject root = Obj("GenericPopup");
        // Child order must be Title, Message, then the three buttons: GenericPopup.Create reads
        // children 0 to 4 by index.
        GameObject prefab = Obj("Popup", Obj("Prefabs", root.transform, false).transform);
        Label("Title", prefab.transform);
        Label("Message", prefab.transform);
        foreach (string name in new[] { "First Button", "Second Button", "Third Button" })
            Label("Label", Add<Button>(Obj(name, prefab.transform)).transform);
        Add<GenericPopup>(root, "popupPrefab", prefab);
    }

    /// <summary>
    /// The tag is set at creation, a null parent leaves a root object, and the active state is set
    /// last.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The fields are filled right after AddComponent, on the new component.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    /// <summary>Sets serialized fields by name, as a scene file does.</summary>
    static T Set<T>(T target, params object[] fields)
    {
        // Fields come in name/value pairs. An odd count throws IndexOutOfRangeException, and an
        // unknown name makes GetField return null, so SetValue throws. Private fields declared on
        // a base class of T are not found with these flags.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        return target;
    }

    /// <summary>
    /// The text defaults to empty, as for most labels; only the Rate label gets text.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "") => Add<Text>(Obj(name, parent), "text", text);

    /// <summary>
    /// The Button is returned so that callers can add components or pass it into serialized fields.
    /// </summary>
    static Button Press(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(Obj(name, parent));
        button.onClick.AddListener(onClick);
        return button;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static UserHeroStats Stats(string name, float damage, float magSize, float fireRate) =>
        new UserHeroStats { name = name, damage = damage, magSize = magSize, fireRate = fireRate };

    /// <summary>
    /// Unlock(true, HeroUnlockCriteria.Both, 3000, 3), for example, gives primaryUnlockValue 3000
    /// and secondaryUnlockValue 3.
    /// </summary>
    static UserHeroMetadata Unlock(bool isLocked, HeroUnlockCriteria criteria, int primary, int secondary) =>
        new UserHeroMetadata { isLocked = isLocked, unlockCriteria = criteria, primaryUnlockValue = primary, secondaryUnlockValue = secondary };
}
