/*
 * Keeps at most one object in Deca active. UkljuciDete turns on the given index and turns off
 * every other one, so an index outside the array hides them all.
 */
using UnityEngine;

public class KontrolaSpecijalki : MonoBehaviour {
	public GameObject[] Deca;

    public void IskljuciSve()
    {
        for (int i = 0; i < Deca.Length; i++)
        {
            Deca[i].SetActive(false);
        }
    }

    public void UkljuciDete(int dete)
    {
        for (int i = 0; i < Deca.Length; i++) {
            
            if (i == dete)
            {
                Deca[i].SetActive(true);
            }
            else {
                Deca[i].SetActive(false);
            }
        }
    }
}
