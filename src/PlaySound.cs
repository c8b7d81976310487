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
	public void PlayMySound (AudioClip clip)
	{
		audio.PlayOneShot (clip);
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
