// The start: stands in for the Unity player and for scene 0's file. It builds scene 0 in code,
// runs frames and takes typed commands: click NAME, key NAME, wait N, hit NAME, show.
using UnityEngine;

/// <summary>
/// Drives the game without a player: Open installs Build as the scene loader and loads level 0,
/// Build creates every object and wires the components together, and Command turns each typed line
/// into frames, key presses, clicks, collision events or a list of the active objects. Main feeds
/// console lines to Command until the input ends or something sets Application.hasQuit, then saves
/// the preferences. All scene state lives in the stub's static Scene, so Open must run before any
/// Command. Any later Application.LoadLevel calls Build again, which recreates the scene from
/// nothing.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		Open ();
		string line;
		// The Save after the loop covers input that ends without a quit; Application.Quit saves on
		// its own.
		while (!Application.hasQuit && (line = System.Console.ReadLine ()) != null)
			Command (line);
		PlayerPrefs.Save ();
	}

	public static void Open ()
	{
		// Must come before LoadLevel, which clears Scene.objects and then calls Scene.load; on the
		// first run that delegate would still be null.
		Scene.load = Build;
		Application.LoadLevel (0);
	}

	public static void Command (string line)
	{
		// Splitting into at most two parts keeps the rest of the line as one argument, so names
		// with spaces still work. An empty line gives a single empty word and prints nothing.
		string[] word = line.Trim ().Split (' ', 2);
		string arg = word.Length > 1 ? word [1].Trim () : "";
		// Looked up for every command. Find searches only active objects, so clicking or hitting a
		// hidden one, like Bird while the menu shows, falls through to the not-understood message.
		GameObject g = GameObject.Find (arg);
		KeyCode key;
		int n;
		// Each wait frame checks hasQuit, so a quit in one frame ends the loop early. A key only
		// counts during the next Frame, which clears Input.down at its end, so key needs a
		// following wait.
		if (word [0] == "show")
			foreach (GameObject o in Scene.Active ())
				System.Console.WriteLine (Show (o));
		else if (word [0] == "wait" && int.TryParse (arg, out n))
			for (int i = 0; i < n && !Application.hasQuit; i++)
				Scene.Frame ();
		else if (word [0] == "key" && System.Enum.TryParse (arg, out key))
			Input.down.Add (key);
		else if (word [0] == "click" && g)
			Scene.Click (g);
		else if (word [0] == "hit" && g)
			Scene.Hit (g);
		else if (word [0] != "")
			System.Console.WriteLine ("not understood (no such command or active object): " + line);
	}

	// The renderer's stand-in: name, position, and the text or medal shown.
	static string Show (GameObject o)
	{
		// Coordinates keep at most two decimals, so ScoreBlack prints as ScoreBlack (0.05, 3.95)
		// "0".
		Vector3 p = o.transform.position;
		TextMesh t = o.GetComponent<TextMesh> ();
		Renderer r = o.GetComponent<Renderer> ();
		string s = string.Format ("{0} ({1:0.##}, {2:0.##})", o.name, p.x, p.y);
		if (t != null)
			s += " \"" + t.text + "\"";
		if (r != null)
			s += " medal " + r.sharedMaterial.mainTextureOffset.x + "," + r.sharedMaterial.mainTextureOffset.y;
		return s;
	}

	static GameObject Make (string name, GameObject parent, float x, float y)
	{
		GameObject g = new GameObject (name);
		// The stub's positions are world positions, so the parent link only affects
		// activeInHierarchy, not placement.
		g.transform.position = new Vector3 (x, y, 0);
		if (parent != null)
			g.transform.parent = parent.transform;
		return g;
	}

	static messenger Button (string name, GameObject parent, GameObject target, string message)
	{
		GameObject g = Make (name, parent, 0, 0);
		// Without a collider, or with it disabled, Scene.Click sends nothing, so every clickable
		// object needs one.
		g.AddComponent<BoxCollider2D> ();
		messenger m = g.AddComponent<messenger> ();
		m.target = target;
		m.Message = message;
		return m;
	}

	static TextMesh Text (string name, GameObject parent, float x, float y)
	{
		TextMesh t = Make (name, parent, x, y).AddComponent<TextMesh> ();
		t.text = "0";
		return t;
	}

	static AudioClip Clip (string name)
	{
		// The name is what PlayOneShot prints after "sound: ", which the tests match on.
		return new AudioClip { name = name };
	}

	static BackgroundMover Mover (string name, float y, float move, float reset, float startPos)
	{
		BackgroundMover m = Make (name, null, 0, y).AddComponent<BackgroundMover> ();
		m.move = move;
		m.reset = reset;
		m.startPos = startPos;
		return m;
	}

	// Scene 0, as its scene file would hold it; only level 0 exists.
	static void Build (int level)
	{
		// The level argument is ignored; every load makes the same scene.
		GameObject game = Make ("Game", null, 0, 0);
		GameController gc = game.AddComponent<GameController> ();
		// Game's collider starts disabled, so "click Game" does nothing on the menu; the tests
		// expect it enabled once Play is clicked.
		game.AddComponent<BoxCollider2D> ().enabled = false;
		AudioSource source = game.AddComponent<AudioSource> ();
		PlaySound sounder = game.AddComponent<PlaySound> ();
		sounder.BirdWings = Clip ("BirdWings");
		sounder.BirdDied = Clip ("BirdDied");
		sounder.BirdHit = Clip ("BirdHit");
		sounder.BirdPoint = Clip ("BirdPoint");
		sounder.BirdSwoosh = Clip ("BirdSwoosh");
		game.AddComponent<SoundDisable> ().SS = source;
		gc.Sounder = sounder;

		gc.MainMenu = Make ("MainMenu", null, 0, 0);
		Button ("Play", gc.MainMenu, game, "LoadGame");
		// A null target with a URL as the message; the tests expect a click on it to print an open
		// line.
		Button ("Rate", gc.MainMenu, null, "https://example.com/joyfulflyer/rate");

		gc.PlayGame = Make ("PlayGame", null, 0, 0);
		// Hidden at first, so nothing under it can be found or clicked until it is activated.
		gc.PlayGame.SetActive (false);
		GameObject bird = Make ("Bird", gc.PlayGame, -2, 0);
		gc.myBird = bird.AddComponent<Rigidbody2D> ();
		gc.myBird.isKinematic = true;
		BirdTalk talk = bird.AddComponent<BirdTalk> ();
		talk.target = game;
		talk.Message = "Die";
		gc.Intro = Make ("Intro", gc.PlayGame, 0, 0);
		gc.Intro.AddComponent<AudioSource> ();
		gc.HappyDays = Make ("HappyDays", gc.PlayGame, 0, 0);
		gc.HappyDays.AddComponent<AudioSource> ();
		gc.objects = new GameObject[] { Make ("Hint", gc.PlayGame, 0, 1) };
		gc.ScoreWhite = Text ("ScoreWhite", gc.PlayGame, 0, 4);
		gc.ScoreBlack = Text ("ScoreBlack", gc.PlayGame, 0.05f, 3.95f);
		messenger sound = Button ("Sound", gc.PlayGame, game, "Disable");
		messenger mute = Button ("Mute", gc.PlayGame, game, "Enable");
		// Both buttons share one action and point at each other through pther; only Sound starts
		// visible.
		sound.myType = mute.myType = messenger.Action.Disable;
		sound.pther = gc.Mute = mute.gameObject;
		mute.pther = gc.Sound = sound.gameObject;
		gc.Mute.SetActive (false);
		Button ("Menu", gc.PlayGame, game, "LoadMenu");

		// The results panel starts hidden at y -10.
		GameObject results = Make ("Results", gc.PlayGame, 0, -10);
		results.SetActive (false);
		gc.Medals = results.AddComponent<GiveResults> ();
		gc.Medals.GC = gc;
		gc.Medals.Score = Text ("Score", results, 1, 0.5f);
		gc.Medals.ScoreBack = Text ("ScoreBack", results, 1.05f, 0.45f);
		gc.Medals.ScoreBest = Text ("ScoreBest", results, 1, -0.5f);
		gc.Medals.ScoreBestback = Text ("ScoreBestback", results, 1.05f, -0.55f);
		gc.Medals.Medals = Make ("Medal", results, -1, 0).AddComponent<Renderer> ();
		// Without a Material of its own, Show would throw on the medal's sharedMaterial.
		gc.Medals.Medals.sharedMaterial = new Material ();
		Button ("Restart", results, results, "Restart");

		gc.Sky = Mover ("Sky", 3, 0.01f, -1, 1);
		gc.BackGround = Mover ("BackGround", 0, 0.02f, -2, 2);
		gc.Ground = Make ("Ground", null, 0, -4.5f).AddComponent<BarMovere> ();
		gc.Ground.move = 0.02f;
		gc.Ground.reset = -1;

		// The obstacle prefabs, kept out of the scene.
		for (int y = -1; y <= 1; y++) {
			// Three prefabs, at y -1, 0 and 1. Every new GameObject joins Scene.objects, so each
			// prefab is taken back out. It then gets no frames and Find can't see it, yet it stays
			// usable as an Instantiate original.
			GameObject pipe = Make ("Pipe", null, 0, y);
			pipe.AddComponent<MoveLeft> ();
			Scene.objects.Remove (pipe);
			gc.myPipes.Add (pipe);
		}
		// The first frame, before any input.
		Scene.Frame ();
	}
}
