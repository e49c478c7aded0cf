/*
 * Applies one of three fixed layouts, picked by an integer state, to a child hierarchy: child 0 is
 * scaled, and the first five children of child 1 are moved or stretched by index. Any other state
 * leaves everything unchanged.
 */
using UnityEngine;

public class CoinsHolderSkripta : MonoBehaviour {

	void Start () {
	}

	public void PodesiDugme(int stanje){
		Debug.Log ("AAAAAAAAA podesava stanje " + stanje);
		Vector3 s0;
		Vector3 s1;
		Vector3 s2;
		Vector3 s3;
		Vector3 s4;
		Vector3 s5;
		// States 1 and 2 differ only in the scale of child 0. State 3 moves the four positioned
		// children further out and stretches child 1/2 along x from 37.3 to 46.87.
		switch (stanje)
		{
		case 1:
			s0 = new Vector3(0.0568626f, 0.0568626f, 1f);
			s1 = new Vector3(-0.3810015f, 0, 0);
			s2 = new Vector3(0.434001f, 0, 0);
			s3 = new Vector3(37.3f,1f,1f);
			s4 = new Vector3(-0.3289995f,0,0);
			s5 = new Vector3(0.446002f,0,0);
			break;
		case 2:
			s0 = new Vector3(0.03785868f,0.03785868f,1f);
			s1 = new Vector3(-0.3810015f, 0, 0);
			s2 = new Vector3(0.434001f, 0, 0);
			s3 = new Vector3(37.3f, 1f, 1f);
			s4 = new Vector3(-0.3289995f, 0, 0);
			s5 = new Vector3(0.446002f, 0, 0);
			break;
		case 3:
			s0 = new Vector3(0.03785868f, 0.03785868f, 1f);
			s1 = new Vector3(-0.476f, 0, 0);
			s2 = new Vector3(0.529f, 0, 0);
			s3 = new Vector3(46.87f, 1f, 1f);
			s4 = new Vector3(-0.424f, 0, 0);
			s5 = new Vector3(0.541f, 0, 0);
			break;
		default:
			return;
		}
		
		transform.GetChild(0).localScale = s0;
		transform.GetChild(1).GetChild(0).localPosition = s1;
		transform.GetChild(1).GetChild(1).localPosition = s2;
		transform.GetChild(1).GetChild(2).localScale = s3;
		transform.GetChild(1).GetChild(3).localPosition = s4;
		transform.GetChild(1).GetChild(4).localPosition = s5;
	}
}
