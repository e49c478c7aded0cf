/*
 * Routes the game between menu screens, dialogs and the active game theme by passing fixed indices
 * to KontrolaEkrana and KontrolaDijaloga. Start picks one of three paths from two static flags,
 * which keep their values for as long as the app runs. On the first entry it shows the splash and
 * loader for two seconds and then calls UgasiLoader. On later entries it goes straight to the
 * start screen. When upaliPocetni is false it launches the game at once. PocetniEkran.temaBroj
 * chooses both the theme object to enable and the matrix controller that revives the snake.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using Prime31;

public class KontrolaProtokaKrozEkrane : MonoBehaviour {

	public GameObject[] teme;	
	public GameObject kontroleSve;
	public KontrolaEkrana ekrani;
	public KontrolaDijaloga dijalozi;
	public KontrolaMatrice kontrolaNokia;
	public KontrolaMatriceSteroids kontrolaSteroids;
	public KontrolaMatriceTetris kontrolaTetris;
	public KontrolaMatriceExpert kontrolaExpert;

	public static bool upaliPocetni = true;

	public GameObject loader;
	public GameObject splash;

	public GameObject Muzika;
	public static bool prvoUlazenjeUIgru = true;

	public void UgasiLoader()
	{
		Muzika.SetActive(true);
		UpaliPocetniEkran();

		// GetInt returns 0 for a missing key, so the first load stores 1. The rate dialog then
		// appears only when the count becomes exactly 4 (3 becomes 4), and never again after that.
		int sesija = PlayerPrefs.GetInt("Sesija");
		sesija++;
		PlayerPrefs.SetInt("Sesija", sesija);
		Debug.Log("sesija protok "+sesija);
		if(sesija == 4)
		{
			UpaliRateDijalog();
		}

		loader.SetActive(false);
		splash.SetActive(false);
	}

	void Start () {
		if(upaliPocetni)
		{
			if(prvoUlazenjeUIgru)
			{
				prvoUlazenjeUIgru = false;
				splash.SetActive(true);
				loader.SetActive(true);
				// Invoke finds the method by its string name, so renaming UgasiLoader would stop
				// the splash from ever closing.
				Invoke("UgasiLoader", 2f);
			}
				else
			{
				Muzika.SetActive(true);
				UpaliPocetniEkran();
			}			
		}
			else
		{
			PokreniIgru();
		}
	}

	public void UpaliPocetniEkran()
	{
		ekrani.UpaliEkran(0);
	}

	public void UpaliSettingsEkran()
	{
		ekrani.UpaliEkran(1);
	}

	public void UpaliShopEkran()
	{
		ekrani.UpaliEkran(2);
	}

	public void UpaliReviveEkran()
	{
		// Gameplay controls are hidden while the revive screen is shown, and Ozivi turns them back
		// on.
		kontroleSve.SetActive(false);
		ekrani.UpaliEkran(3);
	}

	public void UpaliKrajEkran()
	{
		ekrani.UpaliEkran(4);
	}

	public void UpaliJezikEkran()
	{
		ekrani.UpaliEkran(5);
	}

	public void PokreniIgru()
	{
		Muzika.SetActive(false);
		ekrani.UgasiSve();
		kontroleSve.SetActive(true);
		// temaBroj indexes teme directly, so it must be from 0 to teme.Length - 1.
		teme[PocetniEkran.temaBroj].SetActive(true);
		GameObject.Find("Komunikacija").SendMessage("LogujDogadjaj","PokreceTemu"+PocetniEkran.temaBroj);
	}

	public void Ozivi() {
		ekrani.UgasiSve();
		kontroleSve.SetActive(true);
		// The theme order here is 0 Tetris, 1 Nokia and 2 Steroids, and any other value falls
		// through to Expert.
		if(PocetniEkran.temaBroj == 0)
		{
			kontrolaTetris.VratiZmiju();
		}
			else if(PocetniEkran.temaBroj == 1)
			{
				kontrolaNokia.VratiZmiju();
			}
				else if(PocetniEkran.temaBroj == 2)
				{
					kontrolaSteroids.VratiZmiju();
				}
					else
				{
					kontrolaExpert.VratiZmiju();
				}
		GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",3);
	}

	public void UpaliRateDijalog()
	{
		dijalozi.PrikaziDijalog(0);
	}

	public void UpaliRate2Dijalog()
	{
		dijalozi.PrikaziDijalog(1);
	}

	public void UpaliCredits()
	{
		// Dialog indices do not follow the order of these methods, because each number is whatever
		// PrikaziDijalog expects for that dialog.
		dijalozi.PrikaziDijalog(7);
	}

	public void UpaliConfirmDijalog()
	{
		Debug.Log("pali confirm");
		dijalozi.PrikaziDijalog(3);
	}

	public void UpaliNotEnoughtDijalog()
	{
		dijalozi.PrikaziDijalog(4);
	}

	public void UpaliDailyDijalog()
	{
		dijalozi.PrikaziDijalog(2);
	}

	public void UpaliPauzaDijalog()
	{
		dijalozi.PrikaziDijalog(5);
	}
}
