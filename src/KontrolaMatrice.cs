/*
 * Runs a grid-based snake game: an integer grid holds one code per cell (head, body, bend, tail
 * tip, food, two-cell special food), a parallel grid of tile objects shows it, and only cells
 * whose code changed since the last draw are repainted. Movement is a self-rescheduling loop:
 * Odbrojavanje makes the first Move, and each Move that runs and does not end the game starts
 * PozoviMove to call Move again after a delay. Keys, on-screen buttons, taps and swipes change
 * smerKretanja; all but swipes also step at once. Move reads the cell ahead, then shifts the
 * snake, grows it on food, or grants one grace step on a collision before ending the game. Each
 * step pushes grid and tail snapshots onto twenty-deep histories, which VratiZmiju replays
 * backwards and Ozivi resumes from, while score, sounds and platform calls go to other scene
 * objects by name through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ArabicSupport;

public class KontrolaMatrice : MonoBehaviour
{
	public Transform drzacTable;
	/// <summary>
	/// Which of these two objects is active selects the touch control: swipes when svajpObjekat is
	/// active, tap-to-turn when randomObjekat is; the swipe check wins if both are.
	/// </summary>
	public GameObject svajpObjekat;
	public GameObject randomObjekat;
	/// <summary>
	/// Screen point where a swipe or tap began, read from Input.mousePosition when a touch begins;
	/// ProveriSvajp and OdigrajRandom compare against it.
	/// </summary>
	private Vector3 pocetnaPozicijaMis;
	private float vremePocetkaSvajpa;
	/// <summary>
	/// Seconds between automatic steps; PostaviObicnuHranu lowers it by 0.005 per call while above
	/// 0.12, and a step made from input waits 0.06 longer.
	/// </summary>
	private float brzinaZmije = 0.15f;
	private float vremeCekanja = 0.15f;
	private bool poceoSvajp;
	private int trenutanScore;
	/// <summary>
	/// Counts the head plus the five tail cells set up at start, grows by one per food of either
	/// kind, and is handed to Komunikacija on death.
	/// </summary>
	private int trenutnaDuzina = 6;
	public Camera HudCamera;
	private string rez2dKamera;
	/// <summary>
	/// brojPojedenih counts plain food only and drives special placement; brojSvihPojedenih counts
	/// every food and drives the achievement messages.
	/// </summary>
	private int brojPojedenih;
	private int brojSvihPojedenih;
	public GameObject parceTablePrefab;
	/// <summary>
	/// True when the previous Move ate; it makes the next body piece use the +20 eaten variant and
	/// makes the tail tip count as an obstacle.
	/// </summary>
	private bool pojeoUPrethodnomKoraku;
	/// <summary>
	/// smerKretanja is the direction the next step will take; prethodniSmerKretanja is the
	/// direction of the last real move and is what input checks against to forbid reversing.
	/// </summary>
	private SmerKretanja smerKretanja;
	private SmerKretanja prethodniSmerKretanja;
	/// <summary>
	/// Grid snapshots, newest at index 0, trimmed to 20 after each step; VracanjeZmije replays them
	/// and Ozivi clears them.
	/// </summary>
	private List<int[][]> matriceStanja = new List<int[][]> ();
	/// <summary>
	/// Body cells behind the head, head excluded: index 0 is the cell right behind it and the last
	/// entry is the tail tip that PomeriRep clears.
	/// </summary>
	private List<poljeMatrice> tail = new List<poljeMatrice> ();
	/// <summary>
	/// Copies of tail in the same order; Ozivi takes the entry at matriceStanja.Count - 1, so the
	/// two histories are meant to line up by index.
	/// </summary>
	private List<List<poljeMatrice>> sviRepovi = new List<List<poljeMatrice>> ();
	/// <summary>
	/// Steps left before the active special food vanishes; shown as two digits and counted down
	/// only on plain moves.
	/// </summary>
	private int brojKorakaSpecijalka = 25;
	/// <summary>
	/// Left cell of the active special food, -1 when none is recorded.
	/// </summary>
	private int trenutnaSpecijalkaX = -1;
	private int trenutnaSpecijalkaY = -1;
	public int sirinaMatrice;
	public int visinaMatrice;
	/// <summary>
	/// Cell codes indexed [x][y]: x runs left to right, and y grows upward, since Gore adds one to
	/// y and NapraviPolja places higher j higher on screen. The codes are listed above
	/// InicijalizujMatricu.
	/// </summary>
	private int[][] matricaPolja;
	/// <summary>
	/// Codes as last sent to the tiles; OsveziSliku repaints only cells that differ, and a value of
	/// -1 forces a repaint.
	/// </summary>
	private int[][] prethodnamatricaPolja;
	/// <summary>
	/// Visited marks, read and written only by PronadjiJedanDeo.
	/// </summary>
	private bool[][] obidjeniMatrica;
	private Transform[][] matricaObjekata;
	/// <summary>
	/// Set once the first countdown has made its step; until then touch buttons are ignored and
	/// swipe releases are dropped.
	/// </summary>
	private bool poceoIgru;
	private int pozicijaGlaveX;
	private int pozicijaGlaveY;
	/// <summary>
	/// Counts attempts in the random cell searches; callers reset it to 0 before each search.
	/// </summary>
	private int dubinaRekurzije;
	private bool pojeoTrenutnuSpecijalku;
	private bool specijalkaAktivna;
	/// <summary>
	/// Guards against starting Odbrojavanje twice: false while a countdown runs, true again after
	/// its first step or when the game is paused.
	/// </summary>
	private bool mozeOdbrojavanje = true;
	public KontrolaSpecijalki kontrolaSpec;
	public JednaBrojka deseticeBroj;
	public JednaBrojka jediniceBroj;
	public JednaBrojka hiljadeScore;
	public JednaBrojka stotineScore;
	public JednaBrojka deseticeScore;
	public JednaBrojka jediniceScore;
	/// <summary>
	/// When true, Move returns at once.
	/// </summary>
	private bool zabraniMove;
	private bool prethodnoKliknuo;
	public GameObject odbrojavanjeGame;
	/// <summary>
	/// Set after the first collision; a second blocked step in a row ends the game, and a free step
	/// clears it.
	/// </summary>
	private bool naSamrti;
	private bool krajIgre;
	private int brojkaHrane;
	private int velicinaHrane = 5;

	/// <summary>
	/// Only on resume (paused false): a running game with no dialog open has its countdown and step
	/// loop stopped and the pause dialog opened; mozeOdbrojavanje is set so NastaviIzPauze can
	/// start a fresh countdown.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		Debug.Log ("OnApplicationPause " + paused);
		if (!paused) {
			if(!krajIgre && !KontrolaDijaloga.DijalogPrikazan)
			{
				// StopCoroutine with a string only stops coroutines started with that same string,
				// so PozoviMove and Odbrojavanje must keep being started by name.
				StopCoroutine ("Odbrojavanje");
				odbrojavanjeGame.SetActive (false);
				StopCoroutine ("PozoviMove");
				mozeOdbrojavanje = true;
				GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliPauzaDijalog");
			}
		}
	}

	void Start ()
	{
		// Order matters: the grid must exist before food is placed on it and tiles must exist
		// before OsveziSliku draws; Odbrojavanje then makes the first Move.
		InicijalizujMatricu ();
		NapraviPolja (sirinaMatrice, visinaMatrice);
		PostaviObicnuHranu ();
		OsveziSliku ();
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}
	}

	/*
	 	3: pozicija glave - gore
		4: pozicija glave - dole
		11: pozicija repa - desno 
		12: pozicija repa - levo
		13: pozicija repa - gore
		14: pozicija repa - dole
		21: normalno - desno
		22: normalno - levo
		23: normalno - gore
		24: normalno - dole
		31: krivina - desno-gore
		32: krivina - desno-dole
		33: krivina - levo-gore
		34: krivina - levo-dole
		61: glava - pojedeno desno 
		62: glava - pojedeno levo
		63: glava - pojedeno gore
		64: glava - pojedeno dole
		71: hrana 
		72: spec 1 hrana
		73: spec 1 hrana drugo polje
		74: spec 2 hrana
		75: spec 2 hrana drugo polje
		76: spec 3 hrana
		77: spec 3 hrana drugo polje 
		78: spec 4 hrana
		79: spec 4 hrana drugo polje
		80: spec 5 hrana
		81: spec 5 hrana drugo polje
 		*/
	private void InicijalizujMatricu ()
	{
		// Builds the grid with a six-cell snake facing right, head at (sirinaMatrice / 2,
		// visinaMatrice / 2 + 2). For a 20 by 30 grid the head is at (10, 17), straight pieces at
		// x 6 to 9 and the tail tip at x 5; sirinaMatrice must be at least 10 and visinaMatrice at
		// least 5 for these indexes to fit.
		matricaPolja = new int[sirinaMatrice][];
		obidjeniMatrica = new bool[sirinaMatrice][];
		for (int i = 0; i < sirinaMatrice; i++) {
			matricaPolja [i] = new int[visinaMatrice];
			obidjeniMatrica [i] = new bool[visinaMatrice];
		}
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				matricaPolja [i] [j] = 0;
			}
		}

		prethodnamatricaPolja = new int[sirinaMatrice][];
		for (int i = 0; i < sirinaMatrice; i++) {
			prethodnamatricaPolja [i] = new int[visinaMatrice];
		}


		int sredinaMatriceX = sirinaMatrice / 2;
		int sredinaMatriceY = visinaMatrice / 2 + 2;
		matricaPolja [sredinaMatriceX] [sredinaMatriceY] = 1; // pozicija glave na desno
		pozicijaGlaveX = sredinaMatriceX;
		pozicijaGlaveY = sredinaMatriceY;
		matricaPolja [sredinaMatriceX - 1] [sredinaMatriceY] = 21; // normalna pozicija na desno
		matricaPolja [sredinaMatriceX - 2] [sredinaMatriceY] = 21; // normalna pozicija na desno
		matricaPolja [sredinaMatriceX - 3] [sredinaMatriceY] = 21; // normalna pozicija na desno
		matricaPolja [sredinaMatriceX - 4] [sredinaMatriceY] = 21; // normalna pozicija na desno

		// Inserting at index 0 from x-5 up to x-1 leaves tail[0] at x-1 beside the head and the
		// tail tip at x-5 last.
		poljeMatrice pm;
		pm = new poljeMatrice ();
		pm.y = sredinaMatriceY;
		pm.x = sredinaMatriceX - 5;
		tail.Insert (0,pm);
		pm.x = sredinaMatriceX - 4;
		tail.Insert (0,pm);
		pm.x = sredinaMatriceX - 3;
		tail.Insert (0,pm);
		pm.x = sredinaMatriceX - 2;
		tail.Insert (0,pm);
		pm.x = sredinaMatriceX - 1;
		tail.Insert (0,pm);
		matricaPolja [sredinaMatriceX - 5] [sredinaMatriceY] = 11; // pozicija repa na desno
		// The drawn copy starts at 0, so at the first draw only nonzero cells are sent to their
		// tiles.
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				prethodnamatricaPolja [i] [j] = 0;
			}
		}
		// The starting grid is copied once and that one copy is pushed twenty times, so a rewind
		// before the history fills ends on the starting layout.
		int[][] privremenaMatrica = new int[sirinaMatrice][];
		for (int i = 0; i < sirinaMatrice; i++) {
			privremenaMatrica [i] = new int[visinaMatrice];
		}
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				privremenaMatrica [i] [j] = matricaPolja [i] [j];
			}
		}
		for (int k = 0; k < 20; k++) {
			matriceStanja.Insert (0, privremenaMatrica);
		}
		// Copies tail in the same order and pushes that one copy twenty times, keeping sviRepovi
		// aligned with matriceStanja.
		List<poljeMatrice> privremeniRep = new List<poljeMatrice> ();
		for (int pr = 0; pr < tail.Count; pr++) {
			privremeniRep.Insert (0, tail.ElementAt (tail.Count - 1 - pr));
		}
		for (int pr = 0; pr < 20; pr++) {
			sviRepovi.Insert (0, privremeniRep);
		}
	}
	
	private void NapraviPolja (int sirina, int visina)
	{		
		// One tile per cell, 0.2345 apart in x and 0.2344 in y, roughly centred horizontally and
		// raised by 1.8748; for sirina 20 the first column sits at -2.345 + 0.1154 = -2.2296.
		// OdigrajRandom repeats this formula to place the head, so both must change together.
		float xPocetak = -0.2345f * sirina / 2 + 0.0577f + 0.0577f;
		float yPocetak = -0.2345f * visina / 2;
		yPocetak += 1.8748f;
		matricaObjekata = new Transform[sirina][];
		for (int i = 0; i < sirina; i++) {
			matricaObjekata [i] = new Transform[visina];
		}

		for (int i = 0; i < sirina; i++) {
			for (int j = 0; j < visina; j++) {
				GameObject parce = Instantiate (this.parceTablePrefab, new Vector3 (xPocetak + i * 0.2345f, yPocetak + j * 0.2344f, 0), Quaternion.identity) as GameObject;
				matricaObjekata [i] [j] = parce.transform;
				parce.transform.parent = drzacTable;
			}
		}
	}

	/// <summary>
	/// Maps a cell code to a tile look; a code with no branch here leaves the tile as it was.
	/// </summary>
	private void PromeniPolje (int x, int y, int vrednost)
	{
		ParceTable pr = matricaObjekata [x] [y].GetComponent<ParceTable> ();
		if (vrednost == 0) {
			pr.UkljuciDeo (TipParceta.PraznoPolje);
		} 
		else if (vrednost == 1) {
			pr.UkljuciDeo (TipParceta.GlavaDesno);
		} else if (vrednost == 2) {
			pr.UkljuciDeo (TipParceta.GlavaLevo);
		} else if (vrednost == 3) {
			pr.UkljuciDeo (TipParceta.GlavaGore);
		} else if (vrednost == 4) {
			pr.UkljuciDeo (TipParceta.GlavaDole);
		}
		 else if (vrednost == 11) {
			pr.UkljuciDeo (TipParceta.RepDesno);
		} else if (vrednost == 12) {
			pr.UkljuciDeo (TipParceta.RepLevo);
		} else if (vrednost == 13) {
			pr.UkljuciDeo (TipParceta.RepGore);
		} else if (vrednost == 14) {
			pr.UkljuciDeo (TipParceta.RepDole);
		}
		else if (vrednost == 21) {
			pr.UkljuciDeo (TipParceta.NormalnoDesno);
		} else if (vrednost == 22) {
			pr.UkljuciDeo (TipParceta.NormalnoLevo);
		} else if (vrednost == 23) {
			pr.UkljuciDeo (TipParceta.NormalnoGore);
		} else if (vrednost == 24) {
			pr.UkljuciDeo (TipParceta.NormalnoDole);
		}
		else if (vrednost == 31) {
			pr.UkljuciDeo (TipParceta.Krivina1);
		} else if (vrednost == 32) {
			pr.UkljuciDeo (TipParceta.Krivina2);
		} else if (vrednost == 33) {
			pr.UkljuciDeo (TipParceta.Krivina3);
		} else if (vrednost == 34) {
			pr.UkljuciDeo (TipParceta.Krivina4);
		}
		else if (vrednost == 41) {
			pr.UkljuciDeo (TipParceta.PojedenoDesno);
		} else if (vrednost == 42) {
			pr.UkljuciDeo (TipParceta.PojedenoLevo);
		} else if (vrednost == 43) {
			pr.UkljuciDeo (TipParceta.PojedenoGore);
		} else if (vrednost == 44) {
			pr.UkljuciDeo (TipParceta.PojedenoDole);
		}
		else if (vrednost == 51) {
			pr.UkljuciDeo (TipParceta.PojedenoKrivina1);
		} else if (vrednost == 52) {
			pr.UkljuciDeo (TipParceta.PojedenoKrivina2);
		} else if (vrednost == 53) {
			pr.UkljuciDeo (TipParceta.PojedenoKrivina3);
		} else if (vrednost == 54) {
			pr.UkljuciDeo (TipParceta.PojedenoKrivina4);
		}
		else if (vrednost == 61) {
			pr.UkljuciDeo (TipParceta.GlavaPojedenoDesno);
		} else if (vrednost == 62) {
			pr.UkljuciDeo (TipParceta.GlavaPojedenoLevo);
		} else if (vrednost == 63) {
			pr.UkljuciDeo (TipParceta.GlavaPojedenoGore);
		} else if (vrednost == 64) {
			pr.UkljuciDeo (TipParceta.GlavaPojedenoDole);
		}
		else if (vrednost == 71) {
			pr.UkljuciDeo (TipParceta.Hrana);
		}
		else if (vrednost == 72) {
			pr.UkljuciDeo (TipParceta.HranaSpec1Levo);
		}
		else if (vrednost == 73) {
			pr.UkljuciDeo (TipParceta.HranaSpec1Desno);
		}
		else if (vrednost == 74) {
			pr.UkljuciDeo (TipParceta.HranaSpec2Levo);
		}
		else if (vrednost == 75) {
			pr.UkljuciDeo (TipParceta.HranaSpec2Desno);
		}
		else if (vrednost == 76) {
			pr.UkljuciDeo (TipParceta.HranaSpec3Levo);
		}
		else if (vrednost == 77) {
			pr.UkljuciDeo (TipParceta.HranaSpec3Desno);
		}
		else if (vrednost == 78) {
			pr.UkljuciDeo (TipParceta.HranaSpec4Levo);
		}
		else if (vrednost == 79) {
			pr.UkljuciDeo (TipParceta.HranaSpec4Desno);
		}
		else if (vrednost == 80) {
			pr.UkljuciDeo (TipParceta.HranaSpec5Levo);
		}
		else if (vrednost == 81) {
			pr.UkljuciDeo (TipParceta.HranaSpec5Desno);
		}
	}

	/// <summary>
	/// Tries random cells, recursing once per try, until one holds 0. After 40 tries it scans from
	/// column 0 upward and returns the first empty cell, or {-1, -1} when none is empty.
	/// </summary>
	private int[] NadjiPraznoPolje ()
	{
		dubinaRekurzije++;
		int randomX = UnityEngine.Random.Range (0, sirinaMatrice);
		int randomY = UnityEngine.Random.Range (0, visinaMatrice);
		if (dubinaRekurzije > 40) {
			for (int i = 0; i < sirinaMatrice; i++) {
				for (int j = 0; j < visinaMatrice; j++) {
					if (matricaPolja [i] [j] == 0) {
						return new int[]{ i, j };
					}
				}
			}
			return new int[]{ -1, -1 };
		}
		if (matricaPolja [randomX] [randomY] == 0) {
			return new int[]{ randomX, randomY };
		} else {
			return NadjiPraznoPolje ();
		}
	}
	/// <summary>
	/// Looks for two empty cells side by side, the left one at a random x from 0 to sirinaMatrice -
	/// 4, so the right one always fits. Unlike NadjiPraznoPolje it gives up with {-1, -1} after 40
	/// misses, with no scan.
	/// </summary>
	private int[] NadjiDvaPraznaPolja ()
	{
		dubinaRekurzije++;
		int randomX = UnityEngine.Random.Range (0, sirinaMatrice - 3);
		int randomY = UnityEngine.Random.Range (0, visinaMatrice);
		if (dubinaRekurzije > 40) {
			return new int[]{ -1, -1 };
		}
		if (matricaPolja [randomX] [randomY] == 0 && matricaPolja [randomX + 1] [randomY] == 0) {
			return new int[]{ randomX, randomY };
		} else {
			return NadjiDvaPraznaPolja ();
		}
	}

	private void PostaviObicnuHranu ()
	{
		// Each placement speeds the snake up: 0.15, 0.145, 0.14 and on until it is no longer above
		// 0.12, about six calls counting the one from Start.
		if (brzinaZmije > 0.12f) {
			brzinaZmije -= 0.005f;
		}
		
		dubinaRekurzije = 0;
		int[] privremenaPolja = NadjiPraznoPolje ();
		// When no empty cell exists no food is placed.
		if (privremenaPolja [0] != -1) {
			matricaPolja [privremenaPolja [0]] [privremenaPolja [1]] = 71;
		}
		
	}

	/// <summary>
	/// Removes the special food and its displays; the grid cells are cleared only when a position
	/// is recorded and its left cell still holds a special code above 71.
	/// </summary>
	private void UgasiSpecijalku ()
	{
		if (trenutnaSpecijalkaX > -1 && matricaPolja [trenutnaSpecijalkaX] [trenutnaSpecijalkaY] > 71) {
			matricaPolja [trenutnaSpecijalkaX] [trenutnaSpecijalkaY] = 0;
			matricaPolja [trenutnaSpecijalkaX + 1] [trenutnaSpecijalkaY] = 0;
		}
		brojKorakaSpecijalka = 1;
		PostaviBrojZaSpecijalku (-1);
		trenutnaSpecijalkaX = -1;
		trenutnaSpecijalkaY = -1;
		kontrolaSpec.IskljuciSve ();
	}
	
	private void PostaviSpecijalnuHranu ()
	{
		trenutnaSpecijalkaX = -1;
		trenutnaSpecijalkaY = -1;
		dubinaRekurzije = 0;
		// Kind r from 0 to 4 puts 72 + 2r on the left cell and 73 + 2r on the right, so r = 2
		// gives 76 and 77; even codes are always left halves, which Move relies on to find the
		// partner. If no pair is found only the recorded position changes, to -1.
		int[] privremenaPolja = NadjiDvaPraznaPolja ();
		if (privremenaPolja [0] != -1) {
			pojeoTrenutnuSpecijalku=false;
			specijalkaAktivna = true;
			int random = UnityEngine.Random.Range (0, 5);
			matricaPolja [privremenaPolja [0]] [privremenaPolja [1]] = 72 + random * 2;
			matricaPolja [privremenaPolja [0] + 1] [privremenaPolja [1]] = 73 + random * 2;
			trenutnaSpecijalkaX = privremenaPolja [0];
			trenutnaSpecijalkaY = privremenaPolja [1];
			brojKorakaSpecijalka = 25;
			PostaviBrojZaSpecijalku (brojKorakaSpecijalka);
			kontrolaSpec.UkljuciDete (random);

		}
	}
	
	private void PostaviBrojZaSpecijalku (int spec)
	{
		// -1 blanks both digits; otherwise 25 shows as 2 and 5.
		if (spec == -1) {
			deseticeBroj.UkljuciDeoInt (-1);
			jediniceBroj.UkljuciDeoInt (-1);
		} else {
			deseticeBroj.UkljuciDeoInt (spec / 10);
			jediniceBroj.UkljuciDeoInt (spec % 10);
		}
	}

	/// <summary>
	/// Shows the four lowest decimal digits: 1235 gives 5, 3, 2, 1, and 12345 shows as 2345.
	/// </summary>
	private void OsveziScore(){
		int privremena= trenutanScore;
		jediniceScore.UkljuciDeoInt (privremena % 10);
		privremena = privremena/10;
		deseticeScore.UkljuciDeoInt (privremena % 10);
		privremena = privremena/10;
		stotineScore.UkljuciDeoInt (privremena % 10);
		privremena = privremena/10;
		hiljadeScore.UkljuciDeoInt (privremena % 10);

	}

	private void OsveziSliku ()
	{
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				if (prethodnamatricaPolja [i] [j] != matricaPolja [i] [j]) {
					PromeniPolje (i, j, matricaPolja [i] [j]);
					prethodnamatricaPolja [i] [j] = matricaPolja [i] [j];
				}
			}
		}
	}

	/// <summary>
	/// Waits, then takes one step; Move starts this coroutine again after each step, which forms
	/// the game loop.
	/// </summary>
	IEnumerator PozoviMove (float vreme)
	{
		yield return new WaitForSeconds (vreme);
		Move ("korutina");
	}

	void Update ()
	{	
		// Escape first closes a Chartboost view if Komunikacija reports one; otherwise it pauses
		// like OnApplicationPause, unless the game is over or a dialog is shown.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (Komunikacija.Chartboost) {
				GameObject.Find ("Komunikacija").SendMessage ("SkloniChartboost");
			}else{
				if(!krajIgre)
				{
					if(KontrolaDijaloga.DijalogPrikazan)
					{
						Debug.Log("prikazan je dijalog...preskoci");
					}else{
						StopCoroutine ("Odbrojavanje");
						odbrojavanjeGame.SetActive (false);
						StopCoroutine ("PozoviMove");
						mozeOdbrojavanje = true;
						GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliPauzaDijalog");
					}
				}
			}
		}

		// Arrow keys accept only turns perpendicular to the last real move and step at once
		// instead of waiting for the timer. The step makes prethodniSmerKretanja equal the new
		// direction, so holding a key steps only once.
		if (Input.GetKey (KeyCode.RightArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno) {
				// zabraniMove is lowered again only while the game runs, so after the end it stays
				// raised and later Move calls return at once until Odbrojavanje lowers it.
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Desno;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("desno");
				}
			}
		} else if (Input.GetKey (KeyCode.DownArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Dole;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("dole");
				}
			}
		} else if (Input.GetKey (KeyCode.LeftArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Levo;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("levo");
				}
			}
		} else if (Input.GetKey (KeyCode.UpArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Gore;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("gore");
				}
			}
		}
		// Each new touch is raycast against the HUD; an empty hit starts a swipe or, in tap mode,
		// turns toward the tap, and a hit on a named object is passed on as a button press once
		// the game has started.
		for (int i=0; i<Input.touchCount; ++i) {
			if (Input.GetTouch(i).phase.Equals(TouchPhase.Began)) {
				if(!krajIgre)
				{
					rez2dKamera = RaycastFunct2DCamera (Input.GetTouch (i).position);
					if (rez2dKamera == string.Empty && svajpObjekat.activeInHierarchy) {
						vremePocetkaSvajpa = Time.time;
						pocetnaPozicijaMis = Input.mousePosition;
						poceoSvajp = true;
					} else if (rez2dKamera == string.Empty && randomObjekat.activeInHierarchy) {
						pocetnaPozicijaMis = Input.mousePosition;
						OdigrajRandom();	
					} else if (poceoIgru) {
						KlikNa2DObjekat (rez2dKamera);
					}
				}
			}
		}
		// Releasing before the game has started drops the swipe; afterwards a pending swipe is
		// turned into a direction.
		if (Input.GetMouseButtonUp (0)) {
			if(!krajIgre)
			{
				if (!poceoIgru) {
					poceoSvajp = false;
					return;
				}			
				if (poceoSvajp) {
					poceoSvajp = false;
					ProveriSvajp (Input.mousePosition);
				}
			}
			
		}
	}

	/// <summary>
	/// Turns toward the tap relative to the head: when moving sideways, a tap above the head's
	/// world y turns up and any other turns down; when moving vertically, a tap right of it turns
	/// right, otherwise left. The step happens at once.
	/// </summary>
	private void OdigrajRandom()
	{
		float xPocetak = -0.2345f * sirinaMatrice / 2 + 0.0577f + 0.0577f;
		float yPocetak = -0.2345f * visinaMatrice / 2;
		yPocetak += 1.8748f;
		Vector3 odakle = new Vector3(xPocetak + pozicijaGlaveX * 0.2345f, yPocetak + pozicijaGlaveY * 0.2344f, 0);

		Vector3 kudaKlik = HudCamera.ScreenToWorldPoint(pocetnaPozicijaMis);
		if(this.smerKretanja == SmerKretanja.Desno || this.smerKretanja == SmerKretanja.Levo){
			if(kudaKlik.y > odakle.y)
			{
				this.smerKretanja = SmerKretanja.Gore;
			}
			else
			{
				this.smerKretanja = SmerKretanja.Dole;
			}
		}else if(this.smerKretanja == SmerKretanja.Gore || this.smerKretanja == SmerKretanja.Dole)
		{
			if(kudaKlik.x > odakle.x)
			{
				this.smerKretanja = SmerKretanja.Desno;
			}
			else
			{
				this.smerKretanja = SmerKretanja.Levo;
			}
		}
		zabraniMove = true;
		StopCoroutine ("PozoviMove");
		prethodnoKliknuo = true;
		if(!krajIgre)
		{
			zabraniMove = false;
			Move ("desnoklik");
		}
	}

	/// <summary>
	/// Picks the swipe's dominant axis and sign; if that would reverse the last move it takes the
	/// other direction of the same quadrant, e.g. dx 50, dy 20 after moving left gives Gore. Ties
	/// and a zero-length swipe fall to the vertical branch. It only sets smerKretanja, so the turn
	/// takes effect at the next timed step.
	/// </summary>
	private void ProveriSvajp (Vector3 finalnaPozicijaMisa)
	{
		float razlikaX = finalnaPozicijaMisa.x - pocetnaPozicijaMis.x;
		float razlikaY = finalnaPozicijaMisa.y - pocetnaPozicijaMis.y;
		if (razlikaX >= 0 && razlikaY >= 0) {
			if (razlikaX> razlikaY) {
				if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				} else if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;					
				}
			} else {
				if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;						
				} else if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
			}
		} else if (razlikaX >= 0 && razlikaY < 0) {
			if (razlikaX > Mathf.Abs(razlikaY)) {
				if (prethodniSmerKretanja != SmerKretanja.Levo) {					
					smerKretanja = SmerKretanja.Desno;
				} else if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;					
				}
			} else {
				if (prethodniSmerKretanja != SmerKretanja.Gore) {					
					smerKretanja = SmerKretanja.Dole;						
				} else if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
			}

		} else if (razlikaX < 0 && razlikaY >= 0) {
			if (Mathf.Abs(razlikaX) > razlikaY) {
				if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				} else if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;				
				}
			} else {
				if (prethodniSmerKretanja != SmerKretanja.Dole) {					
					smerKretanja = SmerKretanja.Gore;						
				} else if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				}
			}
		} else {
			if (Mathf.Abs(razlikaX) > Mathf.Abs(razlikaY)) {
				if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;				
				} else if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;
				}
			} else {
				if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;						
				} else if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;					
				}
			}
		}
	
	}

	/// <summary>
	/// Handles on-screen buttons by object name: the four direction names act like the arrow keys
	/// plus a vibration request, and PauzaDugme plays sound 1, stops the step loop and opens the
	/// pause dialog. Any other name does nothing.
	/// </summary>
	private void KlikNa2DObjekat (string imeObjekta)
	{
		if(imeObjekta == "Desno"){
			if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Desno;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("desnoklik");
				}
				GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}else if(imeObjekta =="Dole"){
			if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Dole;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("dole klik");
				}
				GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}else if(imeObjekta =="Levo"){
			if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Levo;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("levoklik");
				}
				GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}else if(imeObjekta =="Gore"){
			if (prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Gore;
				prethodnoKliknuo = true;
				if(!krajIgre)
				{
					zabraniMove = false;
					Move ("goreklik");
				}
				GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}else if(imeObjekta == "PauzaDugme")
		{
			GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",1);
			StopCoroutine ("PozoviMove");
			GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliPauzaDijalog");
		}
	}

	
	/// <summary>
	/// Shows the countdown object, waits 1.3 seconds and makes the first step, which starts the
	/// PozoviMove loop; poceoIgru then lets touch buttons and swipes act.
	/// </summary>
	IEnumerator Odbrojavanje ()
	{
		zabraniMove = false;
		mozeOdbrojavanje = false;
		odbrojavanjeGame.SetActive (true);
		yield return new WaitForSeconds (1.3f);
		Move ("odbrojavanje");
		mozeOdbrojavanje = true;
		
		poceoIgru = true;

	}
	
	/// <summary>
	/// Runs the countdown again after a pause, unless one is already running.
	/// </summary>
	public void NastaviIzPauze ()
	{
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}
	}

	/// <summary>
	/// Casts a physics ray from the HUD camera through the touch point, up to 30 units, and returns
	/// the hit object's name or an empty string, so the buttons need 3D colliders.
	/// </summary>
	string RaycastFunct2DCamera (Vector3 tach)
	{
		RaycastHit hit;
		Ray ray = HudCamera.ScreenPointToRay (tach + Vector3.forward*4.71f);
		if (Physics.Raycast (ray, out hit, 30)) {
			return hit.transform.name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Advances one cell with wrap-around, e.g. moving right from the last column lands on x = 0,
	/// so edges never kill. The head code is 1 to 4 by direction, raised by 60 when the cell beyond
	/// the new head holds food (above 70), giving 61 to 64.
	/// </summary>
	private void PodesiSledecePolje (int x, int y, SmerKretanja smer)
	{
		int vrednostGlave = 0;
		if (smer == SmerKretanja.Desno) {
			vrednostGlave = 1;
			x++;
			if (x >= sirinaMatrice) {
				x = 0;
			}
		} else if (smer == SmerKretanja.Levo) {
			vrednostGlave = 2;
			x--;
			if (x == -1) {
				x = sirinaMatrice - 1;
			}
		} else if (smer == SmerKretanja.Gore) {
			vrednostGlave = 3;
			y++;
			if (y >= visinaMatrice) {
				y = 0;
			}
		} else if (smer == SmerKretanja.Dole) {
			vrednostGlave = 4;
			y--;
			if (y == -1) {
				y = visinaMatrice - 1;
			}
		}
		if (ProveriSledecePolje (x, y, smer) > 70) {
			vrednostGlave += 60;
		}
		matricaPolja [x] [y] = vrednostGlave;
		pozicijaGlaveX = x;
		pozicijaGlaveY = y;
		
	}

	/// <summary>
	/// Returns the code one cell ahead, using the same wrap-around as PodesiSledecePolje; the two
	/// must stay in step.
	/// </summary>
	private int ProveriSledecePolje (int x, int y, SmerKretanja smer)
	{
		if (smer == SmerKretanja.Desno) {
			x++;
			if (x >= sirinaMatrice) {
				x = 0;
			}
		} else if (smer == SmerKretanja.Levo) {
			x--;
			if (x == -1) {
				x = sirinaMatrice - 1;
			}
		} else if (smer == SmerKretanja.Gore) {
			y++;
			if (y >= visinaMatrice) {
				y = 0;
			}
		} else if (smer == SmerKretanja.Dole) {
			y--;
			if (y == -1) {
				y = visinaMatrice - 1;
			}
		}
		return matricaPolja [x] [y];
	}

	/// <summary>
	/// Turns the old head cell into body: 21 to 24 when the direction is unchanged, otherwise a
	/// bend code, each covering two turns that draw the same bend, e.g. 34 for Levo after Dole and
	/// for Gore after Desno. Adding 20 when the previous step ate gives the eaten variants 41 to 44
	/// or 51 to 54. Move calls it before updating prethodniSmerKretanja.
	/// </summary>
	private void PodesiPoljeIzaGlave (int x, int y)
	{
		int dodatakPojedeno = 0;
		if (pojeoUPrethodnomKoraku) {
			dodatakPojedeno = 20;
		}
		if (smerKretanja == prethodniSmerKretanja) {
			if (smerKretanja == SmerKretanja.Desno) {
				matricaPolja [x] [y] = 21;
			} else if (smerKretanja == SmerKretanja.Levo) {
				matricaPolja [x] [y] = 22;
			} else if (smerKretanja == SmerKretanja.Gore) {
				matricaPolja [x] [y] = 23;
			} else if (smerKretanja == SmerKretanja.Dole) {
				matricaPolja [x] [y] = 24;
			}
		} else {

			if (smerKretanja == SmerKretanja.Desno) {
				if (prethodniSmerKretanja == SmerKretanja.Gore) {
					matricaPolja [x] [y] = 31;
				} else if (prethodniSmerKretanja == SmerKretanja.Dole) {
					matricaPolja [x] [y] = 32;
				}
			} else if (smerKretanja == SmerKretanja.Levo) {
				if (prethodniSmerKretanja == SmerKretanja.Gore) {
					matricaPolja [x] [y] = 33;
				} else if (prethodniSmerKretanja == SmerKretanja.Dole) {
					matricaPolja [x] [y] = 34;
				}
			} else if (smerKretanja == SmerKretanja.Gore) {
				if (prethodniSmerKretanja == SmerKretanja.Desno) {
					matricaPolja [x] [y] = 34;
				} else if (prethodniSmerKretanja == SmerKretanja.Levo) {
					matricaPolja [x] [y] = 32;
				}
			} else if (smerKretanja == SmerKretanja.Dole) {
				if (prethodniSmerKretanja == SmerKretanja.Desno) {
					matricaPolja [x] [y] = 33;
				} else if (prethodniSmerKretanja == SmerKretanja.Levo) {
					matricaPolja [x] [y] = 31;
				}
			} 
		}
		matricaPolja [x] [y] += dodatakPojedeno;
	}

	/// <summary>
	/// Pulls the tail tip forward one cell: clears the last tail cell and turns the one before it
	/// into a tip. A straight or eaten piece keeps its direction digit, e.g. 23 or 43 becomes 13; a
	/// bend uses the cleared tip's code to choose between its two tip codes. Move inserts the old
	/// head position first, so tail briefly holds one extra cell.
	/// </summary>
	private void PomeriRep ()
	{
		
		poljeMatrice prvo = tail.Last ();
		poljeMatrice drugo = tail.ElementAt (tail.Count - 2);
		int pocetak = matricaPolja [prvo.x] [prvo.y];
		matricaPolja [prvo.x] [prvo.y] = 0;

		int kraj = matricaPolja [drugo.x] [drugo.y];
		if (kraj == 31 || kraj == 51) {
			if (pocetak == 12) {
				matricaPolja [drugo.x] [drugo.y] = 14;
			} else {
				matricaPolja [drugo.x] [drugo.y] = 11;
			}
		} else if (kraj == 32 || kraj == 52) {
			if (pocetak == 12) {
				matricaPolja [drugo.x] [drugo.y] = 13;
			} else {
				matricaPolja [drugo.x] [drugo.y] = 11;
			}
		} else if (kraj == 33 || kraj == 53) {
			if (pocetak == 11) {
				matricaPolja [drugo.x] [drugo.y] = 14;
			} else {
				matricaPolja [drugo.x] [drugo.y] = 12;
			}
		} else if (kraj == 34 || kraj == 54) {
			if (pocetak == 11) {
				matricaPolja [drugo.x] [drugo.y] = 13;
			} else {
				matricaPolja [drugo.x] [drugo.y] = 12;
			}
		} else {
			int ostatak = kraj % 10;
			matricaPolja [drugo.x] [drugo.y] = ostatak + 10;
		}
		
		tail.RemoveAt (tail.Count - 1);

		// The shortened tail is copied into sviRepovi in the same order, which is then capped at
		// 20 entries.
		List<poljeMatrice> listaRepa = new List<poljeMatrice> ();
		for (int i = 0; i < tail.Count; i++) {
			listaRepa.Insert (0, tail.ElementAt (tail.Count - 1 - i));
		}
		sviRepovi.Insert (0, listaRepa);

		if (sviRepovi.Count > 20) {
			sviRepovi.RemoveAt (sviRepovi.Count - 1);
		}

	}

	/// <summary>
	/// Hands score and length to Komunikacija and requests a screenshot and game-over vibration;
	/// GameObject.Find returns null when no object has that name, so the named objects must be in
	/// the scene.
	/// </summary>
	private void Poginuo ()
	{
		Komunikacija.trenutanSkor = trenutanScore;
		Komunikacija.trenutnaDuzina = trenutnaDuzina;
		GameObject.Find ("ScreenshotKontroler").SendMessage ("UhvatiScreenshot");
		GameObject.Find("Komunikacija").SendMessage("VibrirajGameOver");
	
	}
	private void Move (string odakle)
	{
		
		if (zabraniMove) {
			return;
		}
		// A step made from input cancels the pending timer so that two steps never run back to
		// back; the next timer is started at the end.
		StopCoroutine ("PozoviMove");
		bool pojeo = false;
		int promenjenoX = pozicijaGlaveX;
		int promenjenoY = pozicijaGlaveY;
		int vrednostSledecegPolja = ProveriSledecePolje (pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
		// A free cell, or the tail tip when the previous step did not eat, lets the snake move
		// without growing: ahead 0 or 13 after a plain step moves, but 13 right after eating is a
		// collision.
		if (vrednostSledecegPolja == 0 || (vrednostSledecegPolja > 10 && vrednostSledecegPolja < 20 && !pojeoUPrethodnomKoraku)) {
			naSamrti = false;
			poljeMatrice pm;
			pm = new poljeMatrice ();
			pm.x = promenjenoX;
			pm.y = promenjenoY;
			// The old head position joins the front of tail before PomeriRep drops the last cell,
			// so the length stays the same.
			tail.Insert (0, pm);
			PomeriRep ();
			PodesiSledecePolje (pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
			PodesiPoljeIzaGlave (promenjenoX, promenjenoY);
			// The special counter ticks only on plain moves; eating and blocked steps do not count
			// it down.
			if (specijalkaAktivna) {
				brojKorakaSpecijalka--;
				PostaviBrojZaSpecijalku (brojKorakaSpecijalka);
				if (brojKorakaSpecijalka == 0) {
					specijalkaAktivna = false;
					UgasiSpecijalku ();
				}
			}
		} else if (vrednostSledecegPolja < 71) {
			if (naSamrti) {
				krajIgre = true;
				GameObject.Find("GooglePlay").SendMessage("PojeoJeRep");
				Poginuo ();
			} else {
				naSamrti = true;
				List<poljeMatrice> listaRepa = new List<poljeMatrice> ();
				for (int i = 0; i < tail.Count; i++) {
					listaRepa.Insert (0, tail.ElementAt (tail.Count - 1 - i));
				}
				sviRepovi.Insert (0, listaRepa);
			}

		} else if (vrednostSledecegPolja < 90) {
			naSamrti = false;
			trenutnaDuzina++;
			PodesiSledecePolje (pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
			brojSvihPojedenih++;
			if(brojSvihPojedenih % 10 == 0) {
				if(brojSvihPojedenih == 10) {
					GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu10");
				} else if(brojSvihPojedenih == 20) {
					GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu20");
				} else if(brojSvihPojedenih == 30){
					GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu30");
				}
			}
			// pozicijaGlaveX is already the new head. An even code is a left half with its partner
			// at x + 1, an odd one a right half with its partner at x - 1: with kind 1 at (4, 7),
			// eating 74 clears (5, 7).
			if (vrednostSledecegPolja != 71) {
				if (vrednostSledecegPolja % 2 == 0) {
					matricaPolja[pozicijaGlaveX+1][pozicijaGlaveY] = 0;
				} else {
					matricaPolja[pozicijaGlaveX-1][pozicijaGlaveY] = 0;
				}
				// Clearing trenutnaSpecijalkaX first makes UgasiSpecijalku skip its own clearing
				// of cells now holding the head or already emptied above. Special food scores 30
				// and pays 2; plain food scores 5 and pays 1.
				specijalkaAktivna=false;
				brojKorakaSpecijalka=0;	
				trenutnaSpecijalkaX = -1;
				UgasiSpecijalku();
				trenutanScore+=30;
				GameObject.Find("CoinsKontroler").SendMessage("DodajPare",2);
				GameObject.Find ("ZvuciSve").SendMessage ("PustiZvuk", 5);
			}
			else{
				GameObject.Find("CoinsKontroler").SendMessage("DodajPare",1);
				trenutanScore+=5;
				GameObject.Find ("ZvuciSve").SendMessage ("PustiZvuk", 7); 
			}
			OsveziScore();


			// The old head cell becomes body and joins tail with no cell removed.
			PodesiPoljeIzaGlave (promenjenoX, promenjenoY);
			poljeMatrice pm;
			pm = new poljeMatrice ();
			pm.x = promenjenoX;
			pm.y = promenjenoY;
			tail.Insert (0, pm);
			List<poljeMatrice> listaRepa = new List<poljeMatrice> ();
			for (int i = 0; i < tail.Count; i++) {
				listaRepa.Insert (0, tail.ElementAt (tail.Count - 1 - i));
			}
			sviRepovi.Insert (0, listaRepa);			
			pojeo = true;
			// On the 5th, 10th and every fifth plain food up to the 295th, a special is placed
			// before the plain food.
			if(vrednostSledecegPolja == 71)
			{
				brojPojedenih++;
				if(brojPojedenih %5 == 0 && brojPojedenih<300)
				{
					PostaviSpecijalnuHranu();
					PostaviObicnuHranu();
				}
				else{
					PostaviObicnuHranu();
				}
			}
		}
		// During the grace step the last real direction is kept, so input is still checked against
		// the move that led into the obstacle.
		if (!naSamrti) {
			prethodniSmerKretanja = smerKretanja;
		}
		pojeoUPrethodnomKoraku = pojeo;
		OsveziSliku ();
		
		// A step that ended the game stores no snapshot and schedules nothing.
		if (!krajIgre) {
			int[][] privremenaMatrica = new int[sirinaMatrice][];
			for (int i = 0; i < sirinaMatrice; i++) {
				privremenaMatrica [i] = new int[visinaMatrice];
			}
			for (int i = 0; i < sirinaMatrice; i++) {
				for (int j = 0; j < visinaMatrice; j++) {
					privremenaMatrica [i] [j] = matricaPolja [i] [j];
				}
			}
			matriceStanja.Insert (0, privremenaMatrica);			

			if (matriceStanja.Count > 20) {
				matriceStanja.RemoveAt (matriceStanja.Count - 1);
			}			
			// Delay before the next step: 0.3 during grace, brzinaZmije + 0.06 after an input
			// step, else brzinaZmije; with brzinaZmije at 0.13 that is 0.3, 0.19 or 0.13.
			if (naSamrti) {
				StartCoroutine ("PozoviMove", 0.3f);
			} else if (prethodnoKliknuo) {
				StartCoroutine ("PozoviMove", brzinaZmije + 0.06f);
			} else {
				StartCoroutine ("PozoviMove", brzinaZmije);
			}
			prethodnoKliknuo = false;
		}
	}

	/// <summary>
	/// Starts the rewind; Ozivi needs matriceStanja to hold at least one snapshot.
	/// </summary>
	public void VratiZmiju ()
	{
		StartCoroutine ("VracanjeZmije");
	}

	IEnumerator VracanjeZmije ()
	{
		// Shows snapshots from newest to oldest, 0.05 seconds apart, making each the live grid in
		// turn; with 20 stored it ends about a second later on the oldest one.
		for (int i = 0; i < matriceStanja.Count; i++) {
			yield return new WaitForSeconds (0.05f);
			matricaPolja = matriceStanja.ElementAt (i);
			OsveziSliku ();
		}
		// The restored state may lack plain food, so one is placed if none is found, which also
		// lowers brzinaZmije while it is above 0.12.
		bool nasaoHranu = false;
		for (int i=0; i<sirinaMatrice; i++) {
			for (int j=0; j<visinaMatrice; j++) {
				if (matricaPolja [i] [j] == 71) {
					nasaoHranu = true;
				}
			}
		}
		if (!nasaoHranu) {
			PostaviObicnuHranu ();
		}
		yield return new WaitForSeconds (0.3f);
		Ozivi ();
	}

	/// <summary>
	/// Resumes from the restored grid: finds the head to set position and direction, restores the
	/// tail, clears both histories and end-of-game flags, forces a full redraw, removes any special
	/// and starts the countdown.
	/// </summary>
	private void Ozivi ()
	{
		// If more than one head code is found, the last one in the column scan wins.
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				if (matricaPolja [i] [j] > 0 && matricaPolja [i] [j] < 6) {
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if (matricaPolja [i] [j] == 1) {
						smerKretanja = SmerKretanja.Desno;
					} else if (matricaPolja [i] [j] == 2) {
						smerKretanja = SmerKretanja.Levo;
					} else if (matricaPolja [i] [j] == 3) {
						smerKretanja = SmerKretanja.Gore;
					} else if (matricaPolja [i] [j] == 4) {
						smerKretanja = SmerKretanja.Dole;
					}	
				} else if (matricaPolja [i] [j] > 60 && matricaPolja [i] [j] < 66) {
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if (matricaPolja [i] [j] == 61) {
						smerKretanja = SmerKretanja.Desno;
					} else if (matricaPolja [i] [j] == 62) {
						smerKretanja = SmerKretanja.Levo;
					} else if (matricaPolja [i] [j] == 63) {
						smerKretanja = SmerKretanja.Gore;
					} else if (matricaPolja [i] [j] == 64) {
						smerKretanja = SmerKretanja.Dole;
					}	
				}
			}
		}
		prethodniSmerKretanja = smerKretanja;
		tail.RemoveRange (0, tail.Count);
		// The tail entry at matriceStanja.Count - 1 pairs with the oldest grid just shown.
		List<poljeMatrice> privremeniRep = sviRepovi.ElementAt (matriceStanja.Count - 1);
		for (int pr = 0; pr < privremeniRep.Count; pr++) {
			tail.Insert (0, privremeniRep.ElementAt (privremeniRep.Count - 1 - pr));
		}
		sviRepovi.RemoveRange (0, sviRepovi.Count);
		matriceStanja.RemoveRange (0, matriceStanja.Count);
		krajIgre = false;
		naSamrti = false;
		pojeoUPrethodnomKoraku = false;
		// No cell code is -1, so every tile is repainted on the next draw.
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				prethodnamatricaPolja [i] [j] = -1;
			}
		}
		UgasiSpecijalku ();
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}

	}
	/// <summary>
	/// Returns false for four position and direction pairs, x at 0 with 2, x at the last column
	/// with 1, y at 0 with 4, y at the last row with 3, and true for every other input.
	/// </summary>
	private bool ProveriDaLiPostojiPolje (int x, int y, int smer)
	{
		if (x == 0 && smer == 2) {
			return false;
		} else if (x == sirinaMatrice - 1 && smer == 1) {
			return false;
		} else if (y == 0 && smer == 4) {
			return false;
		} else if (y == visinaMatrice - 1 && smer == 3) {
			return false;
		} 
		return true;
	}

	/// <summary>
	/// Does nothing if (x, y) is already marked; otherwise marks it and checks each neighbour
	/// ProveriDaLiPostojiPolje allows: codes 11 to 19 go to the front of tail with no further
	/// search, codes 21 to 59 are added and followed recursively, anything else is only marked. It
	/// always returns false.
	/// </summary>
	private bool PronadjiJedanDeo (int x, int y)
	{
		if (!obidjeniMatrica [x] [y]) {
			obidjeniMatrica [x] [y] = true;
			if (ProveriDaLiPostojiPolje (x + 1, y, 1)) {
				if (matricaPolja [x + 1] [y] > 10 && matricaPolja [x + 1] [y] < 20) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x + 1;
					pm.y = y;
					tail.Insert (0, pm);
					
				} else if (matricaPolja [x + 1] [y] > 20 && matricaPolja [x + 1] [y] < 60) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x + 1;
					pm.y = y;
					tail.Insert (0, pm);
					PronadjiJedanDeo (x + 1, y);
				} else {
					obidjeniMatrica [x + 1] [y] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x - 1, y, 2)) {
				if (matricaPolja [x - 1] [y] > 10 && matricaPolja [x - 1] [y] < 20) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x - 1;
					pm.y = y;
					tail.Insert (0, pm);
					
				} else if (matricaPolja [x - 1] [y] > 20 && matricaPolja [x - 1] [y] < 60) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x - 1;
					pm.y = y;
					tail.Insert (0, pm);
					PronadjiJedanDeo (x - 1, y);
				} else {
					obidjeniMatrica [x - 1] [y] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x, y + 1, 3)) {
				if (matricaPolja [x] [y + 1] > 10 && matricaPolja [x] [y + 1] < 20) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x;
					pm.y = y + 1;
					tail.Insert (0, pm);
					
				} else if (matricaPolja [x] [y + 1] > 20 && matricaPolja [x] [y + 1] < 60) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x;
					pm.y = y + 1;
					tail.Insert (0, pm);
					PronadjiJedanDeo (x, y + 1);
				} else {
					obidjeniMatrica [x] [y + 1] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x, y - 1, 4)) {
				if (matricaPolja [x] [y - 1] > 10 && matricaPolja [x] [y - 1] < 20) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x;
					pm.y = y - 1;
					tail.Insert (0, pm);
					
				} else if (matricaPolja [x] [y - 1] > 20 && matricaPolja [x] [y - 1] < 60) {
					poljeMatrice pm;
					pm = new poljeMatrice ();
					pm.x = x;
					pm.y = y - 1;
					tail.Insert (0, pm);
					PronadjiJedanDeo (x, y - 1);
				} else {
					obidjeniMatrica [x] [y - 1] = true;
				}
			}
		}
		return false;
	}
}
