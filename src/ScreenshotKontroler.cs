/*
 * Requests a screenshot in a coroutine, then after one second of waiting sends UpaliReviveEkran to
 * KontrolaProtokaKrozEkrane.
 */
using System.Collections;
using UnityEngine;

public class ScreenshotKontroler : MonoBehaviour {

	public void UhvatiScreenshot(){
		StartCoroutine (Uhvati ());
	}

	IEnumerator Uhvati(){
		Application.CaptureScreenshot ("screenshot.png");
		yield return new WaitForSeconds (1f);
		GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliReviveEkran");
	}
}
