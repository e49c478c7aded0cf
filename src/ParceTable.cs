/*
 * Maps each TipParceta value to one child in Deca and keeps only that child active. It remembers
 * the active index, so a change touches just two objects instead of the whole array. PraznoPolje
 * hides the current child, and values with no case change nothing.
 */
using UnityEngine;

public class ParceTable : MonoBehaviour {
	public GameObject[] Deca;
	/// <summary>
	/// Index of the active child, or -1 when none is active. It tracks only changes made through
	/// this class, so children that are already active when the game starts stay on.
	/// </summary>
	int prethodnoUkljuceno=-1;
	
	public void UkljuciDete(int dete){
		// Asking for the same index again does nothing. Otherwise the old child is hidden first
		// and the new one is shown after it. For example, asking for 3 and then 5 hides 3 and
		// shows 5.
		if (prethodnoUkljuceno != dete) {
			if (prethodnoUkljuceno != -1)
			{
				Deca [prethodnoUkljuceno].SetActive (false);

			}
			// An index outside Deca throws here, after the previous child has already been hidden
			// and before prethodnoUkljuceno is updated.
			Deca [dete].SetActive (true);

			prethodnoUkljuceno = dete;
		}
	}

	void IskljuciSve()
	{
		if (prethodnoUkljuceno != -1) {
			 Deca [prethodnoUkljuceno].SetActive (false);
			prethodnoUkljuceno = -1;
		}
	}

	public void UkljuciDeo(TipParceta deo){
		// Deca must hold 39 children in this order. Indices 0 to 27 come in groups of four that
		// follow the enum cases, 28 is Hrana, and 29 to 38 are the Spec pairs, with Levo before
		// Desno.
		switch (deo) {
		case TipParceta.NormalnoDesno:
			UkljuciDete(0);
				break;
		case TipParceta.NormalnoLevo:
			UkljuciDete(1);
			break;
		case TipParceta.NormalnoGore:
			UkljuciDete(2);
			break;
		case TipParceta.NormalnoDole:
			UkljuciDete(3);
			break;
		case TipParceta.Krivina1:
			UkljuciDete(4);
			break;
		case TipParceta.Krivina2:
			UkljuciDete(5);
			break;
		case TipParceta.Krivina3:
			UkljuciDete(6);
			break;
		case TipParceta.Krivina4:
			UkljuciDete(7);
			break;
		case TipParceta.PojedenoDesno:
			UkljuciDete(8);
			break;
		case TipParceta.PojedenoLevo:
			UkljuciDete(9);
			break;
		case TipParceta.PojedenoGore:
			UkljuciDete(10);
			break;
		case TipParceta.PojedenoDole:
			UkljuciDete(11);
			break;
		case TipParceta.PojedenoKrivina1:
			UkljuciDete(12);
			break;
		case TipParceta.PojedenoKrivina2:
			UkljuciDete(13);
			break;
		case TipParceta.PojedenoKrivina3:
			UkljuciDete(14);
			break;
		case TipParceta.PojedenoKrivina4:
			UkljuciDete(15);
			break;
		case TipParceta.GlavaDesno:
			UkljuciDete(16);
			break;
		case TipParceta.GlavaLevo:
			UkljuciDete(17);
			break;
		case TipParceta.GlavaGore:
			UkljuciDete(18);
			break;
		case TipParceta.GlavaDole:
			UkljuciDete(19);
			break;
		case TipParceta.GlavaPojedenoDesno:
			UkljuciDete(20);
			break;
		case TipParceta.GlavaPojedenoLevo:
			UkljuciDete(21);
			break;
		case TipParceta.GlavaPojedenoGore:
			UkljuciDete(22);
			break;
		case TipParceta.GlavaPojedenoDole:
			UkljuciDete(23);
			break;
		case TipParceta.RepDesno:
			UkljuciDete(24);
			break;
		case TipParceta.RepLevo:
			UkljuciDete(25);
			break;
		case TipParceta.RepGore:
			UkljuciDete(26);
			break;
		case TipParceta.RepDole:
			UkljuciDete(27);
			break;
		case TipParceta.Hrana:
			UkljuciDete(28);
			break;
		case TipParceta.HranaSpec1Levo:
			UkljuciDete(29);
			break;
		case TipParceta.HranaSpec1Desno:
			UkljuciDete(30);
			break;
		case TipParceta.HranaSpec2Levo:
			UkljuciDete(31);
			break;
		case TipParceta.HranaSpec2Desno:
			UkljuciDete(32);
			break;
		case TipParceta.HranaSpec3Levo:
			UkljuciDete(33);
			break;
		case TipParceta.HranaSpec3Desno:
			UkljuciDete(34);
			break;
		case TipParceta.HranaSpec4Levo:
			UkljuciDete(35);
			break;
		case TipParceta.HranaSpec4Desno:
			UkljuciDete(36);
			break;
		case TipParceta.HranaSpec5Levo:
			UkljuciDete(37);
			break;
		case TipParceta.HranaSpec5Desno:
			UkljuciDete(38);
			break;
		case TipParceta.PraznoPolje:
			IskljuciSve();
			break;

		default: 
			break;
		}

	}
}
