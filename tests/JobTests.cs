/*
 * Plays scripted action lines through Program.Do against the scenes Program builds, then asserts
 * on objects, prefs, statics and captured console output. Begin resets prefs, two static menu
 * flags and timeScale before loading a scene, and Play captures what a batch of lines prints.
 * Engine, prefs and the game's statics all persist across tests, so tests must run one at a time
 * and each starts with Begin. Timings are cumulative wait seconds after an enter, each bracketed
 * by one assertion before and one after the expected moment.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the example's scenes and actions, then the rules they rest on.
/// </summary>
public class JobTests {

    // A fresh install at the given level and progress, sound on.
    static void Begin(string scene, int level = 1, int progress = 1)
    {
        // Without the clear, keys such as "BusSelected" or "control" from an earlier test would
        // leak in.
        PlayerPrefs.entries.Clear();
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("BussLevelCompleted", progress);
        // These statics survive scene loads and earlier tests.
        CanvasPanelHandler.levelPanelOn = CanvasPanelHandler.mute = false;
        // Pause and completion tests leave timeScale at 0, which would make every later frame
        // advance no time.
        Time.timeScale = 1;
        Program.Begin(scene);
    }

    // Runs the actions and returns what they printed.
    static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        // The writer stays redirected after Play returns, so the "scene:" line from Begin lands in
        // the previous test's writer, never in a returned string.
        System.Console.SetOut(output);
        foreach (string line in lines) Program.Do(line);
        return output.ToString();
    }

    static GameObject Find(string name) { return Program.Find(name); }
    static RCCCarControllerV2 Bus { get { return RCCCarControllerV2.Instance; } }
    /// <summary>
    /// Dropped passengers are Instantiate copies of the Prefabs template, which gives them the
    /// "(Clone)" suffix.
    /// </summary>
    static GameObject[] DroppedPassengers() { return Engine.objects.Where(o => o.name == "Passenger(Clone)").ToArray(); }

    [Fact]
    public void MenuOpensAndComesBackToLevelSelectionWithSoundRestored()
    {
        Begin("MainMenu");
        Assert.True(Find("MainMenu").activeSelf);
        Assert.True(Find("Sound").GetComponent<Toggle>().isOn);

        string output = Play("CanvasPanelHandler.OnSoundToggle false", "ButtonScript.Next", "show");
        Assert.True(Find("LevelSelection").activeSelf);
        Assert.False(Find("MainMenu").activeSelf);
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        Assert.Equal("toggleoff", Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ad: LoadVideoAd", output);
    }

    [Fact]
    public void SoundToggleMutesForResumeAndUnmutes()
    {
        Begin("MainMenu");
        Play("CanvasPanelHandler.OnSoundToggle false");
        Assert.Equal(0, AudioListener.volume);
        Play("CanvasPanelHandler.OnSoundToggle true");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("toggleOn", Find("Image").GetComponent<Image>().sprite.name);

        // Muting before PlayLevel must still hold after Resume, since the mute flag is static.
        // During wait 0.1 the loading panel requests GamePlay, the load happens at the end of a
        // frame, and the next frame starts the game scene.
        Play("CanvasPanelHandler.OnSoundToggle false", "CanvasPanelHandler.PlayLevel 1", "wait 0.1", "GameOverAndCompleteHandler.PausePanelFunc", "GameOverAndCompleteHandler.Resume");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void SteeringIsSavedHighlightedAndTurnedOffWhilePaused()
    {
        Begin("MainMenu");
        Play("CanvasPanelHandler.SteeringControl");
        Assert.Equal("steering", PlayerPrefs.GetString("control"));
        // The chosen control is tinted (255, 180, 0, 255) and the others stay white.
        Assert.Equal(new Color32(255, 180, 0, 255), Find("Steering").GetComponent<Image>().color);
        Assert.Equal(new Color32(255, 255, 255, 255), Find("Buttons").GetComponent<Image>().color);

        Play("CanvasPanelHandler.PlayLevel 1", "wait 0.1", "GameOverAndCompleteHandler.Resume");
        Assert.True(Bus.steeringWheelControl);
        Play("GameOverAndCompleteHandler.PausePanelFunc");
        Assert.False(Bus.steeringWheelControl);
    }

    [Fact]
    public void SettingsOpenFromTheButtonAndClose()
    {
        Begin("MainMenu");
        Play("ButtonScript.Setting");
        Assert.True(Find("Settings").activeSelf);
        // Opening Settings must set "off" to false; if it were never set, the index would throw
        // KeyNotFoundException.
        Assert.False(Find("Settings").GetComponent<Animator>().bools["off"]);
        Play("CanvasPanelHandler.settingsClose");
        Assert.True(Find("Settings").GetComponent<Animator>().bools["off"]);
    }

    [Fact]
    public void SelectingAnUnlockedBusSavesItAndOpensLevels()
    {
        // Progress 4 unlocks bus 2, while progress 3 (checked later) keeps it locked.
        Begin("MainMenu", progress: 4);
        Play("ButtonScript.Play", "CanvasPanelHandler.nextBus");
        Assert.True(Find("Bus 2").activeInHierarchy);
        Assert.True(Find("SelectBus").activeInHierarchy);
        Assert.Equal("Unlocked", Find("Bus 2 status").GetComponent<Text>().text);

        string output = Play("CanvasPanelHandler.selectBuss");
        Assert.Equal(2, PlayerPrefs.GetInt("BusSelected"));
        Assert.False(Find("BusSelection").activeSelf);
        Assert.True(Find("LevelSelection").activeSelf);
        Assert.Contains("ad: ShowVideoAd", output);
    }

    [Fact]
    public void LevelsUpToProgressOpenAndPlayLevelLoadsTheGame()
    {
        Begin("MainMenu", progress: 3);
        Play("CanvasPanelHandler.selectBuss");
        // With progress 3, levels 1 to 3 have an enabled button and a hidden Lock child (child 0),
        // and level 4 stays locked.
        Assert.True(Find("Level 3").GetComponent<Button>().enabled);
        Assert.False(Find("Level 3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find("Level 4").GetComponent<Button>().enabled);
        Assert.True(Find("Level 4").transform.GetChild(0).gameObject.activeSelf);

        Play("CanvasPanelHandler.PlayLevel 3");
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TerminalHoldsTheBusWhilePassengersBoard()
    {
        Begin("GamePlay");
        Play("enter Terminal");
        // The handbrake is zeroed after the enter frame, so reading 1 later proves the stop sets
        // it during the hold.
        Bus.handbrakeInput = 0;
        Play("wait 7.9");
        Assert.True(Bus.Brake);
        Assert.Equal(1, Bus.handbrakeInput);
        Assert.Equal(2, BusStop.Counter);
        Assert.False(Find("Waiting 1").activeSelf);

        // The hold ends between 7.92 and 8.12 seconds after entering (the enter frame plus 395,
        // then 10 more frames).
        Play("wait 0.2");
        Assert.False(Bus.Brake);
        Assert.Equal(0, Bus.handbrakeInput);
        Play("leave Terminal");
        Assert.False(BusStop.BusIsOnStop);
    }

    [Fact]
    public void BoardedPassengersGetOffAtTheStopAndWalkToTheTerminal()
    {
        Begin("GamePlay");
        Play("enter Terminal", "wait 8.1", "leave Terminal", "drive 3", "enter Stop", "wait 2.1");
        Assert.True(Bus.Brake);
        GameObject[] off = DroppedPassengers();
        Assert.Equal(2, off.Length);
        Assert.Equal(-1, BusStop.Counter);
        Vector3 terminal = Find("BusTerminal").transform.position;
        // Dropped passengers start at the door and walk toward BusTerminal, so after a few frames
        // they are nearer to it than the door is.
        Assert.True(Vector3.Distance(off[0].transform.position, terminal) < Vector3.Distance(Find("Door").transform.position, terminal));

        // At 1.5 units a second, the 4.5 units from the door at (1.5, 0, 60) to BusTerminal at (6,
        // 0, 60) take 3 s. By the end of this wait the passengers are gone from Engine.objects.
        Play("wait 8");
        Assert.Empty(DroppedPassengers());
    }

    [Fact]
    public void CityStopsOpenOneAfterAnother()
    {
        Begin("GamePlay");
        Play("enter Stop_1", "wait 1");
        Assert.True(Bus.Brake);
        // Stop_1 hands over to Stop_2 within 15.6 s of entering it.
        Play("wait 14.6");
        Assert.False(Find("Stop_1").activeSelf);
        Assert.True(Find("Stop_2").activeSelf);

        Play("enter Stop_2", "wait 10.6");
        Assert.True(Find("Out 1").activeSelf);
        Assert.False(Find("Out 2").activeSelf);
        // Out 1 appears by 10.6 s at Stop_2 and Out 2 between 10.6 and 15.6 s, when Stop_3 also
        // opens.
        Play("wait 5");
        Assert.True(Find("Out 2").activeSelf);
        Assert.True(Find("Stop_3").activeSelf);

        Play("enter Stop_3", "wait 6.6");
        Assert.True(Find("Bus").GetComponent<Animator>().bools["open"]);
        Assert.False(Find("Out 3").activeSelf);
        // At Stop_3 the door opens by 6.6 s and Out 3 appears between 6.6 and 10.6 s.
        Play("wait 4");
        Assert.True(Find("Out 3").activeSelf);
    }

    [Fact]
    public void StoppingInTheFinishOnACityStopCompletesTheLevel()
    {
        Begin("GamePlay", level: 3, progress: 3);
        Play("enter Stop_1", "enter Finish", "wait 11.9");
        Assert.False(Find("Complete").activeSelf);
        Assert.False(Find("Timer").activeSelf);

        // Completion falls between 11.9 and 12.1 s after entering. Progress moves from 3 to 4
        // because the level played equals the progress.
        string output = Play("wait 0.2");
        Assert.True(Find("Complete").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ad: ShowRewardedVideoAd", output);
        Assert.Equal(4, PlayerPrefs.GetInt("BussLevelCompleted"));
    }

    [Fact]
    public void PauseFreezesAndResumeRestores()
    {
        Begin("GamePlay");
        string output = Play("GameOverAndCompleteHandler.PausePanelFunc");
        Assert.True(Find("Pause").activeSelf);
        Assert.False(Find("Timer").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ad: ShowVideoAd", output);

        Play("GameOverAndCompleteHandler.Resume");
        Assert.False(Find("Pause").activeSelf);
        Assert.True(Find("Timer").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void GameOverFreezesAndShowsAnInterstitial()
    {
        Begin("GamePlay");
        string output = Play("GameOverAndCompleteHandler.GameOverFunc");
        Assert.True(Find("GameOver").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ad: ShowIntertitial", output);
    }

    [Fact]
    public void NavigationRestartsReturnsOpensPagesAndQuits()
    {
        Begin("GamePlay");
        Play("GameOverAndCompleteHandler.PermissionPanelForMoreAppsFunc");
        Assert.True(Find("MoreAppsPermission").activeSelf);
        Play("GameOverAndCompleteHandler.RejectedPermissionPanelForMoreAppsFunc", "GameOverAndCompleteHandler.PausePanelFunc", "ButtonScript.Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.False(Find("Pause").activeSelf);

        Play("ButtonScript.MainMenu", "CanvasPanelHandler.PermissionPanelForMoreAppsFunc");
        Assert.True(Find("MainMenu").activeSelf);
        Assert.True(Find("MoreAppsPermission").activeSelf);
        string output = Play("CanvasPanelHandler.RejectedPermissionPanelForMoreAppsFunc", "ButtonScript.RateUs", "ButtonScript.MoreApps", "ButtonScript.Quit");
        Assert.False(Find("MoreAppsPermission").activeSelf);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("open https://play.google.com/store/apps/dev?id=", output);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BusesLockBelowTheirProgressAndTheChoiceWraps()
    {
        Begin("MainMenu", progress: 7);
        Play("ButtonScript.Play", "CanvasPanelHandler.PrevBus");
        Assert.True(Find("Bus 3").activeSelf);
        Assert.False(Find("SelectBus").activeSelf);
        Assert.Equal("Locked", Find("Bus 3 status").GetComponent<Text>().text);
        // PrevBus from the first bus wraps to bus 3, and two nextBus calls go 3 to 1 to 2.
        Play("CanvasPanelHandler.nextBus", "CanvasPanelHandler.nextBus");
        Assert.True(Find("Bus 2").activeSelf);
        Assert.True(Find("SelectBus").activeSelf);

        Begin("MainMenu", progress: 3);
        Play("ButtonScript.Play", "CanvasPanelHandler.nextBus");
        Assert.False(Find("SelectBus").activeSelf);
        Begin("MainMenu", progress: 8);
        Play("ButtonScript.Play", "CanvasPanelHandler.PrevBus");
        Assert.Equal("Unlocked", Find("Bus 3 status").GetComponent<Text>().text);
    }

    [Fact]
    public void ThreeGetOffOnBusyLevelsAndNoneWhileTheBusIsFast()
    {
        Begin("GamePlay", level: 12);
        // Counter is static and not reset by Begin, so it is set here.
        BusStop.Counter = 1;
        Play("drive 5", "enter Stop", "wait 1");
        Assert.False(Bus.Brake);
        Assert.Empty(DroppedPassengers());

        // Speed 5 gets no brake and no drop-off, while 4.9 does, so the limit lies between them.
        // Level 12 drops three passengers.
        Play("drive 4.9", "wait 4.1");
        Assert.Equal(3, DroppedPassengers().Length);
    }

    [Fact]
    public void ProgressOnlyAdvancesOnTheHighestOpenLevel()
    {
        Begin("GamePlay", level: 1, progress: 3);
        Play("enter Stop_1", "enter Finish", "wait 12.1");
        Assert.True(Find("Complete").activeSelf);
        // Level 1 is below progress 3, so completing it leaves the progress unchanged.
        Assert.Equal(3, PlayerPrefs.GetInt("BussLevelCompleted"));
    }

    [Fact]
    public void TimerStaysHiddenOnResumeFromLevel16()
    {
        Begin("GamePlay", level: 16);
        Play("GameOverAndCompleteHandler.PausePanelFunc", "GameOverAndCompleteHandler.Resume");
        Assert.False(Find("Timer").activeSelf);
    }

    [Fact]
    public void LeavingACityStopEarlyReleasesTheBusAndKeepsTheNextClosed()
    {
        Begin("GamePlay");
        // Leaving after 1 s releases the brake, and even 16 s later Stop_2 has not opened.
        Play("enter Stop_1", "wait 1", "leave Stop_1", "wait 16");
        Assert.False(Bus.Brake);
        Assert.True(Find("Stop_1").activeSelf);
        Assert.False(Find("Stop_2").activeSelf);
    }
}
