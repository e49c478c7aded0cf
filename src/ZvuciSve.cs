/*
 * Plays the AudioSource at the given index of zvuci; an index outside the array throws.
 */
using UnityEngine;

public class ZvuciSve : MonoBehaviour {
	public AudioSource[] zvuci;

	public void PustiZvuk(int zvuk){
		zvuci [zvuk].Play ();
	}
}
