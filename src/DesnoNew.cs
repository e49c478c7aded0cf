/*
 * In Awake, moves this object's x to the HUD camera's right screen edge and keeps y and z.
 */
using UnityEngine;

public class DesnoNew : MonoBehaviour {

	public Camera HudKamera; 

	void Awake () {
		gameObject.transform.position = new Vector3 (HudKamera.ScreenToWorldPoint (new Vector3 (Screen.width,0)).x,
		                                               gameObject.transform.position.y,
		                                               gameObject.transform.position.z);
	}

	void Start () {
		
	}
}
