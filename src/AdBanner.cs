/*
 * Only holds two inspector flags; showOnTop starts true.
 */
using UnityEngine;

public class AdBanner : MonoBehaviour
{
	public bool dontDestroy;
	public bool showOnTop = true;

}
