using UnityEngine;

public class BirdTalk : MonoBehaviour
{
	public GameObject target;
	public string Message;

	// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Sends Message once, then disables itself so later collisions send nothing.
	/// </summary>
	void OnCollisionEnter2D (Collision2D hit)
	{
		if (this.enabled)
			target.SendMessage (Message);
		this.enabled = false;
	}
}
