/*
 * Tests that drive the game through the shared GameTest helpers and check the rules that
 * unlocking, progress, rewards, shop prices, rating prompts and store purchases follow. Each test
 * begins with a fresh game and empty PlayerPrefs, runs menu presses, messages and waits as text
 * commands, and then reads the outcome from shown objects, printed lines and saved values.
 */
using SA.Common.Pattern;
using SA.IOSNative.StoreKit;
using StarterPack;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the game flow rests on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void BothCriteriaTakesCashFirstThenAsksTheStoreAndOpenHeroesStayAsTheyAre()
    {
        // No cash has been set yet, so hero 3 fails on both criteria, and the store is asked once
        // and reports the purchase unpaid.
        UserHeroController heroes = UserHeroController.SharedInstance;
        HeroUnlockCriteria failed;
        Assert.False(heroes.UnlockUserHero(3, out failed));
        Assert.Equal(HeroUnlockCriteria.Both, failed);
        Assert.Equal(1, Printed("purchase com.example.shooter.hero3: unpaid"));

        // Cash of 3000 is enough for hero 3, and the unlock spends all of it, leaving 0.
        UIManager.SharedInstance.PlayerCash = 3000;
        Assert.True(heroes.UnlockUserHero(3, out failed));
        Assert.Equal(0, Cash);

        // An already open hero, hero 0 and hero 5 all return false; the purchase count for hero 3
        // staying at one shows that none of these calls asks the store for it again.
        Assert.False(heroes.UnlockUserHero(3, out failed));
        Assert.False(heroes.UnlockUserHero(0, out failed));
        Assert.False(heroes.UnlockUserHero(5, out failed));
        Assert.Equal(HeroUnlockCriteria.Both, failed);
        Assert.Equal(1, Printed("purchase com.example.shooter.hero3"));
        Assert.False(heroes.IsUserHeroUnlocked(5));
        // An index of -1 counts as unlocked.
        Assert.True(heroes.IsUserHeroUnlocked(-1));
    }

    [Fact]
    public void OnlyWinningTheNewestLevelUnlocksOneAndPlayNextStopsAtTheLast()
    {
        // Levels up to 5 are open, but winning level 1 leaves the saved value at 5.
        PlayerPrefs.SetInt("_lvlUnlocked_0", 5);
        Do("press Play", "press Select", "press Mode 0", "press 1", "press Play Level", "wait 0.1");
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "send GamePlayController AddKill", "wait 3.1");
        Assert.True(Shown("LevelClearMenu"));
        Assert.Equal(5, PlayerPrefs.GetInt("_lvlUnlocked_0"));

        // Winning level 5, the newest one, raises the saved value to 6.
        UIManager.SharedInstance.CurrentSelectedLevel = 5;
        Do("press Play Next", "wait 0.1", "send GamePlayController OnGameWin");
        Assert.Equal(6, PlayerPrefs.GetInt("_lvlUnlocked_0"));
        // A further Play Next leaves the selection at 5.
        Do("press Play Next");
        Assert.Equal(5, UIManager.SharedInstance.CurrentSelectedLevel);
    }

    [Fact]
    public void ThePendingRewardIsBankedOnceAndDoubledOnTheClearScreen()
    {
        StartLevel(0);
        // One kill, then a loss and two restarts, still bank 50 only once.
        Do("send GamePlayController AddKill", "send GamePlayController OnGameLose", "press Failed Restart", "wait 0.1", "press Pause", "press Restart");
        Assert.Equal(50, Cash);

        // After three kills and the x2 press, the clear screen shows $300 and hides the x2 button;
        // leaving to the main menu adds it to the earlier 50, for 350.
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "send GamePlayController AddKill", "wait 3.1", "press Clear x2");
        Assert.Equal("Reward : $300", Text("Clear Reward"));
        Assert.False(Shown("Clear x2"));
        Do("press Clear Main Menu");
        Assert.Equal(350, Cash);
    }

    [Fact]
    public void GrenadePacksSellAtTheirPriceAndNoOthers()
    {
        // Pack 5 costs exactly 900 and leaves 9 grenades.
        UIManager.SharedInstance.PlayerCash = 900;
        Do("press Grenades 5");
        Assert.Equal(9, PlayerPrefs.GetInt("Grenades"));
        Assert.Equal(0, Cash);

        UIManager.SharedInstance.PlayerCash = 5000;
        // Pack 4 is refused with the notice even with 5000 cash, and the cash stays unchanged.
        Do("send UIManager BuyGrenades 4");
        Assert.Equal("You dont have enough cash to buy this deal!", Text("NotifText"));
        Assert.Equal(5000, Cash);
    }

    [Fact]
    public void FourStarsOpenTheStoreLaterAsksAgainNoThanksDoesNot()
    {
        // Four stars hide the feedback form, relabel the button to Rate, and Rate opens the store
        // page once.
        Do("press Rate Us", "press Star 4");
        Assert.False(Shown("Feedback"));
        Assert.Equal("Rate", Text("Label"));
        Do("press Rate");
        Assert.Equal(1, Printed("Open URL: market://details?id=com.example.shooter"));

        PlayerPrefs.SetInt("isRated", 0);
        // Later closes the popup but leaves isRated at 0; No Thanks sets it to 1.
        Do("press Rate Us", "wait 1.6", "press Later");
        Assert.False(Shown("RateUsPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("isRated"));
        Do("press Rate Us", "wait 1.6", "press No Thanks");
        Assert.Equal(1, PlayerPrefs.GetInt("isRated"));
    }

    [Fact]
    public void TheSecondClearOfARunAsksForARatingUnlessRated()
    {
        StartLevel(0);
        // The first clear of a run shows no rating popup; the second clear does.
        Do("send GamePlayController AddKill", "send GamePlayController AddKill", "send GamePlayController AddKill", "wait 3.1");
        Assert.False(Shown("RateUsPopup"));
        Do("press Clear Restart", "wait 0.1", "send GamePlayController OnGameWin");
        Assert.True(Shown("RateUsPopup"));
        Assert.Equal(1, Printed("Interstitial at LevelClear"));

        // With isRated set, a further clear shows no popup, although the interstitial still plays,
        // for a count of 2.
        PlayerPrefs.SetInt("isRated", 1);
        RateUs.SharedInstance.GamePlayNumber = 1;
        Do("send RateUs OnLaterClicked", "press Clear Restart", "wait 0.1", "send GamePlayController OnGameWin");
        Assert.False(Shown("RateUsPopup"));
        Assert.Equal(2, Printed("Interstitial at LevelClear"));
    }

    [Fact]
    public void PurchasesAreReportedUnpaidAndAwardedWhenPaidOnAndroidAndIOS()
    {
        // On the default platform, buying product 4 without payment reports the unpaid failure.
        IAPController.SharedInstance.PurchaseNonConsumableProduct(4);
        Assert.Equal(1, Printed("STARTER PACK: InApp Purchase Failed. Reason = unpaid"));

        // Restarting as an iPhone keeps PlayerPrefs and loads the App Store with every iOS product
        // ID.
        Restart(() => Application.platform = RuntimePlatform.IPhonePlayer);
        Assert.Equal(1, Printed("App Store loaded: " + string.Join(", ", Configuration.SharedInstance.IosProductID)));
        Do("press Play", "press Next Hero", "press Next Hero", "press Unlock");
        Assert.Equal(1, Printed("App Store purchase com.example.shooter.hero2: unpaid"));
        Assert.Equal(1, Printed("STARTER PACK: InApp Purchase Failed. Reason = unpaid"));
        Assert.False(UserHeroController.SharedInstance.IsUserHeroUnlocked(2));

        // Once purchases are paid, Unlock opens hero 2 and hides the button.
        Singleton<PaymentManager>.Instance.PaysPurchases = true;
        Do("press Unlock");
        Assert.True(UserHeroController.SharedInstance.IsUserHeroUnlocked(2));
        Assert.False(Shown("Unlock"));

        // Restore unlocks hero 4, whose product the payment manager already lists as owned.
        Singleton<PaymentManager>.Instance.Owned.Add("com.example.shooter.hero4");
        Do("send UIManager OnRestoreClicked");
        Assert.True(UserHeroController.SharedInstance.IsUserHeroUnlocked(4));
    }
}
