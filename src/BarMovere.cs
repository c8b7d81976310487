using UnityEngine;

public class BarMovere : MonoBehaviour
{
	public float move;
	public float reset;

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
	/// Steps left each physics tick and wraps to x = 0 once past reset.
	/// </summary>
	void FixedUpdate ()
	{
		if (transform.position.x < reset)
			setpos.x = 0; else
			setpos.x -= move;
		transform.position = setpos;
	}
}
