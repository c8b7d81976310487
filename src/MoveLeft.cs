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
		// Moves 2 units a second of frame time.
		transform.Translate (Vector3.left * 2f * Time.smoothDeltaTime);
		// Scores once when the obstacle crosses -3.3; the band below it takes this frame's step, so
		// no frame jumps over it. Scoreactive blocks a repeat.
		if (-3.4 - 2f * Time.smoothDeltaTime < transform.position.x)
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
