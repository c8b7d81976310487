using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public AudioClip BirdWings;
	public AudioClip BirdDied;
	public AudioClip BirdHit;
	public AudioClip BirdPoint;
	public AudioClip BirdSwoosh;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Plays on this object's AudioSource, so clips can overlap.
	/// </summary>
	public void PlayMySound (AudioClip i)
	{
		audio.PlayOneShot (i);
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
