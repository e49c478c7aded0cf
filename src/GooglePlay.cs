/*
 * Reports achievements through Unity's Social API: each public method passes a fixed ID to
 * Otkljucaj, which reports 100 percent progress and logs the ID with the success flag.
 */
using UnityEngine;

public class GooglePlay : MonoBehaviour {

	void Otkljucaj(string dostignuce){
		Social.ReportProgress (dostignuce, 100.0, uspeh => Debug.Log ("dostignuce " + dostignuce + " " + uspeh));
	}

	public void PojeoJeRep(){
		Otkljucaj ("PojeoJeRep");
	}

	public void DostigaoVelicinu10(){
		Otkljucaj ("DostigaoVelicinu10");
	}

	public void DostigaoVelicinu20(){
		Otkljucaj ("DostigaoVelicinu20");
	}

	public void DostigaoVelicinu30(){
		Otkljucaj ("DostigaoVelicinu30");
	}
}
