/*
 * Shows dialogs from an array by index, remembering the shown one in prikazan (-1 for none) and
 * mirroring that in the static DijalogPrikazan.
 */
using UnityEngine;

public class KontrolaDijaloga : MonoBehaviour {
	public GameObject[] dijalozi;
	public static bool DijalogPrikazan;
	int prikazan = -1;

	public void PrikaziDijalog(int dijalog){
		dijalozi [dijalog].SetActive (true);
		prikazan = dijalog;
		DijalogPrikazan = true;
	}

	public void UgasiDijalog(){
		if (prikazan == -1) {
			return;
		}
		dijalozi [prikazan].SetActive (false);
		DijalogPrikazan = false;
		// Closing dialog 5 also sends NastaviIzPauze to the theme at PocetniEkran.temaBroj.
		if (prikazan == 5) {
			GameObject.Find ("KontrolaProtokaKrozEkrane").GetComponent<KontrolaProtokaKrozEkrane> ().teme [PocetniEkran.temaBroj].SendMessage ("NastaviIzPauze");
		}
		prikazan = -1;
	}
}
