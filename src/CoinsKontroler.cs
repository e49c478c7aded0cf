/*
 * Adds the given amount to the "Coins" total in PlayerPrefs; a missing key counts as 0.
 */
using UnityEngine;

public class CoinsKontroler : MonoBehaviour {

	public void DodajPare(int pare){
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + pare);
	}
}
