/*
 * Plays the game through the same text commands a player would type, then checks scene names,
 * shown objects, button locks, UI values, positions, PlayerPrefs and printed lines. The engine,
 * PlayerPrefs and script counters are static, which is why the assembly runs tests one at a time.
 * xUnit makes a new instance for each test, so the constructor empties PlayerPrefs and captures
 * output afresh every time. Each test then calls Game.Start, which clears the old scene's objects
 * and coroutines before building the one it needs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player would, through the scenes that example/ builds; each test starts
/// with PlayerPrefs emptied and the printed lines captured.
/// </summary>
public class JobTests
{
    /// <summary>
    /// A new writer for each test, so Printed counts only the lines written since this test began.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Without this, levels unlocked or outcomes stored by an earlier test would leak into the
        // next one.
        PlayerPrefs.DeleteAll();
        // Captures everything the game prints, including scene headers, ad lines, URLs and
        // locked-button messages.
        Console.SetOut(output);
    }

    /// <summary>
    /// Commands run in order, each completing its frames before the next starts.
    /// </summary>
    static void Run(params string[] commands) => Array.ForEach(commands, Game.Command);

    static bool Shown(string name) => Game.Find(name).activeSelf;

    static bool Open(string name) => Game.Find(name).GetComponent<Button>().interactable;

    static float Fill(string name) => Game.Find(name).GetComponent<Image>().fillAmount;

    static Vector3 At(string name) => Game.Find(name).transform.position;

    /// <summary>
    /// Counts whole lines that match exactly. Trim also removes the carriage return that Windows
    /// line endings leave after the split on '\n'.
    /// </summary>
    int Printed(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void PlayLoadsTrainSelectionOnTheNextFrame()
    {
        Game.Start("00_MainMenu");
        // The panel shows at once, but an async load only happens at the start of the next frame,
        // hence the one-frame wait below.
        Run("click Play");
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal("00_MainMenu", Engine.scene);
        Run("wait 0.02");
        Assert.Equal("01_TrainSelection", Engine.scene);
    }

    [Fact]
    public void ExitPanelOpensClosesAndQuits()
    {
        Game.Start("00_MainMenu");
        Run("click Quit");
        Assert.True(Shown("ExitPanel"));
        Run("click No");
        Assert.False(Shown("ExitPanel"));
        // "key" runs one frame with Escape released, which is enough for the menu to react.
        Run("key Escape");
        Assert.True(Shown("ExitPanel"));
        Run("click Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Game.Start("00_MainMenu");
        Run("click MoreApps", "click RateUs", "click Facebook", "click Twitter");
        Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en"));
        Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/details?id=com.example.train3D&hl=en"));
        Assert.Equal(1, Printed("OpenURL https://web.facebook.com/examplestudio/"));
        Assert.Equal(1, Printed("OpenURL https://twitter.com/example_studio"));
    }

    [Fact]
    public void BannerAtStartAndRemoveAdsHiddenOnlyWhenPurchased()
    {
        Game.Start("00_MainMenu");
        // The banner prints during the first frame that Game.Start runs.
        Assert.Equal(1, Printed("banner ad"));
        Run("click RemoveAds");
        Assert.True(Shown("RemoveAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdPurchased"));
        PlayerPrefs.SetInt("AdPurchased", 1);
        // Restarting rebuilds the menu, so the purchase flag is read again.
        Game.Start("00_MainMenu");
        Assert.False(Shown("RemoveAds"));
    }

    [Fact]
    public void CameraCirclesTheTrainLookingAtIt()
    {
        Game.Start("01_TrainSelection");
        // 2.5 seconds is 125 frames of camera motion.
        Run("wait 2.5");
        Transform camera = Game.Find("Camera").transform;
        Vector3 toTrain = (At("Train") - camera.position).normalized;
        Assert.InRange(camera.position.z, 0, 10);
        Assert.InRange(Vector3.Distance(camera.forward, toTrain), 0, 0.05f);
        Assert.InRange(Vector3.Distance(camera.position, At("Train")), 8, 10);
    }

    [Fact]
    public void UnlockedLevelsOpenAndSelectLoadsGamePlay()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        Game.Start("01_TrainSelection");
        Assert.Equal(1, Printed("banner ad"));
        Assert.Equal(10, PlayerPrefs.GetInt("MaxGameLevelNo"));
        Assert.True(Open("Level3") && !Shown("Lock3"));
        // With 2 levels unlocked, the third button is open and the fourth stays locked with its
        // lock image shown.
        Assert.False(Open("Level4") || !Shown("Lock4"));
        Run("click Level3", "click Level4");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelNo"));
        Assert.Equal(1, Printed("Level4 is locked"));
        Run("click Back", "wait 0.02");
        // Back reloads this same scene, so its header is printed twice: once from Game.Start and
        // once after the next frame.
        Assert.Equal(2, Printed("Scene 01_TrainSelection"));
        Run("click Select", "wait 0.02");
        Assert.Equal("XX_GamePlay", Engine.scene);
    }

    [Fact]
    public void SliderSetsTheTrainSpeed()
    {
        Game.Start("XX_GamePlay");
        // 50 frames; a train at about z 15 after one second means a speed near 15 units a second.
        Run("slide 0.5", "wait 1");
        Assert.Equal("15", Game.Find("SpeedText").GetComponent<Text>().text);
        Assert.InRange(At("Train").z, 14.5f, 15.5f);
        Run("slide -0.5", "wait 0.02");
        Assert.Equal("15", Game.Find("SpeedText").GetComponent<Text>().text);
        // Assert.Equal on Vector3 below and elsewhere compares the three fields exactly, through
        // the struct's default equality.
        Assert.Equal(0.5f, Game.Find("Train").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void FuelDrainsRefillsAndRunsOut()
    {
        Game.Start("XX_GamePlay");
        // 500 frames. The bar is expected to lose about 0.2 of its fill, from 1 to near 0.8.
        Run("wait 10");
        Assert.InRange(Fill("FuelBar"), 0.79f, 0.81f);
        Run("enter Train FuelStation");
        Assert.Equal(1, Fill("FuelBar"));
        // From a full bar; the outcome is stored at once, but the scene change is expected only
        // after about 2 more seconds.
        Run("wait 50.1");
        Assert.Equal("Gas", PlayerPrefs.GetString("GameOver"));
        Assert.Equal(1, Printed("interstitial ad"));
        Assert.Equal("XX_GamePlay", Engine.scene);
        Run("wait 2.1");
        Assert.Equal("OO_GameOver", Engine.scene);
        Assert.True(Shown("OutOfGas"));
    }

    [Fact]
    public void BustsCountAndGangstersHide()
    {
        Game.Start("XX_GamePlay");
        Run("hit Gangster1 Train");
        // bustedCount is static, so only the fresh scene in this test keeps it at 1 here.
        Assert.Equal(1, Distance.bustedCount);
        Assert.Equal(1, Printed("interstitial ad"));
        Run("enter Gangster2 Heli");
        Assert.Equal(2, Distance.bustedCount);
        // A second bust within the same scene prints no further interstitial.
        Assert.Equal(1, Printed("interstitial ad"));
        // Both gangsters stay visible for 1.9 s and are gone by 2.1 s.
        Run("wait 1.9");
        Assert.True(Shown("Gangster1"));
        Run("wait 0.2");
        Assert.False(Shown("Gangster1") || Shown("Gangster2"));
    }

    [Fact]
    public void HeliFacesTheLastEnemyInRange()
    {
        Game.Start("XX_GamePlay");
        // Checked right after the first frame; Gangster2, at z 90, is the enemy the heli is
        // expected to face.
        Vector3 toGangster2 = (At("Gangster2") - At("Heli")).normalized;
        Assert.InRange(Vector3.Distance(Game.Find("Heli").transform.forward, toGangster2), 0, 0.001f);
    }

    [Fact]
    public void CarWheelsSpinUntilTheTrainTouchesIt()
    {
        Game.Start("XX_GamePlay");
        Transform wheel = Game.Find("Wheel4").transform;
        Vector3 facing = wheel.forward;
        // A single frame is enough to turn the wheels.
        Run("wait 0.02");
        Assert.NotEqual(facing, wheel.forward);
        Run("enter Car Train");
        Vector3 stopped = At("Car");
        facing = wheel.forward;
        // After the train touches the car, neither the car's position nor the wheels' facing may
        // change over 50 frames.
        Run("wait 1");
        Assert.Equal(stopped, At("Car"));
        Assert.Equal(facing, wheel.forward);
    }

    [Fact]
    public void PauseFreezesAndResumeRestartHomeUndoIt()
    {
        Game.Start("XX_GamePlay");
        Run("slide 0.5", "wait 1", "click Pause");
        Assert.True(Shown("PausePanel"));
        Vector3 train = At("Train");
        float fuel = Fill("FuelBar");
        Run("wait 1");
        Assert.Equal(train, At("Train"));
        Assert.Equal(fuel, Fill("FuelBar"));
        Run("click Resume", "wait 1");
        Assert.False(Shown("PausePanel"));
        Assert.True(At("Train").z > train.z && Fill("FuelBar") < fuel);
        Run("click Pause", "click Restart");
        // Restart builds the scene a second time and must bring the time scale back to 1 from the
        // pause.
        Assert.Equal(2, Printed("Scene XX_GamePlay"));
        Assert.Equal(1, Time.timeScale);
        Run("click Pause", "click Home");
        Assert.Equal("00_MainMenu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelCompleteOnTheLastLevelUnlocksAndHidesNext()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 9);
        Game.Start("01_TrainSelection");
        Run("click Level10");
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        Game.Start("OO_GameOver");
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("Next"));
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
        PlayerPrefs.SetInt("CurrentLevelNo", 2);
        Game.Start("OO_GameOver");
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void ButtonsLoadTheirScenesAndNextWrapsLevel9To0()
    {
        // PlayerPrefs are not cleared between passes, so each pass resets the level number before
        // building.
        foreach ((string button, string scene) in new[] { ("Next", "XX_GamePlay"), ("Restart", "XX_GamePlay"), ("Home", "00_MainMenu") })
        {
            PlayerPrefs.SetInt("CurrentLevelNo", 9);
            Game.Start("OO_GameOver");
            Run("click " + button);
            Assert.True(Shown("LoadingPanel"));
            Run("wait 0.02");
            Assert.Equal(scene, Engine.scene);
            // Next moves level 9 to 0; Restart and Home leave it at 9.
            Assert.Equal(button == "Next" ? 0 : 9, PlayerPrefs.GetInt("CurrentLevelNo"));
        }
    }

    [Theory]
    [InlineData("LevelComplete", "LevelComplete")]
    [InlineData("TimeUp", "TimeUp")]
    [InlineData("Gas", "OutOfGas")]
    public void GameOver_EachOutcomeShowsItsOwnDialogOnce(string outcome, string dialog)
    {
        PlayerPrefs.SetInt("CurrentLevelNo", 2);
        PlayerPrefs.SetInt("MaxGameLevelNo", 10);
        PlayerPrefs.SetString("GameOver", outcome);
        Game.Start("OO_GameOver");
        // 50 frames, in case any dialog is shown after a delay.
        Run("wait 1");
        foreach (string name in new[] { "LevelComplete", "TimeUp", "OutOfGas" })
        {
            Assert.Equal(name == dialog, Shown(name));
        }
        Assert.Equal(1, Printed("interstitial ad"));
        Assert.True(Shown("Next"));
        // Completing level index 2 is expected to unlock 3 levels. Other outcomes leave the count
        // at 0 because PlayerPrefs start empty.
        Assert.Equal(outcome == "LevelComplete" ? 3 : 0, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void LevelSelection_UnlockedPastTheButtonsOpensThemAll()
    {
        // More unlocked levels than there are buttons must not fail; all ten open.
        PlayerPrefs.SetInt("LevelsUnlocked", 15);
        Game.Start("01_TrainSelection");
        Assert.All(Enumerable.Range(1, 10), i => Assert.True(Open("Level" + i) && !Shown("Lock" + i)));
    }

    [Fact]
    public void Fuelbar_SecondRefillWithin5SecondsDoesNothing()
    {
        Game.Start("XX_GamePlay");
        // The second refill comes 4.9 s after the first and is ignored, so the bar has kept
        // draining below 0.91.
        Run("wait 10", "enter Train FuelStation", "wait 4.9", "enter Train FuelStation");
        Assert.True(Fill("FuelBar") < 0.91f);
        // By now 5.1 s have passed since the last accepted refill, so this one fills the bar.
        Run("wait 0.2", "enter Train FuelStation");
        Assert.Equal(1, Fill("FuelBar"));
    }

    [Fact]
    public void Distance_SecondContactWithin5SecondsDoesNotCountAndRestartResets()
    {
        Game.Start("XX_GamePlay");
        // The second hit comes 1 s after the first, inside the 5-second window, so it is not
        // counted.
        Run("hit Gangster1 Train", "wait 1", "hit Gangster1 Train");
        Assert.Equal(1, Distance.bustedCount);
        // Restart reloads the scene on the next frame, which is expected to bring the static count
        // back to 0.
        Run("click Pause", "click Restart", "wait 0.02");
        Assert.Equal(0, Distance.bustedCount);
    }

    [Fact]
    public void TireRotation_OtherContactLeavesTheCarMoving()
    {
        Game.Start("XX_GamePlay");
        // Contact from anything but the train leaves the car running along +z at 5 units a second.
        Run("enter Car FuelStation");
        Vector3 car = At("Car");
        Run("wait 1");
        Assert.True(At("Car").z > car.z);
    }
}
