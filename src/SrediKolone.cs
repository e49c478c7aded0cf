/*
 * Spreads four column transforms evenly across the HUD camera's visible width at start, changing
 * only their x positions.
 */
using UnityEngine;

public class SrediKolone : MonoBehaviour {
	public Transform[] kolone;
	public Camera HUDCamera;

	// Use this for initialization
	void Start () {
		
		// Screen x of 0 and Screen.width give the world x of the left and right screen edges.
		float LevoDugme = HUDCamera.ScreenToWorldPoint (new Vector3(0f, 0f, 0f)).x;
		float DesnoDugme = HUDCamera.ScreenToWorldPoint (new Vector3(Screen.width, 0f, 0f)).x;


		float razdaljina_playera_od_levog = 0.7f;

		
		
		// The outer columns sit 0.7 world units in from each edge.
		float Prva_pozicija = LevoDugme + razdaljina_playera_od_levog;
		float Poslednja_pozicija = DesnoDugme - razdaljina_playera_od_levog;
		

		
		
		
		
		// The inner columns split the span into thirds: edges at -5 and 5 give -4.3, -1.43, 1.43
		// and 4.3.
		float Druga_pozicija = Prva_pozicija + (Poslednja_pozicija - Prva_pozicija) / 3;
		float Treca_pozicija = Poslednja_pozicija - (Poslednja_pozicija - Prva_pozicija) / 3;
		
		
		// kolone needs at least four entries, or this throws.
		kolone[0].position = new Vector3(Prva_pozicija, kolone[0].position.y, kolone[0].position.z);
		kolone[1].position = new Vector3(Druga_pozicija, kolone[1].position.y, kolone[1].position.z);
		kolone[2].position = new Vector3(Treca_pozicija, kolone[2].position.y, kolone[2].position.z);
		kolone[3].position = new Vector3(Poslednja_pozicija, kolone[3].position.y, kolone[3].position.z);
		
		
		
		
		
	}

}
