/*
 * Carries a Font on a scene object so other scripts can find and read it.
 */
using UnityEngine;

public class FontLink : MonoBehaviour {

	public Font font;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
