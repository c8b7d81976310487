using UnityEngine;

public class messenger : MonoBehaviour
{
	public enum Action
	{
		SendMessage,
		Disable
	}

	public Action myType;
	public GameObject pther;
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
	/// With a target it sends Message; with none it opens Message as a URL.
	/// </summary>
	void OnMouseDown ()
	{
		if (target) {
			target.SendMessage (Message);
			// Disable swaps this button for pther, as in the sound/mute toggle.
			if (myType == Action.Disable) {
				pther.SetActive (true);
				gameObject.SetActive (false);
			}
		} else
			Application.OpenURL (Message);
	}
}
