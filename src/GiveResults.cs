/*
 * Fills the end-of-round panel. Fill, called from GameController.Die, copies the shown score and
 * compares it with three best scores kept in PlayerPrefs as prefixed strings. It pushes lower
 * entries down where the score lands and picks a medal tile. Update slides the panel toward the
 * origin, and Restart reloads scene 0.
 */
using UnityEngine;

public class GiveResults : MonoBehaviour
{
	public GameController GC;
	public TextMesh Score;
	public TextMesh ScoreBack;
	public TextMesh ScoreBest;
	public TextMesh ScoreBestback;
	public Renderer Medals;

	// Use this for initialization
	void Start ()
	{

	}

	public void Restart ()
	{
		Application.LoadLevel (0);
		print ("restart");
	}

	public void Fill ()
	{
		Score.text = ScoreBack.text = GC.ScoreWhite.text;
		string i1 = PlayerPrefs.GetString ("BestScore1").Replace ("BestScore1#", string.Empty);
		string i2 = PlayerPrefs.GetString ("BestScore2").Replace ("BestScore2#", string.Empty);
		string i3 = PlayerPrefs.GetString ("BestScore3").Replace ("BestScore3#", string.Empty);
		int s = 0, p1 = 0, p2 = 0, p3 = 0;
		// One try covers all four parses: a failed parse leaves that value and the later ones at
		// 0, so with no saved scores any positive score ranks 1.
		try {
			s = int.Parse (Score.text);
			p1 = int.Parse (i1);
			p2 = int.Parse (i2);
			p3 = int.Parse (i3);
		} catch (System.Exception) {
		}
		if (s > p1) {
			ScoreBest.text = ScoreBestback.text = Score.text;
			PlayerPrefs.SetString ("BestScore1", "BestScore1#" + s);
			// The old first becomes second and the old second becomes third; the old third is
			// dropped.
			PlayerPrefs.SetString ("BestScore2", "BestScore2#" + p1);
			PlayerPrefs.SetString ("BestScore3", "BestScore3#" + p2);
			ScoreBestback.color = Color.red;
			setMedal (1);

		} else if (s > p2) {
			ScoreBest.text = ScoreBestback.text = p1.ToString ();
			PlayerPrefs.SetString ("BestScore2", "BestScore2#" + s);
			PlayerPrefs.SetString ("BestScore3", "BestScore3#" + p2);
			setMedal (2);
		} else if (s > p3) {
			ScoreBest.text = ScoreBestback.text = p1.ToString ();
			PlayerPrefs.SetString ("BestScore3", "BestScore3#" + s);
			setMedal (3);
		} else {
			ScoreBest.text = ScoreBestback.text = p1.ToString ();
			setMedal (4);
		}
	}

	void setMedal (int rank)
	{		
		print ("setMedal:");
		print (rank.ToString ());
		// A scale of .5 makes the texture a 2×2 grid, and the offset picks a cell, with (.5, 0)
		// for rank 4.
		Vector2 offset = new Vector2 (.5f, 0);
		switch (rank) {
		case 1:
			offset = new Vector2 (0, .5f);
			break;
		case 2:
			offset = new Vector2 (.5f, .5f);			
			break;
		case 3:
			offset = new Vector2 (0, 0);			
			break;
		default:
			break;
		}
		Medals.sharedMaterial.mainTextureScale = new Vector2 (.5f, .5f);
		Medals.sharedMaterial.mainTextureOffset = offset;		
	}
	// Update is called once per frame
	void Update ()
	{
		transform.position = Vector3.Lerp (transform.position, Vector3.zero, Time.deltaTime * 5f);
	}
}
