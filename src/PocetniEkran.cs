/*
 * Stores the chosen theme in the static temaBroj, then sends PokreniIgru to
 * KontrolaProtokaKrozEkrane.
 */
using UnityEngine;

public class PocetniEkran : MonoBehaviour {
	public static int temaBroj;

	public void IzaberiTemu(int tema){
		temaBroj = tema;
		GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("PokreniIgru");
	}
}
