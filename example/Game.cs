// The start, doing Unity's part: it builds the scenes, sets the [SerializeField] fields as the
// Inspector would, runs the frames and hands on the player's input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using static UnityEngine.Object;

/// <summary>
/// Every frame advances 0.02 seconds of game time, so 50 frames make one second.
/// </summary>
public static class Game
{
    const float FrameTime = 0.02f;
    const string Commands = "play, move X Y, stop, dash, wait SECONDS, restart, exit";

    /// <summary>
    /// Main prints the menu status first. It then runs each input line as one command and prints
    /// the result, until Engine.quit is set or the input ends.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Start must run before Run or Status. Each array index is the build index that
    /// SceneManager.LoadScene takes: 0 is the menu, 1 is play and 2 is game over. Boot clears the
    /// engine and runs frame zero, which builds scene 0.
    /// </summary>
    public static void Start()
    {
        // This fixes number parsing and formatting to one culture, so "move -1 0.5" parses and the
        // status prints "0.02" with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.scenes = new Action[] { () => new GameObject("MainMenu").AddComponent<MainMenu>(), PlayScene, GameOverScene };
        Engine.Boot();
    }

    /// <summary>
    /// A command runs only when its screen's object is active, because FindObjectOfType skips
    /// inactive objects. A missing object, a wrong word count or an unparsable number falls to
    /// default. Move and stop only fire input events and run no frame, while play, wait and restart
    /// advance time. The answer is the status after the command, except for exit and default.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var menu = FindObjectOfType<MainMenu>();
        var input = FindObjectOfType<PlayerInput>();
        var buttons = FindObjectOfType<ButtonController>();
        switch (words.FirstOrDefault())
        {
            case "play" when menu != null:
                menu.PlayGame();
                Step();
                break;
            case "move" when input != null && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                input.Press("Move", new Vector2(x, y));
                break;
            case "stop" when input != null:
                // This sends Move as canceled rather than performed, carrying a zero stick value.
                input.Press("Move", Vector2.zero, false);
                break;
            case "dash" when input != null:
                input.Press("Dash");
                break;
            // The frame count is seconds / 0.02, rounded. For example, wait 2.7 runs 135 frames.
            // Wait 0.01 gives 0.5, which Math.Round takes to the even 0, and a negative time runs
            // no frame.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
                {
                    Step();
                }
                break;
            case "restart" when buttons != null:
                buttons.RestartGame();
                Step();
                break;
            case "exit" when buttons != null:
                buttons.ExitGame();
                // Exit returns with no frame and no status line.
                return "the game quits";
            default:
                return $"no '{line}' on this screen; the commands: {Commands}";
        }
        return Status();
    }

    // A frame; a scene that it loads gets its first frame too, so that it shows.
    static void Step()
    {
        if (Engine.Frame(FrameTime))
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// With no active Player, the presence of ShowScore tells the game over screen from the menu.
    /// With a Player, the status reads the clock, the Timer text, the hearts, the body, the
    /// animator, the sprite and the GameSession. Facing is left when the scale's x is negative.
    /// </summary>
    public static string Status()
    {
        var show = FindObjectOfType<ShowScore>();
        var player = FindObjectOfType<Player>();
        var session = FindObjectOfType<GameSession>();
        if (player == null)
        {
            return show == null ? "main menu: play" : $"game over: score {show.objective.GetComponent<TMP_Text>().text}; restart or exit";
        }
        return $"time {Engine.time:0.00} score {FindObjectOfType<Timer>().timeText.text} life {player.GetComponent<HeartSystem>().life} "
            + $"pos {(Vector2)player.transform.position} vel {player.GetComponent<Rigidbody2D>().velocity} facing {(player.transform.localScale.x < 0 ? "left" : "right")} "
            + $"running {player.GetComponent<Animator>().GetBool("IsRunning")} alpha {player.GetComponent<SpriteRenderer>().color.a} "
            + $"balls {Balls().Length} speed {session.cannonBallSpeed:0.0} interval {session.spawnTimer:0.0}";
    }

    /// <summary>
    /// Only active objects count, so the inactive CannonBall template built in PlayScene is left
    /// out.
    /// </summary>
    public static GameObject[] Balls() => Engine.objects.Where(o => o.activeSelf && o.tag == "CannonBall").ToArray();

    /// <summary>
    /// This builds the play screen by hand. AddComponent on an active object runs Awake and
    /// OnEnable at once, and Start waits for the next frame.
    /// </summary>
    static void PlayScene()
    {
        new GameObject("GameControl").AddComponent<GameControl>();
        new GameObject("GameSession").AddComponent<GameSession>();
        new GameObject("CameraShakeManager").AddComponent<CameraShakeManager>();

        // What Player.Awake looks up comes before it.
        var player = new GameObject("Player") { tag = "Player", layer = 6 };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Collider2D>();
        var input = player.AddComponent<PlayerInput>();
        input.actions["Move"] = new InputAction();
        input.actions["Dash"] = new InputAction();
        var script = player.AddComponent<Player>();
        // These private fields are set after Player.Awake has already run, but before its Start in
        // the scene's first frame.
        Inspector(script, "damageSound", new GameObject("DamageSound").AddComponent<AudioSource>());
        Inspector(script, "rockSound", new GameObject("RockSound").AddComponent<AudioSource>());
        Inspector(script, "tr", player.AddComponent<TrailRenderer>());
        var hearts = player.AddComponent<HeartSystem>();
        // This is set after HeartSystem's Awake and before its Start.
        hearts.life = 3;
        hearts.hearts = new[] { new GameObject("Heart0"), new GameObject("Heart1"), new GameObject("Heart2") };
        new GameObject("Timer").AddComponent<Timer>().timeText = new GameObject("TimeText").AddComponent<TextMeshProUGUI>();

        var ball = new GameObject("CannonBall") { tag = "CannonBall" };
        // The template is deactivated before its scripts are added, so none of them wakes. It
        // stays out of FindObjectOfType, Balls and the overlap tests, and each Instantiate copy
        // wakes instead.
        ball.SetActive(false);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        ball.AddComponent<CinemachineImpulseSource>();
        ball.AddComponent<CannonBall>();
        Inspector(new GameObject("TopSpawner").AddComponent<TopSpawner>(), "cannonBallPrefab", ball);
        Inspector(new GameObject("BottomSpawner").AddComponent<BottomSpawner>(), "cannonBallPrefab", ball);
        Inspector(new GameObject("LeftSpawner").AddComponent<LeftSpawner>(), "cannonBallPrefab", ball);
        Inspector(new GameObject("RightSpawner").AddComponent<RightSpawner>(), "cannonBallPrefab", ball);

        // Just outside the spawn points.
        Border(0, 5.5f, 30, 1);
        Border(0, -5.5f, 30, 1);
        Border(-10, 0, 1, 20);
        Border(10, 0, 1, 20);
    }

    /// <summary>
    /// ShowScore's objective is set after its Awake and before its Start, which runs in the frame
    /// Step adds after the load.
    /// </summary>
    static void GameOverScene()
    {
        var text = new GameObject("ScoreText");
        text.AddComponent<TextMeshProUGUI>();
        new GameObject("ShowScore").AddComponent<ShowScore>().objective = text;
        new GameObject("ButtonController").AddComponent<ButtonController>();
    }

    /// <summary>
    /// Each border is a box centred at (x, y). For example, Border(0, 5.5f, 30, 1) spans x from -15
    /// to 15 and y from 5 to 6. The side walls span x from 9.5 to 10.5 and from -10.5 to -9.5.
    /// </summary>
    static void Border(float x, float y, float width, float height)
    {
        var border = new GameObject("Border") { tag = "Border" };
        border.transform.position = new Vector3(x, y, 0);
        border.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    // A [SerializeField] field, set as the Inspector sets it.
    static void Inspector(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
