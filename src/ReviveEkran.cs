/*
 * Handles input on the revive screen by raycasting from HudCamera to find the touched object's
 * name, animating buttons named with "Dugme", and treating a release over the same object as a
 * click. Escape or No leads to the end screen, and Yes asks Komunikacija to play a video ad. While
 * the screen is enabled it sets KontrolaDijaloga.DijalogPrikazan.
 */
using UnityEngine;
using Prime31;
public class ReviveEkran : MonoBehaviour {

	public Camera HudCamera;

	/// <summary>
	/// Stores the name hit at press time and keeps it across frames, so the release can be compared
	/// with it.
	/// </summary>
	private string rez2dKamera = string.Empty;

	void OnEnable()
	{
		KontrolaDijaloga.DijalogPrikazan = true;
	}

	void OnDisable()
	{
		KontrolaDijaloga.DijalogPrikazan = false;
	}

	void Update () {
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// When the Chartboost flag is set, Escape only dismisses that overlay and does not
			// leave the screen.
			if(Komunikacija.Chartboost)
			{
				GameObject.Find("Komunikacija").SendMessage("SkloniChartboost");
			}
				else
			{
				GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliKrajEkran");
			}
			
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
			if(rez2dKamera.Contains("Dugme"))
			{
				AnimateButton(rez2dKamera,true);
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			
			string rez2dKamera1 = RaycastFunct2DCamera(Input.mousePosition);
			// The button that was pressed is released here, even if the pointer has since moved
			// off it.
			if(rez2dKamera.Contains("Dugme"))
			{
				AnimateButton(rez2dKamera,false);
			}
			// A click fires only when the press and the release hit the same object. Two misses
			// both give empty strings and match, but KlikNa2DObjekat ignores them.
			if(rez2dKamera == rez2dKamera1)
			{
				KlikNa2DObjekat(rez2dKamera1);
			}
		}
	}
	
	void KlikNa2DObjekat(string imeObjekta)
	{
		if(imeObjekta == "NoDugme")
		{
			GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",1);
			GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliKrajEkran");
		}
			else if(imeObjekta == "YesDugme")
			{
				GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",1);
				Komunikacija.zoveVideoReklameIzShop = false;
				GameObject.Find("Komunikacija").SendMessage("PustiVideoReklame");
			}
	}
	
	void AnimateButton(string ime,bool pritisnuto)
	{
		// GameObject.Find runs twice and sees only active objects, and any object without an
		// Animator is skipped.
		if(ime.Contains("Dugme") && GameObject.Find(ime).GetComponent<Animator>() != null)
			GameObject.Find(ime).GetComponent<Animator>().SetBool("Kliknuo",pritisnuto);
	}
	
	string RaycastFunct2DCamera(Vector3 tach)
	{
		RaycastHit hit;
		Ray raycast = HudCamera.ScreenPointToRay (tach+Vector3.forward*4.71f);
		
		// The ray reaches only 30 units, and a miss returns an empty string instead of null.
		if (Physics.Raycast (raycast, out hit, 30))
		{
			return hit.transform.name;
		}
		
		return string.Empty;
	}
}
