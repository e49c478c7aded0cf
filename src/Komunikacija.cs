/*
 * Passes UI calls on to vibration and to the Analitika and Reklame helpers, and holds static flags
 * and counters that other scripts read.
 */
using UnityEngine;

public class Komunikacija : MonoBehaviour {
	public static bool Chartboost;
	public static bool zoveVideoReklameIzShop;
	public static int trenutanSkor;
	public static int trenutnaDuzina;

	public void Vibriraj(){
		Handheld.Vibrate ();
	}

	public void VibrirajGameOver(){
		Handheld.Vibrate ();
	}

	public void LogujDogadjaj(string dogadjaj){
		Analitika.LogujDogadjaj (dogadjaj);
	}

	public void SkloniChartboost(){
		Reklame.SkloniInterstitial ();
		Chartboost = false;
	}

	public void PustiVideoReklame(){
		// Ozivi goes to KontrolaProtokaKrozEkrane only when the callback reports true and
		// zoveVideoReklameIzShop is false.
		Reklame.PustiVideo (odgledano => {
			if (odgledano && !zoveVideoReklameIzShop) {
				GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("Ozivi");
			}
		});
	}
}
