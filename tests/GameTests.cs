using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test per thing the game does, then the branches those rest on. Each test loads a fresh
/// scene of the start and steps the stand-in's frames.
/// </summary>
public class GameTests
{
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Debug.Log and LogError write to Console, so this log is where the tests look for
        // messages and errors.
        Console.SetOut(log);
        Program.AddScenes();
        // A test that pauses leaves timeScale at 0, which would freeze game time in every later
        // test.
        Time.timeScale = 1f;
        // Axis values sit in a static dictionary and would carry over from a test that set them.
        Input.SetAxis("Horizontal", 0f);
    }

    private static void Step()
    {
        Engine.RunFrame(1f / 60f);
    }

    private static void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        // The load only queues, so one frame builds the scene; that same frame then runs Start and
        // a first Update on the new scripts.
        Step();
    }

    private static T Find<T>(string name) where T : Component
    {
        // Takes the first object of that name, inactive ones included; a name not found throws
        // NullReferenceException.
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The game scene, past the toggle that enables the controls at 3 s.
    /// </summary>
    private static PlayerController StartPlaying()
    {
        Load("Game");
        // 3.1 s is 186 frames, landing after the 3 s toggle; with the load frame, game time is
        // about 3.12 s.
        Program.Wait(3.1f);
        return Find<PlayerController>("Player");
    }

    [Fact]
    public void SplashTriggersEachAnimatorInTurnThenLoadsTheNextScene()
    {
        Load("Splash");
        Animator[] animators = Find<SplashController>("Splash").animators;
        Program.Wait(0.9f);
        // At about 0.92 s (load frame plus 54), only the logo has its trigger; the next check
        // bounds the title's delay to at most about 1.22 s.
        Assert.Equal(new[] { "LogoIn", null, null }, animators.Select(a => a.state));
        Program.Wait(0.3f);
        Assert.Equal(new[] { "LogoIn", "TitleIn", null }, animators.Select(a => a.state));
        Program.Wait(0.4f);
        Assert.Equal("SubtitleIn", animators[2].state);
        Program.Wait(1.1f);
        // Still the splash at about 2.72 s, the menu by about 2.92 s; a requested load shows one
        // frame after the call.
        Assert.Equal(new[] { "Splash" }, SceneManager.loadedScenes);
        Program.Wait(0.2f);
        Assert.Equal(new[] { "MainMenu" }, SceneManager.loadedScenes);
    }

    [Fact]
    public void AnyKeySpeedsUpTheLaterDelaysAndEveryAnimatorButTheFirst()
    {
        Load("Splash");
        Animator[] animators = Find<SplashController>("Splash").animators;
        // Seen only by the next frame's Update, since every frame ends by clearing the keys.
        Input.Press(KeyCode.Return);
        Program.Wait(0.9f);
        Assert.Null(animators[1].state);
        Program.Wait(0.4f);
        // Checked at about 1.32 s, when the subtitle has already started, earlier than its bound
        // of about 1.62 s without the key; only the logo's animator keeps speed 1.
        Assert.Equal(new[] { 1f, 2f, 2f }, animators.Select(a => a.speed));
        Assert.Equal("SubtitleIn", animators[2].state);
        Program.Wait(0.5f);
        Assert.Equal(new[] { "Splash" }, SceneManager.loadedScenes);
        Program.Wait(0.2f);
        Assert.Equal(new[] { "MainMenu" }, SceneManager.loadedScenes);
    }

    [Fact]
    public void MenuButtonsLoadTheNamedSceneInPlaceOfEveryLoadedOneAndAnUnknownNameNone()
    {
        Load("MainMenu");
        Find<MainMenuScript>("MainMenu").GoToScene("Credits");
        Step();
        // A Single load empties the object list, so the menu's objects are gone.
        Assert.Null(GameObject.Find("MainMenu"));
        Find<CreditsScript>("Credits").GoToScene("Game");
        Step();
        Find<GameController>("GameController").GoToScene("Options");
        Step();
        Assert.Equal(new[] { "Options" }, SceneManager.loadedScenes);
        Assert.Null(GameObject.Find("Player"));
        Find<OptionsScript>("Options").ReturnToPreviousScene();
        Step();
        Find<MainMenuScript>("MainMenu").GoToScene("Nowhere");
        Step();
        Assert.Equal(new[] { "MainMenu" }, SceneManager.loadedScenes);
        // An unknown name logs the error and queues nothing, so the MainMenu loaded before stays.
        Assert.Contains("Error: Scene 'Nowhere'", log.ToString());
    }

    [Fact]
    public void AnAdditiveLoadKeepsTheLoadedObjects()
    {
        Load("Game");
        // Additive skips clearing the object list, so both scenes' objects coexist.
        Find<GameController>("GameController").LoadSceneAdditive("Options");
        Step();
        Assert.Equal(new[] { "Game", "Options" }, SceneManager.loadedScenes);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.NotNull(GameObject.Find("Options"));
    }

    [Fact]
    public void PauseMenuShowsThePanelAndFreezesTimeUntilToggledAgain()
    {
        Load("Game");
        GameController game = Find<GameController>("GameController");
        // Acts at once, with no frame needed.
        game.TogglePauseMenu();
        Assert.True(game.PauseMenuUIPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        game.TogglePauseMenu();
        Assert.False(game.PauseMenuUIPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TimeDisplayShowsMinutesAndSecondsAndStopsWhilePaused()
    {
        Load("Game");
        // 7542 frames plus the load frame is about 125.72 s, shown floored as 2 minutes and 05
        // seconds.
        Program.Wait(125.7f);
        TMP_Text text = Find<TMP_Text>("Timer");
        Assert.Equal("Time: 2:05", text.text);
        Find<GameController>("GameController").TogglePauseMenu();
        // At timeScale 0 each frame adds 0 to Time.time, so the text keeps its value.
        Program.Wait(10f);
        Assert.Equal("Time: 2:05", text.text);
    }

    [Fact]
    public void PlayerIdlesAtOneSecondAndWalksWithTheAxisOnceControlsToggleAtThree()
    {
        Load("Game");
        PlayerController player = Find<PlayerController>("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", 1f);
        Program.Wait(1.1f);
        Assert.Equal("PlayerIdle", player.animator.state);
        // Before the toggle the axis moves nothing, so x stays exactly 0.
        Assert.Equal(0f, player.transform.position.x);
        Program.Wait(2f);
        Assert.Equal("PlayerMove", player.animator.state);
        Assert.True(player.transform.position.x > 0f);
        body.velocity = new Vector2(10f, 2f);
        Input.SetAxis("Horizontal", -0.5f);
        Step();
        Assert.True(player.spriteRenderer.flipX);
        // The axis sets only x: -0.5 · 10 = -5 replaces 10, while the y of 2 set by hand is kept.
        Assert.Equal(new Vector2(-5f, 2f), body.velocity);
        Input.SetAxis("Horizontal", 0f);
        Step();
        Assert.Equal("PlayerIdle", player.animator.state);
    }

    [Fact]
    public void ControlsThatStartEnabledTurnOffAtThreeSeconds()
    {
        Load("Game");
        PlayerController player = Find<PlayerController>("Player");
        // Set before the 3 s toggle, which flips it off; axis 1 gives x velocity 10 meanwhile.
        player.controlEnabled = true;
        Input.SetAxis("Horizontal", 1f);
        Step();
        Assert.Equal(10f, player.GetComponent<Rigidbody2D>().velocity.x);
        Program.Wait(3f);
        Input.SetAxis("Horizontal", -1f);
        Step();
        Assert.False(player.spriteRenderer.flipX);
        // Past the toggle, axis -1 no longer flips the sprite or changes the velocity.
        Assert.Equal(10f, player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ATapPlaysThePressAnimationAndALongHoldPushesOnlyTheBlocks()
    {
        PlayerController player = StartPlaying();
        InteractCircleController ring = player.InteractCircle.GetComponent<InteractCircleController>();
        Input.Press(KeyCode.Space);
        Step();
        float pressed = Time.time;
        Program.Wait(0.5f);
        // After 30 frames the fill equals the seconds held since the press frame exactly, so it
        // grows by 1 per second.
        Assert.Equal(Time.time - pressed, ring.fillAmount);
        Input.Release(KeyCode.Space);
        Step();
        // Released at about 0.52 s, a short press: the fill drops to 0 and the short sound and
        // press animation play.
        Assert.Equal(0f, ring.fillAmount);
        Assert.Equal("ShortPress", player.audioSrc.playing.name);
        Assert.Equal("InteractButtonPress", ring.animator.state);

        Input.Press(KeyCode.Space);
        Program.Wait(1.6f);
        // 1.6 s is 96 frames; the fill stops at 1.
        Assert.Equal(1f, ring.fillAmount);
        Input.Release(KeyCode.Space);
        Step();
        Assert.Equal("LongPress", player.audioSrc.playing.name);
        Assert.Equal(new Vector2(10f, 0f), Find<Rigidbody2D>("Block").velocity);
        Assert.Equal(new Vector2(0f, 0f), Find<Rigidbody2D>("Crate").velocity);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AHoldCountsAsLongFromInteractHoldTimeAmountOn(bool reached)
    {
        PlayerController player = StartPlaying();
        Input.Press(KeyCode.Space);
        Step();
        float pressed = Time.time;
        Program.Wait(1f);
        // What the release frame measures: the same float sums as the frame and the script make.
        float held = Time.time + 1f / 60f - pressed;
        // held is about 1.017 s (60 frames plus the release frame). A threshold equal to it gives
        // a long press, and one float step above gives a short one, so the hold counts once it
        // reaches the threshold.
        player.interactHoldTimeAmount = reached ? held : MathF.BitIncrement(held);
        Input.Release(KeyCode.Space);
        Step();
        Assert.Equal(reached ? "LongPress" : "ShortPress", player.audioSrc.playing.name);
    }

    [Fact]
    public void ALongHoldLeavesBlocksOutsideTheBox()
    {
        PlayerController player = StartPlaying();
        // By 2·|dx| < w1 + w2, a 1-wide block at x 1.1 meets a box centred on the player only if
        // that box is wider than 1.2; at 0.6 any box wider than 0.2 meets it.
        GameObject.Find("Block").transform.position = new Vector3(1.1f, 0f, 0f);
        Input.Press(KeyCode.Space);
        Program.Wait(1.6f);
        Input.Release(KeyCode.Space);
        Step();
        Assert.Equal("LongPress", player.audioSrc.playing.name);
        Assert.Equal(0f, Find<Rigidbody2D>("Block").velocity.x);
    }

    [Fact]
    public void RingShowsTheFillAndIsLeftToThePressAnimationUntilItEnds()
    {
        Load("Game");
        InteractCircleController ring = Find<InteractCircleController>("InteractCircle");
        Renderer renderer = ring.GetComponent<Renderer>();
        ring.fillAmount = 0.4f;
        Step();
        Assert.True(renderer.enabled && ring.InnerCircle.activeSelf);
        // The inner circle's x and y scale follow the fill; z stays 1.
        Assert.Equal(new Vector3(0.4f, 0.4f, 1f), ring.InnerCircle.transform.localScale);
        ring.fillAmount = 0f;
        Step();
        // A fill of 0 hides both the ring and the inner circle.
        Assert.False(renderer.enabled || ring.InnerCircle.activeSelf);

        ring.PlayButtonPressAnimation();
        ring.fillAmount = 0.7f;
        Program.Wait(0.5f);
        // A second call 0.5 s in does not reset the running animation, which hides the fill
        // display while it plays.
        ring.PlayButtonPressAnimation();
        Assert.True(ring.animator.enabled);
        Assert.False(renderer.enabled);
        Program.Wait(0.6f);
        Assert.False(ring.animator.enabled);
        Assert.True(renderer.enabled);
        Assert.Single(Regex.Matches(log.ToString(), "Animation finished!"));
    }

    [Fact]
    public void DoorLogsOnlyThePlayerComingAndGoingAndOpensOnlyInRange()
    {
        Load("Game");
        DoorDetector door = Find<DoorDetector>("Door");
        GameObject player = GameObject.Find("Player");
        player.tag = "Untagged";
        player.transform.position = new Vector3(3.5f, 0f, 0f);
        // Untagged, the player enters at x 3.5 and leaves at x 6 without a log line, and OpenDoor
        // then does nothing.
        Step();
        player.transform.position = new Vector3(6f, 0f, 0f);
        Step();
        door.OpenDoor();
        player.tag = "Player";
        player.transform.position = new Vector3(3.5f, 0f, 0f);
        Step();
        door.OpenDoor();
        player.transform.position = new Vector3(6f, 0f, 0f);
        Step();
        door.OpenDoor();
        // Only lines containing "door" are kept, so this pins both which lines appear and their
        // order.
        Assert.Equal(new[] { "Player entered door range", "Opening the door", "Player exited door range" },
            log.ToString().Split(Environment.NewLine).Where(line => line.Contains("door")));
    }

    [Fact]
    public void LockLabelShowsTheLockEmojiAndWithoutTMPExtensionsAnError()
    {
        Load("Game");
        Assert.Equal("\U0001F512", Find<TMP_Text>("Lock").text);
        GameObject bare = new GameObject("BareLock");
        TMP_Text text = bare.AddComponent<TextMeshProUGUI>();
        bare.AddComponent<LockGameScript>().Lock = bare;
        // An object made after the load joins the scene, and its script starts on this frame.
        Step();
        Assert.Null(text.text);
        Assert.Contains("Error: TMPExtensions script not found", log.ToString());
    }

    [Fact]
    public void EmojiEscapesBecomeUtf32Escapes()
    {
        Load("Game");
        TMPExtensions extensions = Find<TMPExtensions>("Lock");
        extensions.SetTextWithFixedEmojis("Locked \\u1F512");
        Assert.Equal("Locked \\U0001F512", Find<TMP_Text>("Lock").text);
        Assert.Equal("No escape", extensions.ToUTF32("No escape"));
        // Every escape in the string is rewritten, and its hex digits are left-padded with zeros
        // to eight: 00e9 becomes 000000e9.
        Assert.Equal("Caf\\U000000e9, caf\\U000000e9", extensions.ToUTF32("Caf\\u00e9, caf\\u00e9"));
    }

    [Fact]
    public void ResolutionDropdownSelectsTheCurrentModeOrTheLastAndAppliesTheChosenOne()
    {
        // Set before loading, because the options script's Start reads it; 1600x900 is mode index
        // 1.
        Screen.SetResolution(1600, 900, false);
        Load("Options");
        Dropdown dropdown = Find<Dropdown>("ResolutionDropdown");
        Assert.Equal(new[] { "1280x720", "1600x900", "1920x1080" }, dropdown.options.Select(o => o.text));
        Assert.Equal(1, dropdown.value);
        dropdown.value = 0;
        Find<OptionsScript>("Options").ApplyResolution();
        Assert.Equal(new Resolution { width = 1280, height = 720 }, Screen.currentResolution);
        Assert.False(Screen.fullScreen);
        Screen.SetResolution(800, 600, true);
        Load("Options");
        // 800x600 matches no mode, so the last index, 2, is selected.
        Assert.Equal(2, Find<Dropdown>("ResolutionDropdown").value);
    }

    /// <summary>
    /// Off goes to 1, and any nonzero count, 2 included, goes to 0.
    /// </summary>
    [Theory]
    [InlineData(0, 1, "VSync: On")]
    [InlineData(1, 0, "VSync: Off")]
    [InlineData(2, 0, "VSync: Off")]
    public void VSyncTogglesBetweenOffAndEveryVBlank(int before, int after, string label)
    {
        QualitySettings.vSyncCount = before;
        Load("Options");
        Find<OptionsScript>("Options").ApplyVSync();
        Assert.Equal(after, QualitySettings.vSyncCount);
        Assert.Equal(label, Find<TMP_Text>("VSyncLabel").text);
    }

    [Fact]
    public void QualityDropdownListsTheLevelsAndAppliesTheChosenOne()
    {
        QualitySettings.SetQualityLevel(4, true);
        Load("Options");
        Dropdown dropdown = Find<Dropdown>("QualityDropdown");
        Assert.Equal(QualitySettings.names, dropdown.options.Select(o => o.text));
        // Start selects the current level.
        Assert.Equal(4, dropdown.value);
        dropdown.value = 1;
        Find<OptionsScript>("Options").ApplyQuality();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void ChoosePanelShowsOnlyThatPanelAndAnIndexOutOfRangeHidesAll()
    {
        Load("Options");
        OptionsScript options = Find<OptionsScript>("Options");
        options.ChoosePanel(1);
        Assert.Equal(new[] { false, true }, options.settingsPanels.Select(p => p.activeSelf));
        options.ChoosePanel(2);
        // Index 2 is past both panels, so all are hidden and nothing throws.
        Assert.Equal(new[] { false, false }, options.settingsPanels.Select(p => p.activeSelf));
    }
}
