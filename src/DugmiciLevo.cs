/*
 * In Start, moves this object's x to the HUD camera's left screen edge and keeps y and z.
 */
using UnityEngine;

public class DugmiciLevo : MonoBehaviour {
	
	public Camera HUDCamera;
	
	void Start () {
		float pozx=HUDCamera.ScreenToWorldPoint (new Vector3 (0,0,0)).x;
		gameObject.transform.position = new Vector3 (pozx,
		                                             gameObject.transform.position.y,
		                                             gameObject.transform.position.z);
	}
}
