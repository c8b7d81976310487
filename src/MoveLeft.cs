using UnityEngine;

public class MoveLeft : MonoBehaviour
{
	public GameController GC;
	public bool Scoreactive = true;

	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		// Uses smoothDeltaTime to match the spawn timer in GameController.
		transform.Translate (Vector3.left * 2f * Time.smoothDeltaTime);
		// Scores once when the obstacle crosses the narrow band between -3.4 and -3.3; Scoreactive
		// blocks a repeat.
		if (-3.4 < transform.position.x)
			if (transform.position.x < -3.3)
				if (Scoreactive) {
					Scoreactive = false;
					GC.AddScore ();
				}
		// Destroy game object if the position is ver far from camera
		if (transform.position.x < -7)
			Destroy (gameObject);
	}
}
