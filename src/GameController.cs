/*
 * Runs a tap-to-flap round. LoadGame leaves the menu, restores the mute state and enables this
 * object's collider so that OnMouseDown gets taps. The first tap while the bird is kinematic calls
 * StartMe, which frees the bird and starts the scrollers. While GeneratePipes is true, FixedUpdate
 * eases the bird's speed and tilt, shows the score and spawns a random pipe every PipeTimer
 * seconds, linking its MoveLeft back so it can call AddScore. Die clears GeneratePipes, which
 * freezes every MoveLeft, stops the scrollers and has Medals fill in the results.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	public bool GeneratePipes = false;
	/// <summary>
	/// Target vertical speed for FixedUpdate's easing: 0 on the first step, then 1.
	/// </summary>
	int velo;
	public GameObject MainMenu;
	public GameObject PlayGame;
	public GameObject Sound;
	public GameObject Mute;
	public GameObject Intro;
	public GameObject HappyDays;
	public Rigidbody2D myBird;
	public GameObject[] objects;
	public GiveResults Medals;
	public PlaySound Sounder;
	public BarMovere Ground;
	public BackgroundMover BackGround;
	public BackgroundMover Sky;

	public List<GameObject> myPipes = new List<GameObject> ();
	public float PipeTimer = 2.0f;
	float myTime;
	public int score;
	public TextMesh ScoreWhite;
	public TextMesh ScoreBlack;

	/// <summary>
	/// A flap sets z to 25, and FixedUpdate eases it toward -90.
	/// </summary>
	Vector3 rotate = new Vector3 (0, 0, 25f);

	void Start ()
	{
		if (PlayerPrefs.GetString ("GUID") == string.Empty) {
			PlayerPrefs.SetString ("GUID", "JoyfulFlyer#" + 0);
		}
		Ground.enabled = false;
		BackGround.enabled = false;
		Sky.enabled = false;
	}
	void restoreMuteOrSound ()
	{
		int off = PlayerPrefs.GetInt ("AudioOff");
		if (off == 1) {
			Sound.SetActive (false);
			Mute.SetActive (true);
			// Calls that method on each component of this GameObject that has one.
			SendMessage ("Disable");
		} else {
			Sound.SetActive (true);
			Mute.SetActive (false);
			SendMessage ("Enable");
	
	
		}
		if (Intro != null)
			Intro.audio.mute = off == 1;
		if (HappyDays != null)
			HappyDays.audio.mute = true;
	}
	void StartMe ()
	{
		myBird.isKinematic = false;
		GeneratePipes = true;
		foreach (GameObject i in objects) {
			i.SetActive (false);
		}
		HappyDays.SetActive (false);
		Ground.enabled = true;
		BackGround.enabled = true;
		Sky.enabled = true;
	}
	void HideObjects ()
	{
	}

	void OnMouseDown ()
	{

		if (!GeneratePipes && myBird.isKinematic) {
			StartMe ();
		}
		if (GeneratePipes) {
            // Taps above y 5 don't flap, which caps the climb.
            if (myBird.transform.position.y < 5.0f)
			{
                rotate.z = 25.0f;
				myBird.velocity = new Vector2 (0, 6);
				
			}
		}
		Sounder.PlayMySound (Sounder.BirdWings);
	}

	public void LoadGame ()
	{
		restoreMuteOrSound ();
		MainMenu.SetActive (false);
		PlayGame.SetActive (true);
		GetComponent<BoxCollider2D> ().enabled = true;
		Ground.enabled = false;
		BackGround.enabled = false;
		Sky.enabled = false;
	}

	public void AddScore ()
	{
		if (GeneratePipes) {
			Sounder.PlayMySound (Sounder.BirdPoint);
			print ("Played");
			score++;
		}
	}

	public void Die ()
	{
		HappyDays.audio.Stop ();
		// The collider state blocks a repeat: the first Die disables it, and LoadGame re-enables
		// it.
		if (GetComponent<BoxCollider2D> ().enabled) {
			GetComponent<BoxCollider2D> ().enabled = false;
			myBird.rigidbody2D.AddForceAtPosition (Vector2.up, new Vector2 (-1f, 0f));
			Sounder.PlayMySound (Sounder.BirdHit);
			Sounder.PlayMySound (Sounder.BirdDied);
			GeneratePipes = false;
			Medals.gameObject.SetActive (true);
			Ground.enabled = false;
			BackGround.enabled = false;
			Sky.enabled = false;
			Medals.Fill ();
		}
	}

	public void LoadMenu ()
	{
		MainMenu.SetActive (true);
		PlayGame.SetActive (false);
		GetComponent<BoxCollider2D> ().enabled = false;
		Ground.enabled = false;
		BackGround.enabled = false;
		Sky.enabled = false;
	}

	void Update ()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

	void FixedUpdate ()
    {
		if (GeneratePipes) {
            // With a 0.02 s step, a velocity of 6 moves to 6 + (1 - 6) × 0.02 = 5.9 toward velo.
            myBird.velocity = Vector2.Lerp(myBird.velocity, new Vector2(0, velo), Time.deltaTime);
            rotate.z = Mathf.Lerp(rotate.z, -90, Time.deltaTime);
			myBird.transform.rotation = Quaternion.Euler (rotate);
			ScoreBlack.text = ScoreWhite.text = score.ToString ();
			velo = 1;
			myTime += Time.deltaTime;
			if (myTime >= PipeTimer) {
				// The max is exclusive, so any prefab can be chosen; an empty list gives idx 0,
				// and the index throws.
				int idx = Random.Range (0, myPipes.Count);
				GameObject g = (GameObject)Instantiate (myPipes [idx], new Vector3 (5, myPipes [idx].transform.position.y, 0), new Quaternion ());	
				g.GetComponent<MoveLeft> ().GC = this;
				myTime = 0;
			}
		} else {
			foreach (MoveLeft i in FindObjectsOfType<MoveLeft>()) {
				i.enabled = false;
			}
		}
	}
}
