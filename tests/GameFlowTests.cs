/*
 * Plays the example's menus and levels by pressing buttons, sending messages and letting time
 * pass, then checks what is on screen, what is saved in PlayerPrefs and how often a line was
 * printed. Printed counts add up over the whole test, so a later count includes the earlier lines.
 * Tests set up state by writing PlayerPrefs keys or fields of the shared singletons directly, and
 * Restart is used to check what survives a new start. The cash and reward numbers follow from a
 * rate of 50 per kill and 500 per rewarded video.
 */
using System.Linq;
using LocalNotifications;
using StarterPack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each feature of the game flow, played through the example's scenes.</summary>
public class GameFlowTests : GameTest
{
    [Fact]
    public void StartsOnTheMainMenu()
    {
        Assert.True(Shown("MainMenu"));
        Assert.DoesNotContain(new[] { "UserHeroSelectionMenu", "ModeSelectionMenu", "LevelsMenu", "GamePlayMenu", "GamePausedMenu",
            "LevelClearMenu", "LevelFailedMenu", "LoadingPanel", "Notif" }, Shown);
        // Before anything is pressed, the three starting weapons are already owned and four
        // grenades are stocked.
        Assert.All(new[] { "Weapon:Knife", "Weapon:M1911", "Weapon:Shotgun" }, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        Assert.Equal(4, PlayerPrefs.GetInt("Grenades"));
        Assert.Equal(1, Printed("Music plays Menu Music, looping"));

        // Values saved before a restart are read back: the cash label shows 1500 in the current
        // culture's currency format with no decimals, and the grenade count of 1 is kept rather
        // than reset to 4.
        PlayerPrefs.SetInt("_cash", 1500);
        PlayerPrefs.SetInt("Grenades", 1);
        Restart();
        Assert.Equal(string.Format("{0:C0}", 1500), Text("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Grenades"));
    }

    [Fact]
    public void PlayOpensHeroSelectionAndBackReturns()
    {
        Do("press Play", "wait 10");
        Assert.True(Shown("UserHeroSelectionMenu"));
        Assert.False(Shown("MainMenu"));
        // Comparing the ToString forms, rounded to two decimals, checks that the camera has
        // reached Point01 after the wait; the field of view must lie within 0.01 of 40.
        Assert.Equal(Find("Point01").transform.position.ToString(), Camera.main.transform.position.ToString());
        Assert.InRange(Camera.main.fieldOfView, 40f, 40.01f);
        Assert.Equal(1, Printed("trigger: Cover"));

        // Back returns the camera to Point00 and the field of view to within 0.01 of 60.
        Do("press Hero Back", "wait 10");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("UserHeroSelectionMenu"));
        Assert.Equal(Find("Point00").transform.position.ToString(), Camera.main.transform.position.ToString());
        Assert.InRange(Camera.main.fieldOfView, 59.99f, 60f);
        Assert.Equal(1, Printed("trigger: NoCover"));
    }

    [Fact]
    public void BrowsingHeroesFollowsTheChoiceAndWraps()
    {
        // Hero 1 is marked unlocked up front so that moving to it makes it the saved selection.
        PlayerPrefs.SetInt("_isHeroUnlocked1", 1);
        Do("press Play", "press Next Hero");
        Assert.Equal(new[] { "Gunner", "30", "30", "8" }, new[] { "Name", "Damage", "MagSize", "FireRate" }.Select(Text));
        Assert.True(Shown("Gunner Model") && !Shown("Recruit Model"));
        Assert.Equal(1, PlayerPrefs.GetInt("_selectedUserHero"));
        Assert.True(Pressable("Select") && !Shown("Unlock"));

        // Hero 2 is locked, so its price is shown and the saved selection stays at hero 1.
        Do("press Next Hero");
        Assert.Equal("$2", Text("Price"));
        Assert.True(Shown("Unlock") && !Pressable("Select"));
        Assert.Equal(1, PlayerPrefs.GetInt("_selectedUserHero"));

        // Three steps back from hero 2 go to 1, then 0, then wrap to hero 4, Veteran; one step
        // forward from there wraps to hero 0, Recruit.
        Do("press Previous Hero", "press Previous Hero", "press Previous Hero");
        Assert.Equal("Veteran", Text("Name"));
        Do("press Next Hero");
        Assert.Equal("Recruit", Text("Name"));
    }

    [Fact]
    public void UnlockingWithCashOffersAVideoWhenShort()
    {
        // Hero 1 costs more than the starting cash of 0, so a popup offers a video; its second
        // button adds 500 and closes the popup.
        Do("press Play", "press Next Hero", "press Unlock");
        Assert.Equal("Out of Cash!", Text("Title"));
        Do("press Second Button");
        Assert.Equal(500, Cash);
        Assert.False(Shown("Popup(Clone)"));

        // The first button closes the popup with no reward.
        Do("press Unlock", "press First Button");
        Assert.False(Shown("Popup(Clone)"));
        Assert.Equal(500, Cash);

        // A second video brings cash to 1000, and unlocking then spends all of it, so hero 1 costs
        // 1000.
        Do("press Unlock", "press Second Button", "press Unlock");
        Assert.Equal(0, Cash);
        Assert.Equal(1, PlayerPrefs.GetInt("_isHeroUnlocked1"));
        Assert.False(Shown("Unlock"));
    }

    [Fact]
    public void UnlockingByLevelWaitsForTheRequiredLevel()
    {
        // Hero 4, one step back from hero 0, unlocks only once mode 0 has reached level 3; at
        // level 2 the press prints an error and saves nothing.
        PlayerPrefs.SetInt("_lvlUnlocked_0", 2);
        Do("press Play", "press Previous Hero", "press Unlock");
        Assert.Equal(0, PlayerPrefs.GetInt("_isHeroUnlocked4"));
        Assert.Equal(1, Printed("Level Based Error Message!!!"));

        PlayerPrefs.SetInt("_lvlUnlocked_0", 3);
        Do("press Unlock");
        Assert.Equal(1, PlayerPrefs.GetInt("_isHeroUnlocked4"));
    }

    [Fact]
    public void UnlockingByPurchaseNeedsAPaidPurchase()
    {
        // Hero 2 needs an in-app purchase; while PaysPurchases is false the purchase is printed as
        // unpaid and the hero stays locked.
        Do("press Play", "press Next Hero", "press Next Hero", "press Unlock");
        Assert.Equal(1, Printed("Google Play purchase com.example.shooter.hero2: unpaid"));
        Assert.Equal(0, PlayerPrefs.GetInt("_isHeroUnlocked2"));

        AndroidInAppPurchaseManager.Client.PaysPurchases = true;
        Do("press Unlock");
        Assert.Equal(1, PlayerPrefs.GetInt("_isHeroUnlocked2"));
        Assert.False(Shown("Unlock"));
    }

    [Fact]
    public void ModesOpenTheirLevelsAndBackGoesOneScreen()
    {
        // Mode 1 is saved as having reached level 2, so that level's button can be pressed.
        PlayerPrefs.SetInt("_lvlUnlocked_1", 2);
        Do("press Play", "press Select", "press Mode 1");
        Assert.True(Shown("LevelsMenu") && !Shown("ModeSelectionMenu"));
        Assert.True(Pressable("2"));

        // Back from the levels screen skips the mode screen and returns to hero selection; each of
        // the two back presses shows an interstitial.
        Do("press Levels Back");
        Assert.True(Shown("UserHeroSelectionMenu") && !Shown("LevelsMenu"));
        Do("press Select", "press Mode Back");
        Assert.True(Shown("UserHeroSelectionMenu") && !Shown("ModeSelectionMenu"));
        Assert.Equal(2, Printed("Interstitial at Back"));
    }

    [Fact]
    public void LevelsUpToTheUnlockedOneCanBePicked()
    {
        // Pressing 3, above the unlocked level 2, leaves the selection at 2; the first child of a
        // level button is active only for unlocked levels.
        PlayerPrefs.SetInt("_lvlUnlocked_0", 2);
        Do("press Play", "press Select", "press Mode 0", "press 2", "press 3");
        Assert.True(Pressable("1") && Pressable("2") && !Pressable("3"));
        Assert.True(Shown("2") && Find("2").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find("3").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, UIManager.SharedInstance.CurrentSelectedLevel);

        // Progress is kept per mode: mode 1 has not reached level 2.
        Do("press Levels Back", "press Select", "press Mode 1");
        Assert.False(Pressable("2"));
    }

    [Fact]
    public void PlayLevelLoadsTheModesScene()
    {
        // No level button is pressed, yet the selected level ends as 3, the value saved as
        // unlocked for mode 1; mode 1 loads scene 3, where mode 0 loads scene 2 in the tests
        // below.
        PlayerPrefs.SetInt("_lvlUnlocked_1", 3);
        Do("press Play", "press Select", "press Mode 1", "press Play Level");
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal(1, Printed("Scene 3 (GamePlay Mode 1) loaded"));
        Assert.Equal(1, Printed("Banner shown"));
        // A tenth of a second later the loading panel is gone and the gameplay screen and music
        // are up.
        Do("wait 0.1");
        Assert.False(Shown("LoadingPanel"));
        Assert.True(Shown("GamePlayMenu") && Shown("GamePlayController"));
        Assert.Equal(1, Printed("Music plays Gameplay Music"));
        Assert.Equal(3, UIManager.SharedInstance.CurrentSelectedLevel);
    }

    [Fact]
    public void EnoughKillsWinTheLevelAfterThreeSeconds()
    {
        // Two kills and a 4 second wait do not win; the third kill does, with the clear screen
        // appearing between 2.9 and 3.1 seconds later.
        StartLevel(0);
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "wait 4");
        Assert.False(Shown("LevelClearMenu"));
        Do("send GamePlayController AddKill", "wait 2.9");
        Assert.False(Shown("LevelClearMenu"));
        Do("wait 0.2");
        Assert.True(Shown("LevelClearMenu"));
        // The reward is 3 × 50 = 150, and clearing level 1 of mode 0 raises its unlocked level to
        // 2 and stops time.
        Assert.Equal("Enemies Down : 3", Text("Clear Kills"));
        Assert.Equal("Reward : $150", Text("Clear Reward"));
        Assert.Equal(2, PlayerPrefs.GetInt("_lvlUnlocked_0"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Printed("Interstitial at LevelClear"));

        // Kills past the number needed, within the delay, win no second time once the next level starts.
        Do("press Clear Restart", "wait 0.1", "send GamePlayController AddKill", "send GamePlayController AddKill",
            "send GamePlayController AddKill", "send GamePlayController AddKill", "wait 3.1", "press Play Next", "wait 0.1");
        Assert.False(Shown("LevelClearMenu"));
        Assert.Equal(2, PlayerPrefs.GetInt("_lvlUnlocked_0"));
    }

    [Fact]
    public void LosingShowsTheFailedScreenOnce()
    {
        StartLevel(0);
        // Losing after two kills pays 2 × 50 = 100 and stops time; a second OnGameLose plays no
        // second Game Over sound and shows no second interstitial.
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "send GamePlayController OnGameLose");
        Assert.True(Shown("LevelFailedMenu"));
        Assert.Equal("Enemies Down : 2", Text("Failed Kills"));
        Assert.Equal("Reward : $100", Text("Failed Reward"));
        Assert.Equal(0f, Time.timeScale);
        Do("send GamePlayController OnGameLose");
        Assert.Equal(1, Printed("plays once Game Over"));
        Assert.Equal(1, Printed("Interstitial at LevelFailed"));
    }

    [Fact]
    public void AVideoDoublesThePendingReward()
    {
        StartLevel(0);
        // One kill is worth 50; the video doubles it to 100 and hides its button, and the 100
        // reaches the saved cash on going to the main menu.
        Do("send GamePlayController AddKill", "send GamePlayController OnGameLose", "press Failed x2");
        Assert.Equal("Reward : $100", Text("Failed Reward"));
        Assert.False(Shown("Failed x2"));
        Do("press Failed Main Menu");
        Assert.Equal(100, Cash);
    }

    [Fact]
    public void PauseResumeRestartPlayNextAndMainMenu()
    {
        StartLevel(0);
        // Pause stops time and shows an interstitial; Resume sets timeScale back to 1.
        Do("press Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("GamePausedMenu"));
        Assert.Equal(1, Printed("Interstitial at Paused"));
        Do("press Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("GamePausedMenu"));

        // Restart from the pause menu loads scene 2 a second time and sets time running again.
        Do("press Pause", "press Restart");
        Assert.Equal(2, Printed("Scene 2 (GamePlay Mode 0) loaded"));
        Assert.Equal(1f, Time.timeScale);

        // Three kills pay 150, and Play Next selects level 2 and loads scene 2 a third time.
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "send GamePlayController AddKill", "wait 3.1", "press Play Next");
        Assert.Equal(150, Cash);
        Assert.Equal(2, UIManager.SharedInstance.CurrentSelectedLevel);
        Assert.Equal(3, Printed("Scene 2 (GamePlay Mode 0) loaded"));

        // Scene 1 has then loaded twice, once at start and once from the pause menu.
        Do("wait 0.1", "press Pause", "press Main Menu");
        Assert.Equal(2, Printed("Scene 1 (Menu) loaded"));
        Assert.True(Shown("MainMenu") && !Shown("GamePlayMenu"));
    }

    [Fact]
    public void GrenadesAreBoughtWithCash()
    {
        // Of the 2000 cash, three grenades take 600 and raise the stock from 4 to 7.
        UIManager.SharedInstance.PlayerCash = 2000;
        Do("press Grenades 3");
        Assert.Equal(7, PlayerPrefs.GetInt("Grenades"));
        Assert.Equal(1400, Cash);
        Assert.Equal("Purchase of 3 Grenades is Successful!", Text("NotifText"));

        // With 1400 left, the ten-grenade deal is refused and the stock stays 7; the notice still
        // shows 3 seconds later and is gone 1.1 seconds after that.
        Do("wait 3", "press Grenades 10");
        Assert.Equal("You dont have enough cash to buy this deal!", Text("NotifText"));
        Assert.Equal(7, PlayerPrefs.GetInt("Grenades"));
        Do("wait 3");
        Assert.True(Shown("Notif"));
        Do("wait 1.1");
        Assert.False(Shown("Notif"));
    }

    [Fact]
    public void EarnCashAddsTheVideosReward()
    {
        // One rewarded video adds 500, and the cash label shows it in the current culture's
        // currency format.
        Do("press Earn Cash");
        Assert.Equal(500, Cash);
        Assert.Equal(string.Format("{0:C0}", 500), Text("Cash"));
    }

    [Fact]
    public void MoreGamesAndLikeUsOpenTheAccountsPages()
    {
        Do("press More Games", "press Like Us");
        Assert.Equal(1, Printed("Open URL: market://search?q=pub:CaldaTro"));
        Assert.Equal(1, Printed("Open URL: https://www.facebook.com/samplepage1/"));

        // The private accountUsed field is switched by reflection; both links, the store search
        // being reached from the exit dialog, then lead to the SelleLin pages.
        typeof(AdsManager).GetField("accountUsed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(AdsManager.SharedInstance, AccountTitle.SelleLin);
        Do("press Like Us", "press Exit", "press Exit More Games");
        Assert.Equal(1, Printed("Open URL: https://www.facebook.com/samplepage3/"));
        Assert.Equal(1, Printed("Open URL: market://search?q=pub:SelleLin"));
    }

    [Fact]
    public void RateUsMailsFeedbackForFewStars()
    {
        Do("press Rate Us");
        // The Cancel button is hidden when the popup opens and shows by 1.6 seconds later.
        Assert.True(Shown("RateUsPopup") && !Shown("Cancel"));
        Do("wait 1.6");
        Assert.True(Shown("Cancel"));

        // Two stars open a feedback field; Rate then opens a mail link with spaces as %20 and line
        // breaks as %0D%0A, closes the popup and saves isRated.
        Do("press Star 2");
        Assert.True(Shown("Feedback"));
        Assert.Equal("Feedback", Text("Label"));
        Find("Feedback").GetComponent<InputField>().text = "Too hard";
        Do("press Rate");
        Assert.Equal(1, Printed("Open URL: mailto:support@example.com?subject=Feedback%20-%20Shooter&body=Review%3A%202%20Stars%0D%0A%0D%0AToo%20hard"));
        Assert.False(Shown("RateUsPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("isRated"));
    }

    [Fact]
    public void NoAdsStopsInterstitialsAndBannersForGood()
    {
        // The first No Ads press is unpaid and changes nothing; the paid second one hides the
        // banner.
        Do("press No Ads");
        Assert.Equal(1, Printed("purchase com.example.shooter.noads: unpaid"));
        AndroidInAppPurchaseManager.Client.PaysPurchases = true;
        Do("press No Ads");
        Assert.Equal(1, Printed("Banner hidden"));

        // After a restart the purchase still holds: starting a level and pausing print no
        // interstitial and no banner.
        Restart();
        StartLevel(0);
        Do("press Pause");
        Assert.Equal(0, Printed("Interstitial at"));
        Assert.Equal(0, Printed("Banner shown"));

        Do("send UIManager OnRestoreClicked");
        Assert.Equal(1, Printed("App Store restores purchases"));
    }

    [Fact]
    public void OwnedPurchasesAreAwardedAtStart()
    {
        // The callback passed to Restart adds an owned hero 3 purchase to the inventory, which
        // must leave hero 3 unlocked.
        Restart(() => AndroidInAppPurchaseManager.Client.Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = "com.example.shooter.hero3" }));
        Assert.True(UserHeroController.SharedInstance.IsUserHeroUnlocked(3));
    }

    [Fact]
    public void TheStoreServiceStartsWithTheConfiguredProducts()
    {
        // The store is set up with the configuration's key and SKU list; product details are found
        // by number or by id, and an unknown id gives details with a null productId.
        Assert.Equal(Configuration.SharedInstance.AndroidSecretKey, AndroidNativeSettings.Instance.base64EncodedPublicKey);
        Assert.Equal(Configuration.SharedInstance.AndroidSKU, AndroidInAppPurchaseManager.Client.Inventory.Products.Select(p => p.SKU));
        Assert.True(IAPController.SharedInstance.IsIAPInitialized);
        Assert.Equal("com.example.shooter.hero1", IAPController.SharedInstance.GetProductDetails(1).title);
        Assert.Null(IAPController.SharedInstance.GetProductDetails("unknown").productId);

        AndroidInAppPurchaseManager.Client.PaysPurchases = true;
        // A paid purchase of product 1 is consumed and unlocks hero 1.
        IAPController.SharedInstance.PurchaseConsumableProduct(1);
        Assert.Equal(1, Printed("Google Play consumed com.example.shooter.hero1"));
        Assert.True(UserHeroController.SharedInstance.IsUserHeroUnlocked(1));
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesNotifications()
    {
        // Going to the background schedules the one default reminder, and coming back cancels all
        // of them.
        Do("pause");
        Assert.Equal(1, Printed("Scheduled notification"));
        Assert.Equal(1, Printed("\"Your squad is waiting\""));
        Do("resume");
        Assert.Equal(1, Printed("All local notifications cancelled"));

        var reminder = new LocalNotificationModel
        {
            title = "Sale",
            useCustomParams = true,
            customParams = new LocalNotificationSettings { iconName = "coin", soundName = "chime", isVibrationEnabled = true }
        };
        // The added reminder brings its own icon, sound and vibration, and the configured game
        // icon becomes its big picture.
        LocalNotificationManager.SharedInstance.AddLocalNotificationToScheduler(reminder);
        Configuration.SharedInstance.GameIcon = new Texture2D { name = "GameIcon" };
        try
        {
            Do("pause");
            Assert.Equal(1, Printed("\"Sale\" \"\" in 0 s, shown in foreground, big picture GameIcon, icon coin, sound chime, vibration"));
            Configuration.SharedInstance.IsLocalNotificationsEnabled = false;
            Do("pause", "resume");
            // The count of 3 is one from the first pause and two from the second; with
            // notifications off, the third pause schedules nothing and resume cancels nothing.
            Assert.Equal(3, Printed("Scheduled notification"));
            Assert.Equal(1, Printed("All local notifications cancelled"));
        }
        finally
        {
            // The shared configuration is put back whether or not an assertion fails.
            Configuration.SharedInstance.LocalNotifiactions.Remove(reminder);
            Configuration.SharedInstance.GameIcon = null;
            Configuration.SharedInstance.IsLocalNotificationsEnabled = true;
        }
    }

    [Fact]
    public void TheExitDialogTogglesAndQuits()
    {
        bool raised = false;
        // OnExitDialogShown is replaced so the test can see that showing the dialog raises it.
        Find("ExitDialog").GetComponent<ExitDialog>().OnExitDialogShown = () => raised = true;
        Do("press Exit");
        Assert.True(raised && Shown("ExitPanel") && Find("Overlay").GetComponent<Image>().enabled);
        Do("press No");
        Assert.False(Shown("ExitPanel") || Find("Overlay").GetComponent<Image>().enabled);
        // A second Exit press hides the panel again.
        Do("press Exit", "press Exit");
        Assert.False(Shown("ExitPanel"));

        // Yes schedules the reminder before the quit is requested.
        Do("press Exit", "press Yes");
        Assert.Equal(1, Printed("Scheduled notification"));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheBackStackReturnsToThePreviousMenu()
    {
        // Escape removes the top scene and shows the one below; with one scene left, Escape keeps
        // it.
        Do("send BackStackController PushScene ModeSelectionMenu", "send BackStackController PushScene LevelsMenu");
        Assert.True(Shown("LevelsMenu") && !Shown("ModeSelectionMenu"));
        Do("key Escape");
        Assert.True(Shown("ModeSelectionMenu") && !Shown("LevelsMenu"));
        Do("key Escape");
        Assert.True(Shown("ModeSelectionMenu"));

        // After ReplaceAllWithScene only LevelsMenu remains, so Escape keeps it; Replace swaps it
        // for the mode menu, and the paused menu pushed on top is still shown with it after
        // Escape.
        Do("send BackStackController ReplaceAllWithScene LevelsMenu", "key Escape");
        Assert.True(Shown("LevelsMenu") && !Shown("ModeSelectionMenu"));
        Do("send BackStackController Replace ModeSelectionMenu", "send BackStackController PushScene GamePausedMenu", "key Escape");
        Assert.True(Shown("GamePausedMenu") && Shown("ModeSelectionMenu") && !Shown("LevelsMenu"));

        // Asked for before the scene's own controller wakes, the shared controller still keeps the stack.
        Restart(() => Assert.NotNull(BackStackController.SharedInstance));
        Do("send BackStackController PushScene ModeSelectionMenu", "send BackStackController PushScene LevelsMenu", "key Escape");
        Assert.True(Shown("ModeSelectionMenu") && !Shown("LevelsMenu"));
    }

    [Fact]
    public void NativeShareSendsCaptionMessageAndImage()
    {
        SocialSharingManager.ShowNativeShareDialog("Score", "I cleared level 3");
        SocialSharingManager.ShowNativeShareDialog("Score", "Look", new Texture2D { name = "Shot" });
        // Caption and message are printed in quotes, followed by the texture's name or by no
        // image.
        Assert.Equal(1, Printed("Share \"Score\" \"I cleared level 3\", no image"));
        Assert.Equal(1, Printed("Share \"Score\" \"Look\", image Shot"));
    }

    [Fact]
    public void PlatformButtonsStayOnlyWhereEnabledForAndroid()
    {
        // The No Ads button stays and the Restore button is hidden.
        Assert.True(Shown("No Ads"));
        Assert.False(Shown("Restore"));
    }

    [Fact]
    public void SoundsAndMusicPlayOnTheirSources()
    {
        // Pressing Play sounds the click on the Effects source; the menu music, sent with 0, still
        // plays at the volume of 0.5 set by the gameplay call.
        Do("press Play", "send AudioManager PlayGamePlayBGSound 0.5", "send AudioManager PlayMenuBGSound 0", "send AudioManager PauseBGMusic", "send AudioManager StopBGMusic");
        Assert.Equal(1, Printed("Effects plays once Button Click"));
        Assert.Equal(1, Printed("Music plays Gameplay Music, looping, volume 0.5"));
        Assert.Equal(1, Printed("Music plays Menu Music, looping, volume 0.5"));
        Assert.Equal(1, Printed("Music paused"));
        Assert.Equal(1, Printed("Music stopped"));
    }

    [Fact]
    public void AdsShowAtEachPlaceAndTheBannerOnlyInGameplay()
    {
        StartLevel(0);
        // The banner shows once the level starts; leaving for the main menu shows interstitials at
        // Paused and MainMenu and hides the banner.
        Assert.Equal(1, Printed("Banner shown: banner"));
        Do("press Pause", "press Main Menu");
        Assert.Equal(1, Printed("Interstitial at Paused"));
        Assert.Equal(1, Printed("Interstitial at MainMenu"));
        Assert.Equal(1, Printed("Banner hidden"));
    }

    [Fact]
    public void InitLevelsBuildsNumberedLevelButtons()
    {
        // With five levels unlocked, five buttons named and labelled 1 to 5 are built; Distinct
        // checks that each has its own Text component rather than one shared object.
        PlayerPrefs.SetInt("_lvlUnlocked_0", 5);
        Do("press Play", "press Select", "press Mode 0");
        Transform levels = Find("Levels").transform;
        Text[] labels = Enumerable.Range(0, levels.childCount).Select(i => levels.GetChild(i).GetComponentInChildren<Text>()).ToArray();
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Enumerable.Range(0, levels.childCount).Select(i => levels.GetChild(i).name));
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, labels.Select(l => l.text));
        Assert.Equal(5, labels.Distinct().Count());
    }

    [Fact]
    public void UnlockedHeroesAreCounted()
    {
        // Only one hero is unlocked by default; marking hero 3 unlocked raises the count to 2.
        Assert.Equal(1, UserHeroController.SharedInstance.GetUnlockedHeroCount());
        PlayerPrefs.SetInt("_isHeroUnlocked3", 1);
        Assert.Equal(2, UserHeroController.SharedInstance.GetUnlockedHeroCount());
    }
}
