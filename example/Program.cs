// The start: does the engine's part for the scripts in src/. It registers the game's five scenes,
// each built in code with the inspector values the scripts need (no art), loads "Splash" and plays
// the commands typed on standard input, one a line.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Registering has to come first, because LoadScene queues only a name already in the build
        // settings and logs an error for any other. The load itself waits for the first frame, so
        // a "show" typed before any "wait" lists no objects.
        AddScenes();
        SceneManager.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception)
            {
                // Any exception lands here and the loop goes on. That covers an empty line (there
                // is no words[0]), a missing or unparsable word, an unknown key name, an object
                // name GameObject.Find can't match, and an exception a game script throws during a
                // "wait".
                Console.WriteLine("Unreadable: " + line);
            }
        }
    }

    // The scenes of the build, each with the code that builds its objects.
    public static void AddScenes()
    {
        SceneManager.AddToBuildSettings("Splash", BuildSplash);
        SceneManager.AddToBuildSettings("MainMenu", () => new GameObject("MainMenu").AddComponent<MainMenuScript>());
        SceneManager.AddToBuildSettings("Credits", () => new GameObject("Credits").AddComponent<CreditsScript>());
        SceneManager.AddToBuildSettings("Options", BuildOptions);
        SceneManager.AddToBuildSettings("Game", BuildGame);
    }

    // Runs frames of 1/60 s for the given seconds.
    public static void Wait(float seconds)
    {
        // The frame count is rounded, not truncated: 0.9 s gives 54 frames, 0.01 s gives 1, and
        // 0.005 s or any negative time gives none. RunFrame scales each 1/60 s by Time.timeScale,
        // so frames still run while paused but game time stands still.
        for (int i = (int)Math.Round(seconds * 60f); i > 0; i--)
        {
            Engine.RunFrame(1f / 60f);
        }
    }

    private static void BuildSplash()
    {
        SplashController splash = new GameObject("Splash").AddComponent<SplashController>();
        // Animators and trigger names pair up by index; the splash test expects Logo's animator to
        // get "LogoIn" first, then Title's, then Subtitle's.
        splash.animators = new[] { "Logo", "Title", "Subtitle" }.Select(name => new GameObject(name).AddComponent<Animator>()).ToArray();
        splash.animationTriggers = new[] { "LogoIn", "TitleIn", "SubtitleIn" };
        splash.nextSceneName = "MainMenu";
    }

    private static void BuildOptions()
    {
        OptionsScript options = new GameObject("Options").AddComponent<OptionsScript>();
        options.resolutionDropdown = new GameObject("ResolutionDropdown").AddComponent<Dropdown>();
        options.qualityDropdown = new GameObject("QualityDropdown").AddComponent<Dropdown>();
        options.vsyncButtonText = new GameObject("VSyncLabel").AddComponent<TextMeshProUGUI>();
        options.settingsPanels = new[] { new GameObject("GraphicsPanel"), new GameObject("SoundPanel") };
        options.previousSceneName = "MainMenu";
    }

    private static void BuildGame()
    {
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.PauseMenuUIPanel = new GameObject("PauseMenu");
        game.PauseMenuAnimator = game.PauseMenuUIPanel.AddComponent<Animator>();
        // The panel starts hidden, and the frame loop skips an inactive object's components, so
        // this animator does not advance until the panel is made active.
        game.PauseMenuUIPanel.SetActive(false);

        GameObject circle = new GameObject("InteractCircle");
        circle.AddComponent<SpriteRenderer>();
        InteractCircleController ring = circle.AddComponent<InteractCircleController>();
        ring.animator = circle.AddComponent<Animator>();
        ring.InnerCircle = new GameObject("InnerCircle");

        // The door reacts to this tag: the door test untags the player and then sees no log lines.
        GameObject player = new GameObject("Player") { tag = "Player" };
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.spriteRenderer = player.AddComponent<SpriteRenderer>();
        controller.animator = player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        controller.audioSrc = player.AddComponent<AudioSource>();
        controller.LongPressActionSound = new AudioClip { name = "LongPress" };
        controller.ShortPressActionSound = new AudioClip { name = "ShortPress" };
        controller.InteractCircle = circle;
        // Above 1 s, so the ring is full before a long hold counts.
        controller.interactHoldTimeAmount = 1.5f;

        // Both inside the player's 1 x 1 box; only the first is pushed.
        AddBody("Block", 0.6f).tag = "Block";
        // Untagged and the same distance away as Block, so only the tag sets the two apart. By
        // Overlaps' rule 2·|dx| < w1 + w2, either body at |x| 0.6 meets a 1-wide box at the
        // origin, since 1.2 < 2.
        AddBody("Crate", -0.6f);

        GameObject door = new GameObject("Door");
        door.transform.position = new Vector3(4f, 0f, 0f);
        door.AddComponent<DoorDetector>();
        // Enter and exit messages come only from pairs that include a trigger, and here that is
        // just this 1-wide door at x 4. A player at x 3.5 gives 2·0.5 = 1 < 2 and enters; at x 6
        // it gives 4 and leaves.
        door.AddComponent<Collider2D>().isTrigger = true;

        GameObject timer = new GameObject("Timer");
        timer.AddComponent<TimeDisplay>().timeText = timer.AddComponent<TextMeshProUGUI>();

        GameObject lockObject = new GameObject("Lock");
        lockObject.AddComponent<TMPExtensions>().myTMPText = lockObject.AddComponent<TextMeshProUGUI>();
        // The text, TMPExtensions and the script's Lock all share one object; the lock test shows
        // that without TMPExtensions the text stays null and an error is logged.
        lockObject.AddComponent<LockGameScript>().Lock = lockObject;
    }

    private static GameObject AddBody(string name, float x)
    {
        GameObject body = new GameObject(name);
        body.transform.position = new Vector3(x, 0f, 0f);
        body.AddComponent<Collider2D>();
        body.AddComponent<Rigidbody2D>();
        return body;
    }

    private static void Run(string[] words)
    {
        // Accepts wait SECONDS, press KEY, release KEY, axis NAME VALUE, click OBJECT METHOD
        // [ARGUMENT], pick OBJECT INDEX and show. Extra words are ignored; any other first word
        // throws.
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1]));
                break;
            case "press":
                // Only the next frame's scripts see a press or release, since every frame ends by
                // clearing both sets. A hold is therefore a press, some waits, then a release,
                // while axis values stay until set again.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2]));
                break;
            case "click":
                Click(GameObject.Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                break;
            case "pick":
                // Only stores the index; as in the tests, clicking the options script's Apply
                // method puts the choice into effect, for example "click Options ApplyResolution".
                GameObject.Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]);
                break;
            case "show":
                Show();
                break;
            default:
                throw new FormatException();
        }
    }

    // What a UI button does: calls that public method on a script of the object.
    private static void Click(GameObject target, string methodName, string argument)
    {
        // Scripts are tried in the order they were added, and the first with a public method of
        // that name wins. A name with overloads makes GetMethod throw.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = script.GetType().GetMethod(methodName);
            if (method != null)
            {
                // Every parameter gets the same argument, converted to its type: "click Options
                // ChoosePanel 1" calls ChoosePanel(1). With no argument, a string parameter gets
                // null while an int parameter makes ChangeType throw.
                method.Invoke(script, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType)).ToArray());
                return;
            }
        }
        throw new MissingMethodException(methodName);
    }

    // The screen stand-in: the loaded scenes and settings, then each object and its components.
    private static void Show()
    {
        Resolution screen = Screen.currentResolution;
        Console.WriteLine("Scenes: " + string.Join(", ", SceneManager.loadedScenes) + "; time " + Time.time.ToString("0.00")
            + ", timeScale " + Time.timeScale + "; screen " + screen.width + "x" + screen.height + (Screen.fullScreen ? " fullscreen" : " windowed")
            + "; quality " + QualitySettings.GetQualityLevel() + ", vSyncCount " + QualitySettings.vSyncCount);
        foreach (GameObject o in Engine.objects)
        {
            Console.WriteLine(o.name + (o.activeSelf ? "" : " (inactive)") + " at " + o.transform.position + ", scale " + o.transform.localScale);
            foreach (Component component in o.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                Console.WriteLine("  " + component.GetType().Name + Describe(component));
            }
        }
    }

    private static string Describe(Component component)
    {
        // Only these kinds show a state; game scripts print their type name alone. An animator
        // with no state yet prints an empty name, and a speaker that has played nothing prints
        // "playing " with nothing after it.
        switch (component)
        {
            case TMP_Text text:
                return ": " + text.text;
            case Dropdown dropdown:
                return ": " + string.Join(", ", dropdown.options.Select(o => o.text)) + "; value " + dropdown.value;
            case SpriteRenderer sprite:
                return (sprite.enabled ? ": on" : ": off") + (sprite.flipX ? ", flipX" : "");
            case Rigidbody2D body:
                return ": velocity " + body.velocity;
            case Animator animator:
                return (animator.enabled ? ": on, " : ": off, ") + animator.state + " at " + animator.normalizedTime.ToString("0.00")
                    + ", speed " + animator.speed;
            case AudioSource audio:
                return ": playing " + audio.playing?.name;
            default:
                return "";
        }
    }
}
