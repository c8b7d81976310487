using UnityEngine;

public class BackgroundMover : MonoBehaviour
{

	// Velocity;
	public float move;
	public float reset;
	public float startPos;
	Vector3 setpos = new Vector3();

	// Use this for initialization
	void Start ()
	{
		setpos = transform.position;
	}
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Moves a fixed step per physics tick, then snaps back to startPos once x drops below reset.
	/// </summary>
	void FixedUpdate ()
	{
		if (transform.position.x < reset)
			setpos.x = startPos; else
			setpos.x -= move;
		transform.position = setpos;
	}
}
