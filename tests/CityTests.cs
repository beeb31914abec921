/*
 * Drives the city scene end to end through Host: each test writes its saved keys, starts the
 * scene, types commands and checks the printed show lines, sounds and pref writes. Menu tests
 * cover fading, hovering and the options page. Round tests cover charged and uncharged rounds, the
 * newspaper payout and the city health table. Store tests cover buying upgrade levels. Host.Start
 * rewrites the prefs file and the captured output, so each test begins from only the keys it
 * passes.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OptionsPageOpensAndResetWipesSavedKeys()
    {
        Host.Start("city", "UserMoney=150");
        // The waits let the menu fade in before the click and the options page fade in after it,
        // so the alpha checks below see fully shown buttons.
        string output = Host.Run("wait 2\nclick OptionButton\nwait 2.1\nshow");
        Assert.Contains("sound: menu", output);
        Assert.Matches(@"color=\(0\.00, 0\.00, 0\.00, 1\.0\d\)", Host.Line(output, "ResetButton"));
        Assert.Matches(@"color=\(0\.00, 0\.00, 0\.00, 1\.0\d\)", Host.Line(output, "BackButton"));
        // Host.Line returns null when no show line starts with the name, so these two checks prove
        // the main menu buttons are hidden while options is open.
        Assert.Null(Host.Line(output, "StoreButton"));
        Assert.Null(Host.Line(output, "OptionButton"));

        // Reset wipes the saved keys, so the UserMoney key written by Host.Start must not be
        // printed again, and the menu goes back to its main page.
        output = Host.Run("click ResetButton\nwait 2.1\nshow");
        Assert.DoesNotContain("pref UserMoney", output);
        Assert.Null(Host.Line(output, "ResetButton"));
        Assert.NotNull(Host.Line(output, "OptionButton"));
    }

    [Fact]
    public void ClicksDuringAFadeOrReleasedOffAnItemDoNothing()
    {
        Host.Start("city");
        // The first click lands at 0.5 s while the menu is still fading in. The later press starts
        // on OptionButton but the mouse moves to 0 0 before the release. Neither should open
        // options or play a click.
        string output = Host.Run("wait 0.5\nclick OptionButton\nwait 1\nmouse OptionButton\ndown Mouse0\nwait 0.1\nmouse 0 0\nwait 0.1\nup Mouse0\nwait 2.2\nshow");
        Assert.DoesNotContain("sound: click", output);
        Assert.NotNull(Host.Line(output, "OptionButton"));
        Assert.Null(Host.Line(output, "ResetButton"));
    }

    [Fact]
    public void HoveringAnItemColoursItAndPlaysTheHoverSound()
    {
        Host.Start("city");
        string output = Host.Run("wait 2\nmouse StoreButton\nwait 0.1\nshow");
        Assert.Contains("sound: hover", output);
        // Only the RGB prefix is checked, so the alpha may be anything.
        Assert.Contains("color=(1.00, 0.00, 0.20,", Host.Line(output, "StoreButton"));
    }
}

public class RoundTests
{
    [Fact]
    public void ChargedWavesDestroyTheCityAndThePaperPaysOut()
    {
        Host.Start("city");
        // Pressing Space with that count charges the waves enough to destroy the city within the
        // round.
        string output = Host.Run("wait 2\nclick PlayButton\npress Space 1500\nshow");
        Assert.Contains("sound: game", output);
        Assert.Contains("sound: crash", output);
        Assert.Contains("text=\"City Destroyed!\"", Host.Line(output, "TitleText"));
        Assert.Contains("text=\"Damage:\\n£150\"", Host.Line(output, "DamageText"));
        Assert.Contains("texture=Newspaper", Host.Line(output, "NewsPicture"));
        // The newspaper picture is saved as a screenshot under Data, and the failure test below
        // depends on this path.
        Assert.True(System.IO.File.Exists("Data/NewspaperTexture/Newspaper.png"));
        Assert.Contains("pref UserMoney=150", output);
        Assert.Contains("pref Cities=1", output);
        // A City2 clone shows that the next city is already spawned after a destroyed one.
        Assert.NotNull(Host.Line(output, "City2(Clone)"));

        output = Host.Run("click PlayAgainButton\nwait 8\nshow");
        // 136 is the level 1 entry of the health table tested below, so Play Again builds the next
        // level's city.
        Assert.Contains("text=\"136\"", Host.Line(output, "CityHealthText"));
        Assert.Contains("sound: game", output);
    }

    [Fact]
    public void AnUnchargedRoundLeavesTheCityStandingAndHomeOpensTheMenu()
    {
        Host.Start("city");
        // With no input for 60 s, the round ends on its own.
        string output = Host.Run("wait 2\nclick PlayButton\nwait 60\nshow");
        Assert.Contains("text=\"City Survives!\"", Host.Line(output, "TitleText"));
        Assert.Contains("text=\"Damage:\\n£0\"", Host.Line(output, "DamageText"));
        // A surviving city writes no Cities key, unlike the destroyed round, which writes
        // Cities=1.
        Assert.DoesNotContain("pref Cities", output);

        output = Host.Run("click HomeButton\nwait 2\nshow");
        Assert.NotNull(Host.Line(output, "PlayButton"));
        Assert.Null(Host.Line(output, "TitleText"));
    }

    [Fact]
    public void ThePaperShowsWhenTheScreenshotCannotBeSaved()
    {
        Host.Start("city");
        // A plain file with the texture folder's name stops the screenshot from being saved. The
        // round must still show the paper, with no texture.
        if (System.IO.Directory.Exists("Data/NewspaperTexture")) System.IO.Directory.Delete("Data/NewspaperTexture", true);
        System.IO.File.WriteAllText("Data/NewspaperTexture", "");
        try
        {
            string output = Host.Run("wait 2\nclick PlayButton\nwait 60\nshow");
            Assert.Contains("text=\"City Survives!\"", Host.Line(output, "TitleText"));
            Assert.Contains("texture=none", Host.Line(output, "NewsPicture"));
        }
        finally
        {
            // Deleting the file lets later tests create the folder again.
            System.IO.File.Delete("Data/NewspaperTexture");
        }
    }

    [Fact]
    public void CityHealthGrowsByLevelAndIsCappedAtTheFifth()
    {
        // The index is the level. Each step up to level 4 raises the health, and index 5 repeats
        // index 4, which shows the cap.
        float[] expected = { 100, 136, 208, 424, 1072, 1072 };
        for (int level = 0; level < expected.Length; level++)
            Assert.Equal(expected[level], new GameManager.City(level).GetMaxHealth());
    }

    [Fact]
    public void EarnMorePaysPointNinePerDamagePointAndLevel()
    {
        Host.Start("city", "EarnMore=2\nUserMoney=10");
        // Calling ShowLevelOver directly skips playing a round. With EarnMore at 2 and damage 100,
        // the paper shows £330, and that is added to the saved 10 to give 340.
        GameObject.Find("GameManager").GetComponent<GameManager>().m_NewsPaper.ShowLevelOver(false, 100);
        string output = Host.Run("show");
        Assert.Contains("text=\"Damage:\\n£330\"", Host.Line(output, "DamageText"));
        Assert.Contains("pref UserMoney=340", output);
    }
}

public class StoreTests
{
    [Fact]
    public void BuyingLevelsSpendsCashUntilTheNextIsUnaffordable()
    {
        Host.Start("city", "UserMoney=1200");
        // Starting from 1200, the first level costs 100, which leaves £1100, and the next price
        // shows £475. Tier 1 unlocks and tier 2 stays locked.
        string output = Host.Run("wait 2\nclick StoreButton\nwait 2\nclick MaxDamage\nwait 1\nshow");
        Assert.Contains("animator=StoreEnter", Host.Line(output, "Store"));
        Assert.Contains("text=\"£1100\"", Host.Line(output, "CurrentMoney"));
        Assert.Contains("text=\"£475\"", Host.Line(output, "MaxDamagePrice"));
        Assert.Contains("material=unlocked", Host.Line(output, "MaxDamageTier1"));
        Assert.Contains("material=locked", Host.Line(output, "MaxDamageTier2"));
        Assert.Contains("pref MaxDamage=1", output);

        // These three clicks buy two levels, taking MaxDamage from 1 to 3 and cash from 1100 to
        // £50. That is below the next price of £1075, so the item greys out.
        output = Host.Run("click MaxDamage\nclick MaxDamage\nwait 1\nclick MaxDamage\nwait 1\nshow");
        Assert.Contains("text=\"£50\"", Host.Line(output, "CurrentMoney"));
        Assert.Contains("text=\"£1075\"", Host.Line(output, "MaxDamagePrice"));
        Assert.Contains("material=greyed", Host.Line(output, "MaxDamage"));
        Assert.Contains("pref MaxDamage=3", output);
    }

    [Fact]
    public void TheFourthLevelIsTheLastAndShowsMax()
    {
        Host.Start("city", "UserMoney=2000\nMaxDamage=3");
        // With three levels owned, the fourth costs 1075: 2000 - 1075 leaves 925, and the price
        // text turns to MAX.
        string output = Host.Run("wait 2\nclick StoreButton\nwait 2\nclick MaxDamage\nwait 1\nshow");
        Assert.Contains("text=\"MAX\"", Host.Line(output, "MaxDamagePrice"));
        Assert.Contains("material=maxed", Host.Line(output, "MaxDamage"));
        Assert.Contains("pref UserMoney=925", output);
    }

    [Fact]
    public void ReleasingAfterDraggingOffBuysNothing()
    {
        Host.Start("city", "UserMoney=1200");
        // The press starts on MaxDamage but the release happens at 0 0, so the item only goes back
        // to raised, and nothing is spent or saved.
        string output = Host.Run("wait 2\nclick StoreButton\nwait 2\nmouse MaxDamage\ndown Mouse0\nmouse 0 0\nwait 0.5\nup Mouse0\nwait 0.5\nshow");
        Assert.Contains("material=raised", Host.Line(output, "MaxDamage"));
        Assert.Contains("pref UserMoney=1200", output);
        Assert.DoesNotContain("pref MaxDamage", output);
    }

    [Fact]
    public void ABoughtTryCountsInTheNextRound()
    {
        Host.Start("city", "UserMoney=1200");
        // Sending PlayButton to the Store object starts a round straight from the store. After 10
        // s, the attempt counter includes the bought try and shows 4.
        string output = Host.Run("wait 2\nclick StoreButton\nwait 2\nclick MoreTries\nwait 0.5\nsend Store PlayButton\nwait 10\nshow");
        Assert.Contains("text=\"4\"", Host.Line(output, "AttemptText"));
        Assert.Null(Host.Line(output, "Store"));
    }
}
