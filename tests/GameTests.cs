/*
 * Each test builds a fresh game through Game.Start in the constructor and drives it with the same
 * one-line commands a player types. It then checks the status line, the console text or the
 * objects the engine holds. Console output goes to a StringWriter set before Start, so a test can
 * compare every line printed during its run. Tests run one at a time because Engine and
 * SceneManager keep static state that Start resets. Play returns only the last command's status,
 * though every earlier command still runs in order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test a feature, through the example's scenes and commands.
public class GameTests
{
    readonly StringWriter console = new();

    public GameTests()
    {
        Console.SetOut(console);
        Game.Start();
    }

    static string Play(params string[] commands) => commands.Select(Game.Run).ToList().Last();
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Life is set straight to zero, then one frame runs so the scripts react to it.
    /// </summary>
    static void Die()
    {
        Find<HeartSystem>().life = 0;
        Play("wait 0.02");
    }

    [Fact]
    public void PlayOpensThePlayScene()
    {
        Assert.Equal("main menu: play", Game.Status());
        // Boot's frame zero leaves the time at 0. Play's Step then runs the loading frame at 0.02
        // and the play scene's first frame at 0.04.
        Assert.StartsWith("time 0.04 score 0 life 3", Play("play"));
    }

    [Fact]
    public void MoveRunsFacingTheStickAndStopStops()
    {
        Assert.Contains("vel (-6.00, 3.00) facing left running True", Play("play", "move -1 0.5"));
        Assert.Contains("vel (0.00, 6.00) facing left running False", Play("move 0 1"));
        Assert.Contains("vel (0.00, 0.00)", Play("stop"));
    }

    [Fact]
    public void DashGoesTwentyTimesTheLastStickThenCoolsDown()
    {
        Assert.Contains("vel (20.00, 0.00)", Play("play", "move 1 0", "dash", "move 0.5 0"));
        Assert.True(Find<TrailRenderer>().emitting);
        Assert.Contains("vel (3.00, 0.00)", Play("wait 0.02"));
        Assert.False(Find<TrailRenderer>().emitting);
        Assert.Contains("vel (6.00, 0.00)", Play("wait 0.9", "move 1 0", "dash"));
        Assert.Contains("vel (20.00, 0.00)", Play("wait 0.2", "dash"));
        Assert.Contains("vel (0.00, 0.00)", Play("stop", "wait 0.02"));
        Assert.Contains("vel (-6.00, 0.00) facing left", Play("wait 1", "move 1 0", "dash", "move -1 0", "wait 0.02"));
    }

    [Fact]
    public void BallsFromTheEdgesFlyStraightAtThePlayerUntilABorder()
    {
        Play("play");
        var balls = Game.Balls();
        Assert.Equal((4.5f, -4.5f, -8f), (balls[0].transform.position.y, balls[1].transform.position.y, balls[2].transform.position.x));
        Play("wait 0.04");
        foreach (var ball in balls)
        {
            Vector2 p = ball.transform.position, v = ball.GetComponent<Rigidbody2D>().velocity;
            // A zero cross product means the velocity lies along the position. A dot product over
            // |p| of -5 means the ball moves toward the origin at speed 5.
            Assert.Equal(0, p.x * v.y - p.y * v.x, 3);
            Assert.Equal(-5, (p.x * v.x + p.y * v.y) / Math.Sqrt(p.x * p.x + p.y * p.y), 3);
        }
        // This puts the ball inside the top border, whose box spans y from 5 to 6. Once destroyed,
        // the ball compares equal to null.
        balls[0].transform.position = new Vector3(0, 5.5f, 0);
        Play("wait 0.02");
        Assert.True(balls[0] == null && balls[1] != null);
    }

    [Fact]
    public void EveryTenSecondsBallsGetFasterAndComeSooner()
    {
        // The time is 0.04 + 9.9 = 9.94, just short of 10. The next wait reaches 10.14, and the
        // last reaches 20.14.
        Assert.Contains("speed 5.0 interval 2.0", Play("play", "move 1 0", "wait 9.9"));
        Assert.Contains("speed 5.2 interval 1.8", Play("wait 0.2"));
        Assert.Contains("speed 5.4 interval 1.6", Play("wait 10"));
    }

    [Fact]
    public void AHitKnocksBackCostsALifeAndTakesControlForASecond()
    {
        // One ball alone, from the left.
        Play("play");
        var others = new[] { Find<TopSpawner>().gameObject, Find<BottomSpawner>().gameObject, Find<RightSpawner>().gameObject };
        others.Concat(Game.Balls().Take(2)).ToList().ForEach(Object.Destroy);
        var player = Find<Player>().gameObject;
        // The loop waits up to 100 frames, two seconds, for the lone left ball to cost a life.
        for (int frame = 0; frame < 100 && Find<HeartSystem>().life == 3; frame++)
        {
            Play("wait 0.02");
        }
        // The exact text shows that nothing else was printed since the constructor redirected the
        // console.
        Assert.Equal("sound DamageSound\nsound RockSound\ncamera shake 1\n", console.ToString());
        Assert.Matches("life 2 .* alpha 0.6 balls 0", Play("move 0 1"));
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 3 && player.layer == 7);
        Assert.Contains("vel (0.00, 6.00) facing right running False alpha 1", Play("wait 1", "move 0 1"));
        Assert.Equal(6, player.layer);
    }

    [Fact]
    public void HeartsGoLastFirstAsLifeFalls()
    {
        Play("play");
        var hearts = Find<HeartSystem>();
        var icons = hearts.hearts;
        for (hearts.life = 2; hearts.life >= 0; hearts.life--)
        {
            Play("wait 0.02");
            // An icon counts as gone once it is destroyed, since a destroyed object equals null.
            // For example, at life 1, Heart1 and Heart2 are gone.
            Assert.All(icons, (icon, i) => Assert.Equal(i >= hearts.life, icon == null));
        }
    }

    [Fact]
    public void ScoreCountsTheSecondsSurvived()
    {
        Assert.Contains("score 3 ", Play("play", "move 1 0", "wait 2.7"));
    }

    [Fact]
    public void GameOverShowsTheRoundedScoreKeptThroughTheLoad()
    {
        Play("play", "move 1 0", "wait 2.7");
        var control = Find<GameControl>();
        Die();
        Assert.Equal("game over: score 3; restart or exit", Game.Status());
        Assert.Same(control, Find<GameControl>());
    }

    [Fact]
    public void RestartZeroesTheScoreAndPlaysAgainWithOneGameControl()
    {
        Play("play", "move 1 0", "wait 1");
        var control = Find<GameControl>();
        Die();
        Assert.Contains("score 0 life 3", Play("restart"));
        // Single also fails on a second GameControl, including one kept through the loads.
        Assert.Same(control, Engine.objects.Select(o => o.GetComponent<GameControl>()).Single(c => c != null));
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Play("play");
        Die();
        Assert.Equal("the game quits", Play("exit"));
        Assert.True(Engine.quit);
    }
}
