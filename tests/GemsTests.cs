/*
 * Drives the gems scene through Host, and at times through scene objects fetched with
 * GameObject.Find, checking show lines, sounds, labels and scene loads. The first group covers
 * player movement, landings that throw gems, and scoring. The second covers the timer, the MenuUI
 * messages, camera switching, level reset and click placement of the target. Several tests change
 * component fields or Time.timeScale between Host.Start and Host.Run, so the change is in place
 * before the commands run.
 */
using UnityEngine;
using Xunit;

public class GemsTests
{
    [Fact]
    public void AHardLandingThrowsGemsThatScoreForThePlayer()
    {
        Host.Start("gems");
        // A jump from the pad ends in a hard landing. Two seconds cover the fall, the gem throw
        // and the scoring.
        string output = Host.Run("wait 1\npress P1Jump\nwait 2\nshow");
        Assert.Contains("sound: swoosh", output);
        Assert.Contains("Player 1 - Score :30", output);
        // Splitting on the sound text gives one more piece than there are matches, so this counts
        // exactly ten gem sounds.
        Assert.Equal(10, output.Split("sound: gem").Length - 1);
        Assert.Contains("text=\"Score:\\n30\"", Host.Line(output, "P1Score"));
        Assert.Contains("image=on sprite=P1Win", Host.Line(output, "P1Win"));
        Assert.Contains("particles=playing", Host.Line(output, "Particles"));
        Assert.Contains("animator=Torus|TorusAction", Host.Line(output, "Torus"));
        // The wave is checked at its spawn position before it expires. One second later it is
        // gone.
        Assert.StartsWith("Wave(Clone) (0.00, 0.80, 0.00)", Host.Line(output, "Wave(Clone)"));

        output = Host.Run("wait 1\nshow");
        Assert.Null(Host.Line(output, "Wave(Clone)"));
    }

    [Fact]
    public void StandingOnThePadSpawnsNothing()
    {
        Host.Start("gems");
        // Without a jump there is no landing, so there is no swoosh and no wave, and the win image
        // stays off.
        string output = Host.Run("wait 1\nshow");
        Assert.DoesNotContain("sound: swoosh", output);
        Assert.Null(Host.Line(output, "Wave(Clone)"));
        Assert.Contains("image=off", Host.Line(output, "P1Win"));
    }

    [Fact]
    public void AGemOnTheFloorVanishesAfterASecond()
    {
        Host.Start("gems");
        // Spawns the pad's first diamond prefab on the floor away from the pad. It is still there
        // at 0.8 s and gone by 1.3 s.
        var gem = GameObject.Find("Pad").GetComponent<DiamondUp>().diamonds[0];
        UnityEngine.Object.Instantiate(gem, new Vector3(6, 0.5f, 6), Quaternion.identity);
        Assert.NotNull(Host.Line(Host.Run("wait 0.8\nshow"), "Gem1(Clone)"));
        Assert.Null(Host.Line(Host.Run("wait 0.5\nshow"), "Gem1(Clone)"));
    }

    [Fact]
    public void AxesWalkThePlayerRelativeToTheCameraAndShiftHalvesIt()
    {
        Host.Start("gems");
        string output = Host.Run("axis P1Horizontal 1\nwait 1\nshow");
        // A full axis held for one second moves P1 about 2 units along x.
        Assert.Matches(@"^P1 \(2\.0\d, 0\.00, 0\.00\).* horizontal=1\.00 .*isMoving=True", Host.Line(output, "P1"));

        // Host.Start resets the scene, so the shifted run also starts from the origin. Holding
        // LeftShift halves the distance to about 1.
        Host.Start("gems");
        output = Host.Run("down LeftShift\naxis P1Horizontal 1\nwait 1\nshow");
        Assert.StartsWith("P1 (1.0", Host.Line(output, "P1"));
    }

    [Fact]
    public void SmallAxisDriftStaysInTheDeadZone()
    {
        Host.Start("gems");
        // An axis of 0.05 falls inside the dead zone and leaves isMoving False, while 0.2 is
        // enough to move.
        Assert.Contains("isMoving=False", Host.Line(Host.Run("axis P1Vertical 0.05\nwait 0.1\nshow"), "P1"));
        Assert.Contains("isMoving=True", Host.Line(Host.Run("axis P1Vertical 0.2\nwait 0.1\nshow"), "P1"));
    }

    [Fact]
    public void ACrouchingPlayerDoesNotJump()
    {
        Host.Start("gems");
        // Holding C crouches the player, so pressing jump leaves P1 at the origin.
        string output = Host.Run("down C\npress P1Jump\nwait 0.3\nshow");
        Assert.StartsWith("P1 (0.00, 0.00, 0.00)", Host.Line(output, "P1"));
        Assert.Contains("Crouch=True", Host.Line(output, "P1"));
    }

    [Fact]
    public void PlayersBumpingPlayTheBoing()
    {
        Host.Start("gems");
        // Walking P2 left for two seconds brings it into P1.
        Assert.Contains("sound: boing", Host.Run("axis P2Horizontal -1\nwait 2"));
    }

    [Fact]
    public void GlassAlphaIsLowered()
    {
        Host.Start("gems");
        Assert.Contains("color=(1.00, 1.00, 1.00, 0.50)", Host.Line(Host.Run("wait 0.1\nshow"), "Glass"));
    }
}

public class TimerAndMenuScriptTests
{
    [Fact]
    public void TheCountdownEndsOnTheEndScreenWithItsLastTime()
    {
        Host.Start("gems");
        // After 3 s the countdown label reads 00:57:00. The further 58 s run past zero, which
        // loads endlevel, stops time and prints the last time.
        Assert.Contains("label: 00:57:00", Host.Run("wait 3\nshow"));
        string output = Host.Run("wait 58\nshow");
        Assert.Contains("scene: endlevel", output);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("text=\"Timer: 00:00:00\"", Host.Line(output, "EndText"));
    }

    [Fact]
    public void CountingUpFreezesTheGameAtEndtime()
    {
        Host.Start("gems");
        var timer = GameObject.Find("Timer").GetComponent<Timer>();
        // Switches the timer to count up from 0 with Endtime 2. After 3 s the label stops at
        // 00:02:00 and time freezes, but no end scene loads.
        timer.CountDownTimer = false;
        timer.NormalTimer = true;
        timer.timerStartat = 0;
        timer.Endtime = 2;
        string output = Host.Run("wait 3\nshow");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("label: 00:02:00", output);
        Assert.DoesNotContain("scene: endlevel", output);
    }

    [Fact]
    public void MenuUILoadsScenesAfterClosingThePauseMenuAndOpensUrls()
    {
        Host.Start("gems");
        // Time starts frozen as if paused. SceneLoad must set timeScale back to 1 when it loads
        // endlevel, and LoadURL prints the URL it opens.
        Time.timeScale = 0;
        string output = Host.Run("send MenuUI(Clone) LoadURL http://localhost/\nsend MenuUI(Clone) SceneLoad endlevel\nwait 0.1");
        Assert.Contains("url: http://localhost/", output);
        Assert.Contains("scene: endlevel", output);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextCameraWrapsAroundAndNamesTheActiveOne()
    {
        Host.Start("gems");
        string output = Host.Run("send CameraSwitch NextCamera\nshow");
        Assert.Contains("text=\"Camera B\"", Host.Line(output, "CameraLabel"));
        Assert.Equal("Camera B", Camera.main.name);
        // A second switch returns to Camera A, and Camera.main follows whichever camera is active.
        output = Host.Run("send CameraSwitch NextCamera\nshow");
        Assert.Contains("text=\"Camera A\"", Host.Line(output, "CameraLabel"));
        Assert.Equal("Camera A", Camera.main.name);
    }

    [Fact]
    public void ClickingLevelResetReloadsTheScene()
    {
        Host.Start("gems");
        Assert.Contains("scene: gems", Host.Run("click LevelReset"));
    }

    [Fact]
    public void TheTargetGoesAboveTheClickedSurfaceAndStaysOnAMiss()
    {
        Host.Start("gems");
        // A click at 500 300 hits a surface and places Target above it at height 2.5.
        Assert.StartsWith("Target (1.00, 2.50, -1.00)", Host.Line(Host.Run("click 500 300\nshow"), "Target"));

        // Tilting Camera A by -45 degrees about x makes the click at 400 300 a miss, so Target
        // keeps its last position.
        GameObject.Find("Camera A").transform.localEulerAngles = new Vector3(-45, 0, 0);
        Assert.StartsWith("Target (1.00, 2.50, -1.00)", Host.Line(Host.Run("click 400 300\nshow"), "Target"));
    }
}
