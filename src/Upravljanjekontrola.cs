/*
 * Activates one control-scheme object at start, chosen by a saved preference index.
 */
using UnityEngine;

public class Upravljanjekontrola : MonoBehaviour {

	public GameObject[] tipoviKontrola;


	// Use this for initialization
	void Start () {
		// The index is 0 when no preference has been saved.
		int TipKontrola = PlayerPrefs.GetInt ("tipKontrola", 0);
		tipoviKontrola [TipKontrola].SetActive (true);




	}
	

}
