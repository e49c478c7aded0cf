/*
 * Expert board cell: after the base UkljuciDeo shows a part, that part's sprite is tinted from a
 * ten-colour table by index, or white for higher indices, and empty cells stay untinted.
 */
using UnityEngine;

public class ParceTableExpert : ParceTable {
	static Color[] boje = {
		new Color (0.9f, 0.2f, 0.2f),
		new Color (0.95f, 0.55f, 0.1f),
		new Color (0.95f, 0.9f, 0.2f),
		new Color (0.45f, 0.85f, 0.2f),
		new Color (0.1f, 0.7f, 0.4f),
		new Color (0.2f, 0.8f, 0.9f),
		new Color (0.2f, 0.4f, 0.95f),
		new Color (0.55f, 0.3f, 0.9f),
		new Color (0.9f, 0.3f, 0.75f),
		new Color (0.6f, 0.4f, 0.25f)
	};

	public void UkljuciDeo(TipParceta deo, int boja){
		UkljuciDeo (deo);
		if (deo != TipParceta.PraznoPolje) {
			Deca [(int)deo].GetComponent<SpriteRenderer> ().color = boja < boje.Length ? boje [boja] : Color.white;
		}
	}
}
