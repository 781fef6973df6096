/*
 * Tests that play the game through Host, which takes text commands (wait, down, move, up, esc) and
 * returns a status string, while Console output collects the sound lines the tests search. Every
 * command goes through the shared static Host and singletons such as GameManager.Instance, and the
 * console redirect is process-wide, so parallel test runs are disabled. The Choose and Draw
 * helpers build the usual command sequences, and most tests start with Choose.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays typed commands through the start program, as a player would.</summary>
public class GameTests {
	/// <summary>
	/// Receives everything written to Console, so the tests can check for lines such as "sound
	/// intro" in the order they were played.
	/// </summary>
	readonly StringWriter sounds = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets an empty writer and a fresh
	/// Host.Setup before its first command.
	/// </summary>
	public GameTests() {
		Console.SetOut(sounds);
		Host.Setup();
	}

	/// <summary>
	/// Only the status from the last command is returned, and with no commands it stays null.
	/// </summary>
	static string Run(params string[] commands) {
		string status = null;
		foreach (string command in commands) status = Host.Command(command);
		return status;
	}

	/// <summary>Waits out the disclaimer and clicks the button for that many players.</summary>
	static void Choose(int players) {
		// The press x is 3 * players - 9, so 2, 3 and 4 players give -3, 0 and 3. That matches the
		// hover test, where -3 highlights Player_2 and 3 highlights Player_4. The 5.1 second wait
		// gets past the disclaimer, which lasts five seconds.
		Run("wait 5.1", $"down {3 * players - 9} -2", "up 0 -5", "wait 0.1");
	}

	/// <summary>Presses on the first point, moves through the others and releases on the last.</summary>
	static string Draw(params (float x, float y)[] points) {
		Run($"down {points[0].x} {points[0].y}");
		foreach (var p in points.Skip(1)) Run($"move {p.x} {p.y}");
		return Run($"up {points.Last().x} {points.Last().y}");
	}

	/// <summary>
	/// Nine points from x = -4 to 4 along y = 0.
	/// </summary>
	static readonly (float, float)[] straight = Enumerable.Range(-4, 9).Select(x => ((float)x, 0f)).ToArray();
	/// <summary>
	/// Eleven points that climb to y = 2.5 and come back down, a longer path between the same two
	/// ends than straight.
	/// </summary>
	static readonly (float, float)[] overTheTop = { (-4, 0), (-3, 2.5f), (-2, 2.5f), (-1, 2.5f), (0, 2.5f), (0, 1), (0, 0), (1, 0), (2, 0), (3, 0), (4, 0) };

	[Fact]
	public void DisclaimerHidesAfterFiveSecondsAndTheIntroPlays() {
		Assert.Contains("disclaimer on", Run("wait 4.9"));
		Assert.DoesNotContain("sound intro", sounds.ToString());
		Assert.Contains("disclaimer off", Run("wait 0.2"));
		Assert.Contains("sound intro", sounds.ToString());
	}

	[Fact]
	public void FirstClickOnlySkipsTheDisclaimer() {
		Assert.StartsWith("Intro | disclaimer off", Run("down 0 -2", "up 0 -2", "wait 6"));
		// Splitting on "sound intro" gives one piece more than there are matches, and Skip(1)
		// leaves one piece per match, so Single means the intro sound played exactly once.
		Assert.Single(sounds.ToString().Split("sound intro").Skip(1));
	}

	[Fact]
	public void HoverHighlightsOneButton() {
		Assert.EndsWith("highlight Player_2", Run("move -3 -2"));
		Assert.EndsWith("highlight Player_4", Run("move 3 -2"));
		Assert.EndsWith("highlight none", Run("move 0 2"));
	}

	[Fact]
	public void EscapeQuitsOnIntro() {
		Assert.Equal("quit", Run("esc"));
	}

	[Fact]
	public void ChoosingThreeLoadsALevelWithThreePlayers() {
		GameManager game = GameManager.Instance;
		Choose(3);
		Assert.Matches("^Level[1-4] Drawing", Host.Status());
		Assert.Same(game, GameManager.Instance);
		Assert.Equal(3, game.maxPlayer);
		Assert.Equal(new[] { "Player 0", "Player 1", "Player 2" }, LevelManager.Instance.players.Select(p => p.name));
		Assert.All(LevelManager.Instance.players, p => Assert.False(p.slug.gameObject.activeSelf));
		Assert.Equal(new Vector3(-4, -3).ToString(), LevelManager.Instance.players[2].slug.transform.position.ToString());
	}

	[Fact]
	public void RouteDrawnFromAToBIsStored() {
		Choose(2);
		Assert.Contains("well done | Player 0: route 10,", Draw(straight));
		Assert.Equal(4, LevelManager.Instance.players[0].route.GetPoint().x);
		Assert.Contains("drawing Player 1", Run("wait 1"));
	}

	[Fact]
	public void DrawingMistakes() {
		Choose(2);
		// A stroke released at x = -2 is short of the end, and the status shows 0 points.
		Assert.Contains("drawing Player 0, points 0", Draw((-4, 0), (-3, 0), (-2, 0)));
		// Moving to y = 2 while still pressed ends the drawing before any release.
		Assert.Contains("drawing Player 0, points 0", Run("down -4 0", "move 0 0", "move 4 0", "move 4 2"));
		Assert.False(InputManager.Instance.isDrawing);
		Run("up 4 2", "wait 5");
		Assert.Contains("drawing Player 1", Host.Status());
		Assert.Contains("Player 0: route 0,", Host.Status());
	}

	[Fact]
	public void FewerPointsWinsTheRaceThenIntro() {
		Choose(2);
		Draw(straight);
		Run("wait 1");
		Draw(overTheTop);
		Assert.Contains("Playing", Run("wait 1"));
		string status = Run("wait 2.5");
		Assert.Matches(@"winner Player 0$", status);
		Transform slug = LevelManager.Instance.players[0].slug.transform, bodyBig = LevelManager.Instance.gameTransform.GetChild(2);
		Assert.Equal("BodyBig", bodyBig.name);
		// Compared to three decimal places.
		Assert.Equal(0.3f, Vector3.Distance(slug.position, bodyBig.position), 3);
		Assert.All(new[] { "level", "e", "scar", "go" }, s => Assert.Contains($"sound {s}\n", sounds.ToString()));
		Assert.StartsWith("Intro", Run("wait 5"));
	}

	[Fact]
	public void NoValidRouteGoesBackToIntro() {
		Choose(2);
		Run("down 0 -3", "up 0 -3", "wait 5", "down 0 -3", "up 0 -3", "wait 5");
		Assert.StartsWith("Intro", Host.Status());
	}

	[Fact]
	public void EscapeInALevelGoesBackToIntro() {
		Choose(2);
		Assert.StartsWith("Intro", Run("esc"));
	}

	[Fact]
	public void TrailsAndTrackChangeTheSpeed() {
		Choose(2);
		Draw(straight);
		Run("wait 1");
		Draw(overTheTop);
		Run("wait 3.2");
		Slug first = LevelManager.Instance.players[0].slug, second = LevelManager.Instance.players[1].slug;
		bool sweated = false, screamed = false;
		// Steps about one 60 Hz frame at a time until the first slug reaches x = 3 and the second
		// reaches x = 2. offTrack is read before each step.
		while (first.transform.position.x < 3 || second.transform.position.x < 2) {
			bool offTrack = second.transform.position.y > 1.75f;
			Run("wait 0.0167");
			Assert.Equal(1, first.trailSpeed * first.trackSpeed);
			// The two flags only record whether each state was seen at least once during the run.
			sweated |= offTrack && second.sweat.activeSelf && second.trackSpeed == 0.5f;
			screamed |= second.trailSpeed == 2 && second.anim.GetBool("isScreaming") && second.scream.isPlaying;
		}
		Assert.True(sweated && screamed);
		Assert.False(second.sweat.activeSelf);
		Assert.Equal(1, second.trackSpeed);
	}
}
