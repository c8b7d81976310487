using UnityEngine;

public class SoundDisable : MonoBehaviour
{
	public AudioSource SS;

	// Use this for initialization
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Writes and saves the setting at once so it survives a quit.
	/// </summary>
	public void Enable ()
	{
		SS.mute = false;
		PlayerPrefs.SetInt ("AudioOff", 0);
		PlayerPrefs.Save ();
	}

	public void Disable ()
	{
		SS.mute = true;
		PlayerPrefs.SetInt ("AudioOff", 1);
		PlayerPrefs.Save ();
	}
}
