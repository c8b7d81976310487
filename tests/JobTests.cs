// A test a job of shared/DESIGN.md, played through the host's commands, then the rules.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Scene, Input, Application.hasQuit and PlayerPrefs are static, so the assembly's tests run one at
/// a time and each starts from this constructor's reset.
/// </summary>
public class JobTests
{
	StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own preferences file,
	/// captured console and freshly built scene.
	/// </summary>
	public JobTests ()
	{
		// A new path differs from the loaded one, so PlayerPrefs reads again; the temporary file
		// is empty, which gives an empty table.
		PlayerPrefs.file = Path.GetTempFileName ();
		System.Console.SetOut (output);
		Application.hasQuit = false;
		Program.Open ();
	}

	// Plays the commands and gives what they wrote.
	string Play (params string[] commands)
	{
		// Cleared first, so the result holds only what these commands printed.
		output.GetStringBuilder ().Clear ();
		foreach (string c in commands)
			Program.Command (c);
		return output.ToString ();
	}

	static GameController Game {
		get { return GameObject.Find ("Game").GetComponent<GameController> (); }
	}

	static float X (string name)
	{
		return GameObject.Find (name).transform.position.x;
	}

	[Fact]
	public void FirstRunSeedsTheGuidAndShowsAStillMenu ()
	{
		Play ("wait 10");
		// The first frames seed the GUID. Reopening rebuilds the scene without touching
		// preferences, so a stored GUID survives.
		Assert.Equal ("JoyfulFlyer#0", PlayerPrefs.GetString ("GUID"));
		Assert.NotNull (GameObject.Find ("Play"));
		Assert.Null (GameObject.Find ("Bird"));
		Assert.Equal (0, X ("Sky"));
		PlayerPrefs.SetString ("GUID", "JoyfulFlyer#7");
		Program.Open ();
		Assert.Equal ("JoyfulFlyer#7", PlayerPrefs.GetString ("GUID"));
	}

	[Theory]
	[InlineData (0, "Sound", "Mute")]
	[InlineData (1, "Mute", "Sound")]
	public void PlayRestoresTheSavedSoundSetting (int audioOff, string shown, string hidden)
	{
		// AudioOff 0 should leave Sound showing and 1 should leave Mute showing, with the game's
		// AudioSource muted to match.
		PlayerPrefs.SetInt ("AudioOff", audioOff);
		Play ("click Play");
		Assert.Null (GameObject.Find ("MainMenu"));
		Assert.NotNull (GameObject.Find (shown));
		Assert.Null (GameObject.Find (hidden));
		Assert.Equal (audioOff == 1, GameObject.Find ("Game").audio.mute);
		Assert.True (Game.GetComponent<BoxCollider2D> ().enabled);
	}

	[Fact]
	public void RateOpensItsLink ()
	{
		Assert.Contains ("open https://", Play ("click Rate"));
	}

	[Fact]
	public void TapStartsTheRunAndFlapsOnlyBelowTheCap ()
	{
		// Game only takes clicks after Play; the first tap should flap the bird from rest to an
		// upward velocity of 6.
		Assert.Contains ("sound: BirdWings", Play ("click Play", "click Game"));
		Rigidbody2D bird = Game.myBird;
		Assert.False (bird.isKinematic);
		Assert.Null (GameObject.Find ("Hint"));
		Assert.Null (GameObject.Find ("HappyDays"));
		Assert.Equal (new Vector2 (0, 6), bird.velocity);
		Play ("wait 1");
		Assert.InRange (bird.transform.rotation.eulerAngles.z, 20, 25);
		// Compiles only because the stub's Transform.position is a field. Raising the bird to y 5
		// puts it at the cap, so the next tap must leave the velocity unchanged.
		bird.transform.position.y = 5;
		Vector2 velocity = bird.velocity;
		Play ("click Game");
		Assert.Equal (velocity, bird.velocity);
	}

	[Fact]
	public void TheRunSpawnsObstaclesThatScoreOnlyWhileRunningAndEscapeQuits ()
	{
		Play ("click Play");
		// Scoring before the first tap must be ignored.
		Game.SendMessage ("AddScore");
		Assert.Equal (0, Game.score);
		// After 101 frames a clone should exist near its spawn x of 5, at one of the prefab
		// heights.
		Play ("click Game", "wait 101");
		Transform pipe = GameObject.Find ("Pipe(Clone)").transform;
		Assert.InRange (pipe.position.x, 4.9f, 5);
		Assert.Contains (pipe.position.y, new float[] { -1, 0, 1 });
		// 220 more frames should give one point, shown in both score texts; 100 frames after that
		// the pipe should be destroyed.
		Assert.Contains ("sound: BirdPoint", Play ("wait 220"));
		Assert.Equal (1, Game.score);
		Assert.Equal ("1", Game.ScoreWhite.text);
		Assert.Equal ("1", Game.ScoreBlack.text);
		Play ("wait 100");
		Assert.False (pipe.gameObject);
		// Escape is read on the next frame, and Quit saves, so the file holds the GUID.
		Play ("key Escape", "wait 5");
		Assert.True (Application.hasQuit);
		Assert.Contains ("GUID=JoyfulFlyer#0", File.ReadAllText (PlayerPrefs.file));
	}

	[Fact]
	public void EveryObstaclePrefabSpawns ()
	{
		Play ("click Play", "click Game");
		// With the timer zeroed, 40 frames should show all three prefab heights.
		Game.PipeTimer = 0;
		Play ("wait 40");
		Assert.Equal (new float[] { -1, 0, 1 }, Object.FindObjectsOfType<MoveLeft> ().Select (m => m.transform.position.y).Distinct ().OrderBy (y => y));
	}

	[Fact]
	public void ACrashEndsTheRunOnceAndStopsEverything ()
	{
		Play ("click Play", "click Game", "wait 150");
		// hit sends OnCollisionEnter2D straight to the bird's behaviours. The first hit must play
		// both sounds, disable taps and show 0 in the results score.
		string heard = Play ("hit Bird");
		Assert.Contains ("sound: BirdHit", heard);
		Assert.Contains ("sound: BirdDied", heard);
		Assert.False (Game.GetComponent<BoxCollider2D> ().enabled);
		Assert.Equal ("0", GameObject.Find ("Score").GetComponent<TextMesh> ().text);
		float pipe = X ("Pipe(Clone)"), sky = X ("Sky");
		// A second hit, 60 more frames and a direct Die must print nothing and move neither the
		// pipe nor the sky. By then the results panel should sit near y 0.
		Assert.Equal ("", Play ("hit Bird", "wait 60"));
		Game.SendMessage ("Die");
		Assert.Equal ("", output.ToString ());
		Assert.Equal (pipe, X ("Pipe(Clone)"));
		Assert.Equal (sky, X ("Sky"));
		Assert.InRange (GameObject.Find ("Results").transform.position.y, -0.1f, 0);
	}

	// Stored and resulting bests as "first,second,third"; the medal's quarter of its texture.
	[Theory]
	[InlineData (5, "", "5,0,0", 0, .5f)]
	[InlineData (9, "8,5,2", "9,8,5", 0, .5f)]
	[InlineData (6, "8,5,2", "8,6,5", .5f, .5f)]
	[InlineData (3, "8,5,2", "8,5,3", 0, 0)]
	[InlineData (1, "8,5,2", "8,5,2", .5f, 0)]
	public void ResultsRankTheScoreAgainstTheStoredBests (int score, string stored, string table, float medalX, float medalY)
	{
		// Bests are stored as "BestScoreN#value". In the third row, 6 against 8,5,2 takes second
		// place, which gives 8,6,5 and the medal offset (.5, .5).
		if (stored != "")
			for (int i = 0; i < 3; i++)
				PlayerPrefs.SetString ("BestScore" + (i + 1), "BestScore" + (i + 1) + "#" + stored.Split (',') [i]);
		Play ("click Play", "click Game");
		// The score is set directly, then one frame passes before the crash.
		Game.score = score;
		Play ("wait 1", "hit Bird");
		Assert.Equal (table.Split (',').Select ((v, i) => "BestScore" + (i + 1) + "#" + v), new[] { 1, 2, 3 }.Select (i => PlayerPrefs.GetString ("BestScore" + i)));
		Assert.Equal (table.Split (',') [0], GameObject.Find ("ScoreBest").GetComponent<TextMesh> ().text);
		// ScoreBestback should turn red only with the (0, .5) medal, in the rows where the score
		// becomes the new best.
		Assert.Equal (medalX == 0 && medalY == .5f, GameObject.Find ("ScoreBestback").GetComponent<TextMesh> ().color.r == 1);
		Assert.Equal (new Vector2 (medalX, medalY), GameObject.Find ("Medal").GetComponent<Renderer> ().sharedMaterial.mainTextureOffset);
	}

	[Fact]
	public void RestartBuildsSceneZeroAnewAndKeepsTheBests ()
	{
		Play ("click Play", "click Game");
		Game.score = 4;
		// Restart reloads scene 0 through Build, so the menu returns and the score is 0, while the
		// stored best of 4 stays.
		Play ("wait 1", "hit Bird", "click Restart");
		Assert.NotNull (GameObject.Find ("Play"));
		Assert.Equal (0, Game.score);
		Assert.Equal ("BestScore1#4", PlayerPrefs.GetString ("BestScore1"));
	}

	[Fact]
	public void MenuButtonGoesBackToTheMenu ()
	{
		Play ("click Play", "click Menu");
		Assert.NotNull (GameObject.Find ("MainMenu"));
		Assert.Null (GameObject.Find ("PlayGame"));
		// Going back must disable Game's collider again.
		Assert.False (Game.GetComponent<BoxCollider2D> ().enabled);
	}

	[Fact]
	public void SoundAndMuteSwapAndSaveAtOnce ()
	{
		Play ("click Play", "click Sound");
		Assert.Null (GameObject.Find ("Sound"));
		// The setting reaches the file at once, with no Save from the host or Quit.
		Assert.Contains ("AudioOff=1", File.ReadAllText (PlayerPrefs.file));
		Assert.DoesNotContain ("sound:", Play ("click Game"));
		Play ("click Mute");
		Assert.Null (GameObject.Find ("Mute"));
		Assert.Contains ("AudioOff=0", File.ReadAllText (PlayerPrefs.file));
		Assert.Contains ("sound: BirdWings", Play ("click Game"));
	}

	[Fact]
	public void ScrollersStepLeftWhileRunningAndWrap ()
	{
		Play ("click Play", "click Game", "wait 50");
		// 50 frames at a step of 0.02 from x 0 give about -1. Another 60 would pass -2, the
		// BackGround reset value, and the test expects x back between 1 and 2.
		Assert.Equal (-1, X ("BackGround"), 2);
		Play ("wait 60");
		Assert.InRange (X ("BackGround"), 1, 2);
		Assert.InRange (X ("Ground"), -1.02f, 0);
	}
}
