/*
 * Activates only the child whose index equals broj; any other value, such as -1, hides them all.
 */
using UnityEngine;

public class JednaBrojka : MonoBehaviour {

	public void UkljuciDeoInt(int broj){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (i == broj);
		}
	}
}
