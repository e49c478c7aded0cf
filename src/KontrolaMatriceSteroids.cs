/*
 * Runs a grid snake game on a Unity board. The board is an int matrix of cell codes for the head,
 * tail tip, straight and bent body, eaten-body marks and food. Each logic step edits those codes,
 * and OsveziSliku then pushes only the changed cells to the tile objects through PromeniPolje.
 * Move is the step: it checks the cell ahead with wrap-around, then slides the snake, grows it on
 * food, or on a blocked cell grants one grace step before ending the game; finally it snapshots
 * the board and schedules the next step through the PozoviMove coroutine. Keyboard, HUD buttons,
 * swipes and taps only change smerKretanja, and immediate turns stop the pending step and call
 * Move at once. Up to 20 board snapshots and tail lists are kept newest first, so VratiZmiju can
 * replay them backwards and restart from the oldest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class KontrolaMatriceSteroids : MonoBehaviour {

	public Transform				drzacTable;
	private float 					vremeCekanja = 0.15f;
	private Vector3					pocetnaPozicijaMis;
	public GameObject 				svajpObjekat;
	public GameObject 				randomObjekat;
	private float					vremePocetkaSvajpa;
	private bool 					poceoSvajp;
	/// <summary>
	/// Delay in seconds between automatic steps. PostaviObicnuHranu lowers it by 0.005 while it is
	/// above 0.12, so the three food placements in Start already take it from 0.15 to about 0.135.
	/// </summary>
	private float 					brzinaZmije = 0.15f;
	/// <summary>
	/// Counts the head plus body cells: the starting snake has 1 head, 4 body cells and 1 tail tip,
	/// hence 6. Only a meal raises it.
	/// </summary>
	private int						trenutnaDuzina = 6;
	private int						trenutanScore;
	public Camera					HudCamera;
	private string					rez2dKamera;
	private int 					brojPojedenih;
	private int						brojSvihPojedenih;
	public GameObject				parceTablePrefab;
	/// <summary>
	/// True for the step after the head moved onto food. PodesiPoljeIzaGlave then adds 20 to the
	/// cell the head leaves, and Move treats a tail-tip cell ahead as blocked.
	/// </summary>
	private bool					pojeoUPrethodnomKoraku;
	private SmerKretanja			smerKretanja;
	/// <summary>
	/// Direction of the last step actually taken. Input handlers compare against it to refuse a
	/// turn straight back, and PodesiPoljeIzaGlave compares it with smerKretanja to pick a straight
	/// or bent body code.
	/// </summary>
	private SmerKretanja			prethodniSmerKretanja;
	public int						sirinaMatrice;
	public int						visinaMatrice;
	/// <summary>
	/// Indexed [x][y]. Codes: 0 empty; 1-4 head facing right, left, up, down; 11-14 tail tip; 21-24
	/// straight body; 31-34 bends; 41-44 and 51-54 the same after a meal; 61-64 head with food just
	/// ahead; 71-81 food.
	/// </summary>
	private int[][]					matricaPolja;
	/// <summary>
	/// Last code drawn to each tile, so OsveziSliku can skip unchanged cells; setting a cell to -1
	/// forces a redraw.
	/// </summary>
	private int[][]					prethodnamatricaPolja;

	/// <summary>
	/// Visited flags for the PronadjiJedanDeo walk, reset by NadjiRep.
	/// </summary>
	private bool[][]				obidjeniMatrica;
	
	private	Transform[][]			matricaObjekata;
	/// <summary>
	/// Board copies with the newest at index 0, capped at 20 by Move; InicijalizujMatricu seeds it
	/// with 20 entries so a replay is possible from the first step.
	/// </summary>
	private List<int[][]>			matriceStanja = new List<int[][]> ();
	/// <summary>
	/// Body cells from the one right behind the head (index 0) to the tail tip (last); the head
	/// cell itself is not stored here.
	/// </summary>
	private List<poljeMatrice>		tail = new List<poljeMatrice> ();
	/// <summary>
	/// Copies of tail, newest first, meant to line up index by index with matriceStanja so Ozivi
	/// can restore the tail that matches a replayed board.
	/// </summary>
	private List<	List<poljeMatrice>	>		sviRepovi = new List<List<poljeMatrice>>();
	private bool					poceoIgru;
	private int						pozicijaGlaveX;
	private int						pozicijaGlaveY;
	/// <summary>
	/// Call counter for NadjiPraznoPolje; PostaviObicnuHranu zeroes it before each search.
	/// </summary>
	private int						dubinaRekurzije;
	public TextMesh					scoreText;
	/// <summary>
	/// False while Odbrojavanje runs, so Start, NastaviIzPauze and Ozivi cannot start a second
	/// countdown.
	/// </summary>
	private bool					mozeOdbrojavanje = true;
	private int						velicinaHrane = 5;
	/// <summary>
	/// While true, Move does nothing. Input handlers set it before stopping the step timer and
	/// clear it only when the game is not over.
	/// </summary>
	private bool					zabraniMove;
	private bool					prethodnoKliknuo;
	public GameObject				odbrojavanjeGame;
	/// <summary>
	/// Set by the first step that meets an obstacle. A second blocked step in a row ends the game,
	/// and while it is set prethodniSmerKretanja is not updated.
	/// </summary>
	private bool					naSamrti;
	private bool					krajIgre;
    private int brojkaHrane;
    private bool nasaoRep;


	/// <summary>
	/// On resume (paused is false) during a live game with no dialog shown, stops the countdown and
	/// the pending step, hides the countdown object and opens the pause dialog. It sets
	/// mozeOdbrojavanje to true so that NastaviIzPauze can start a fresh countdown.
	/// </summary>
	void OnApplicationPause(bool paused) {
		Debug.Log ("OnApplicationPause " + paused);
		if (!paused) {
			if (!krajIgre && !KontrolaDijaloga.DijalogPrikazan) {
				StopCoroutine ("Odbrojavanje");
				odbrojavanjeGame.SetActive (false);
				StopCoroutine ("PozoviMove");
				mozeOdbrojavanje = true;
				GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliPauzaDijalog");
			}
		}
	}

	// Use this for initialization
	void Start () {

		// The board and snake must exist before food is placed on empty cells, and all three food
		// cells are written before the first OsveziSliku draws the board.
		InicijalizujMatricu ();
		NapraviPolja (sirinaMatrice, visinaMatrice);

		PostaviObicnuHranu ();
		PostaviObicnuHranu ();
		PostaviObicnuHranu ();

		OsveziSliku();

		// Play begins only when the countdown finishes and makes the first Move.
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}
	}

	void InicijalizujMatricu() {   //matricaPolja ima koordinate - sirina je iks, visina je ipsilon (x, y).
		matricaPolja = new int[sirinaMatrice][];
		obidjeniMatrica = new bool[sirinaMatrice][];
		for (int i = 0; i < sirinaMatrice; i++) {
			matricaPolja [i] = new int[visinaMatrice];
			obidjeniMatrica [i] = new bool[visinaMatrice];
		}

		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				matricaPolja [i][j] = 0;
			}
		}

		prethodnamatricaPolja = new int[sirinaMatrice][];  //matrica u kojoj cuvam prethodno stanje, pa ako se promeni kod novog stanja da se promeni i ova
		for (int i = 0; i < sirinaMatrice; i++) {
			prethodnamatricaPolja[i] = new int[visinaMatrice];
		}

		// The starting snake lies on row visinaMatrice/2+2 from x-5 to x, so sirinaMatrice must be
		// at least 10 and visinaMatrice at least 5. On a 12 by 20 board the head is at (6,12) and
		// the tail tip at (1,12).
		int sredinaMatriceX = sirinaMatrice / 2;
		int sredinaMatriceY = visinaMatrice / 2 + 2;

		// Head code 1 faces right. The four cells behind it get straight code 21, and the cell
		// after them gets tail-tip code 11 below.
		matricaPolja [sredinaMatriceX][sredinaMatriceY] = 1;
		pozicijaGlaveX = sredinaMatriceX;
		pozicijaGlaveY = sredinaMatriceY;

		matricaPolja [sredinaMatriceX - 1][sredinaMatriceY] = 21;
		matricaPolja [sredinaMatriceX - 2][sredinaMatriceY] = 21;
		matricaPolja [sredinaMatriceX - 3][sredinaMatriceY] = 21;
		matricaPolja [sredinaMatriceX - 4][sredinaMatriceY] = 21;
		poljeMatrice repElem = new poljeMatrice ();
		repElem.y = sredinaMatriceY;
		repElem.x = sredinaMatriceX - 5;
		tail.Insert (0, repElem);
		repElem.x = sredinaMatriceX - 4;
		tail.Insert (0, repElem);
		repElem.x = sredinaMatriceX - 3;
		tail.Insert (0, repElem);
		repElem.x = sredinaMatriceX - 2;
		tail.Insert (0, repElem);
		repElem.x = sredinaMatriceX - 1;
		tail.Insert (0, repElem);
	
		matricaPolja [sredinaMatriceX - 5][sredinaMatriceY] = 11;

		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				prethodnamatricaPolja [i][j] = 0;
			}
		}

		// A separate copy of the starting board. All 20 seed entries refer to this one array, and
		// later moves write to matricaPolja, not to it.
		int[][] privremenaMatrica = new int[sirinaMatrice][];
		for (int i = 0; i < sirinaMatrice; i++) {
			privremenaMatrica[i] = new int[visinaMatrice];
		}

		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				privremenaMatrica [i][j] = matricaPolja [i][j];
			}
		}
		for (int i = 0; i < 20; i++) {
			matriceStanja.Insert (0, privremenaMatrica);
		}

		// Inserting tail[Count-1-i] at index 0 for each i rebuilds tail in its own order: for
		// [a,b,c] it inserts c, then b, then a, giving [a,b,c]. The later snapshot loops work the
		// same way.
		List<poljeMatrice> tailInvertovano = new List<poljeMatrice> ();
		for (int i = 0; i < tail.Count; i++) {
			tailInvertovano.Insert (0, tail.ElementAt (tail.Count - 1 - i));
		}

		for (int i = 0; i < 20; i++) {
			sviRepovi.Insert (0, tailInvertovano);   //ocekuje se da sviRepovi sadrzi isti broj elemenata kao matriceStanja
		}

	}

	/// <summary>
	/// Creates one tile per cell from parceTablePrefab in columns i and rows j. Tiles are placed
	/// with a fixed step of 0.2445 from a fixed origin and parented under drzacTable.
	/// matricaObjekata[i][j] keeps each tile so PromeniPolje can find it by board coordinates.
	/// </summary>
	void NapraviPolja(int sirina, int visina) {
		float pocetnaX = -2.3182502f;
		float pocetnaY = -0.20925f;
		matricaObjekata = new Transform[sirina][];

		for (int i = 0; i < sirina; i++) {
			matricaObjekata [i] = new Transform[visina];
		}

		for (int i = 0; i < sirina; i++) {
			for (int j = 0; j < visina; j++) {
				GameObject parce = Instantiate (parceTablePrefab, new Vector3(pocetnaX + i * 0.2445f, pocetnaY + j * 0.2445f, 0), Quaternion.identity) as GameObject;
				matricaObjekata [i] [j] = parce.transform;
				parce.transform.parent = drzacTable;
			}
		}
	}

	/// <summary>
	/// Shows the tile piece that matches a board code through ParceTable.UkljuciDeo; a code with no
	/// branch below leaves the tile as it was.
	/// </summary>
	void PromeniPolje(int x, int y, int vrednost) {
		ParceTable parce = matricaObjekata [x] [y].GetComponent<ParceTable> ();
		if (vrednost == 0) {
			parce.UkljuciDeo (TipParceta.PraznoPolje);
		}
		else if (vrednost == 1) {
			parce.UkljuciDeo (TipParceta.GlavaDesno);
		}
		else if (vrednost == 2) {
			parce.UkljuciDeo (TipParceta.GlavaLevo);
		}
		else if (vrednost == 3) {
			parce.UkljuciDeo (TipParceta.GlavaGore);
		}
		else if (vrednost == 4) {
			parce.UkljuciDeo (TipParceta.GlavaDole);
		}
		else if (vrednost == 11) {
			parce.UkljuciDeo (TipParceta.RepDesno);
		}
		else if (vrednost == 12) {
			parce.UkljuciDeo (TipParceta.RepLevo);
		}
		else if (vrednost == 13) {
			parce.UkljuciDeo (TipParceta.RepGore);
		}
		else if (vrednost == 14) {
			parce.UkljuciDeo (TipParceta.RepDole);
		}
		else if (vrednost == 21) {
			parce.UkljuciDeo (TipParceta.NormalnoDesno);
		}
		else if (vrednost == 22) {
			parce.UkljuciDeo (TipParceta.NormalnoLevo);
		}
		else if (vrednost == 23) {
			parce.UkljuciDeo (TipParceta.NormalnoGore);
		}
		else if (vrednost == 24) {
			parce.UkljuciDeo (TipParceta.NormalnoDole);
		}
		else if (vrednost == 31) {
			parce.UkljuciDeo (TipParceta.Krivina1);
		}
		else if (vrednost == 32) {
			parce.UkljuciDeo (TipParceta.Krivina2);
		}
		else if (vrednost == 33) {
			parce.UkljuciDeo (TipParceta.Krivina3);
		}
		else if (vrednost == 34) {
			parce.UkljuciDeo (TipParceta.Krivina4);
		}
		else if (vrednost == 41) {
			parce.UkljuciDeo (TipParceta.PojedenoDesno);
		}
		else if (vrednost == 42) {
			parce.UkljuciDeo (TipParceta.PojedenoLevo);
		}
		else if (vrednost == 43) {
			parce.UkljuciDeo (TipParceta.PojedenoGore);
		}
		else if (vrednost == 44) {
			parce.UkljuciDeo (TipParceta.PojedenoDole);
		}
		else if (vrednost == 51) {
			parce.UkljuciDeo (TipParceta.PojedenoKrivina1);
		}
		else if (vrednost == 52) {
			parce.UkljuciDeo (TipParceta.PojedenoKrivina2);
		}
		else if (vrednost == 53) {
			parce.UkljuciDeo (TipParceta.PojedenoKrivina3);
		}
		else if (vrednost == 54) {
			parce.UkljuciDeo (TipParceta.PojedenoKrivina4);
		}
		else if (vrednost == 61) {
			parce.UkljuciDeo (TipParceta.GlavaPojedenoDesno);
		}
		else if (vrednost == 62) {
			parce.UkljuciDeo (TipParceta.GlavaPojedenoLevo);
		}
		else if (vrednost == 63) {
			parce.UkljuciDeo (TipParceta.GlavaPojedenoGore);
		}
		else if (vrednost == 64) {
			parce.UkljuciDeo (TipParceta.GlavaPojedenoDole);
		}
		else if (vrednost == 71) {
			parce.UkljuciDeo (TipParceta.Hrana);
		}
		else if (vrednost == 72) {
			parce.UkljuciDeo (TipParceta.HranaSpec1Levo);
		}
		else if (vrednost == 73) {
			parce.UkljuciDeo (TipParceta.HranaSpec1Desno);
		}
		else if (vrednost == 74) {
			parce.UkljuciDeo (TipParceta.HranaSpec2Levo);
		}
		else if (vrednost == 75) {
			parce.UkljuciDeo (TipParceta.HranaSpec2Desno);
		}
		else if (vrednost == 76) {
			parce.UkljuciDeo (TipParceta.HranaSpec3Levo);
		}
		else if (vrednost == 77) {
			parce.UkljuciDeo (TipParceta.HranaSpec3Desno);
		}
		else if (vrednost == 78) {
			parce.UkljuciDeo (TipParceta.HranaSpec4Levo);
		}
		else if (vrednost == 79) {
			parce.UkljuciDeo (TipParceta.HranaSpec4Desno);
		}
		else if (vrednost == 80) {
			parce.UkljuciDeo (TipParceta.HranaSpec5Levo);
		}
		else if (vrednost == 81) {
			parce.UkljuciDeo (TipParceta.HranaSpec5Desno);
		}
	}

	/// <summary>
	/// Picks random cells until one holds code 0. dubinaRekurzije counts the calls, and on the 41st
	/// call the method scans from (0,0) instead, so it makes at most 40 random probes. A full board
	/// gives {-1,-1}. The caller must zero dubinaRekurzije first, or the fallback comes early.
	/// </summary>
	int[] NadjiPraznoPolje() {
		int x = UnityEngine.Random.Range (0, sirinaMatrice);
		int y = UnityEngine.Random.Range (0, visinaMatrice);
		dubinaRekurzije++;		
		if (dubinaRekurzije > 40) {
			for (int i = 0; i < sirinaMatrice; i++) {
				for (int j = 0; j < visinaMatrice; j++) {
					if (matricaPolja [i] [j] == 0) {
						return new int[] { i, j };
					}
				}
			}
			return new int[] { -1, -1 };
		}

		if (matricaPolja [x] [y] == 0) {
			return new int[] { x, y };
		} else {
			return NadjiPraznoPolje();
		}
	}

	void PostaviObicnuHranu() {
		// Each placement also speeds the snake up until the delay is no longer above 0.12.
		if (brzinaZmije > 0.12f) {
			brzinaZmije -= 0.005f;
		}

        dubinaRekurzije = 0;
		int[] koordinatePraznogPolja = NadjiPraznoPolje ();
		if (koordinatePraznogPolja[0] != -1) {
			// Random.Range with int bounds excludes the upper bound, so new food is 71, 72 or 73.
			matricaPolja [koordinatePraznogPolja [0]] [koordinatePraznogPolja [1]] = UnityEngine.Random.Range (71, 74);
		}
	}

	void OsveziScore() {
		scoreText.text = trenutanScore.ToString ();
	}

	/// <summary>
	/// Redraws only the cells whose code differs from the last drawn one, then records the new
	/// code. At start prethodnamatricaPolja is all zero, so empty cells are not touched. It must
	/// follow every batch of edits to matricaPolja, or the tiles lag behind.
	/// </summary>
	void OsveziSliku() {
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
	/// One delayed step. Move starts another at the end of each step, so the game loop is a chain
	/// of these; stopping it by name ends the chain until something calls Move.
	/// </summary>
	IEnumerator PozoviMove(float vreme) {
		yield return new WaitForSeconds (vreme);
		Move ("korutina");
	}

	// Update is called once per frame
	void Update () {

		// Outside game over, Escape opens the pause dialog unless one is already shown, stopping
		// the countdown and the pending step and re-arming mozeOdbrojavanje. When the static flag
		// on Komunikacija is set, Escape goes to the Komunikacija object instead.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (Komunikacija.Chartboost) {
				GameObject.Find ("Komunikacija").SendMessage ("SkloniChartboost");
			} else {
				if (!krajIgre) {
					if (KontrolaDijaloga.DijalogPrikazan) {
						Debug.Log ("prikazan je dijalog...preskoci");
					} else {
						StopCoroutine ("Odbrojavanje");
						odbrojavanjeGame.SetActive (false);
						StopCoroutine ("PozoviMove");
						mozeOdbrojavanje = true;
						GameObject.Find ("KontrolaProtokaKrozEkrane").SendMessage ("UpaliPauzaDijalog");
					}
				}
			}
		}



		// GetKey reports a held key every frame. The guard rejects the reverse direction and the
		// current axis, so after a normal step has set prethodniSmerKretanja a held key does not
		// step again. An accepted turn steps at once and restarts the timer. After game over
		// zabraniMove stays true, so Move stays blocked until Odbrojavanje clears it.
		if (Input.GetKey (KeyCode.RightArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Desno;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("desno");
				}
			}
		}
		else if (Input.GetKey (KeyCode.DownArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Dole;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("dole");
				}
			}
		}
		else if (Input.GetKey (KeyCode.LeftArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Levo;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("levo");
				}
			}
		}
		else if (Input.GetKey (KeyCode.UpArrow)) {
			if (prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Gore;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("gore");
				}
			}
		}

		// A ray at the HUD decides each new touch. With no hit, an active svajpObjekat starts a
		// swipe, or an active randomObjekat turns toward the touch. Otherwise, once play has
		// started, the name of the hit object is handled as a button.
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (!krajIgre) {
					rez2dKamera = RaycastFunct2DCamera (Input.GetTouch (i).position);
					if (rez2dKamera == String.Empty && svajpObjekat.activeInHierarchy) {
						vremePocetkaSvajpa = Time.time;
						// The start point comes from Input.mousePosition, not from the touch
						// position, and ProveriSvajp compares it with the mouse position at
						// release.
						pocetnaPozicijaMis = Input.mousePosition;
						poceoSvajp = true;
					} else if (rez2dKamera == String.Empty && randomObjekat.activeInHierarchy) {
						pocetnaPozicijaMis = Input.mousePosition;
						OdigrajRandom ();
					} else if (poceoIgru) {
						KlikNa2DObjekat (rez2dKamera);
					}
				}
			}
		}
		// A swipe is only evaluated once play has started; before that, a pending swipe is
		// dropped.
		if (Input.GetMouseButtonUp (0)) {
			if (!krajIgre) {
				if (poceoIgru) {
					if (poceoSvajp) {
						poceoSvajp = false;
						ProveriSvajp (Input.mousePosition);
					}
				} else {
					poceoSvajp = false;
				}
			}
		}
	}

	/// <summary>
	/// Turns at a right angle to the current direction, toward the touched point. When moving
	/// horizontally it picks up or down by whether the touch is above the head; otherwise it picks
	/// right or left by whether the touch is to the right. The head point is built from its grid
	/// indices with the fixed offsets and steps below, and the touch is converted through
	/// HudCamera. The turn is applied at once with a step.
	/// </summary>
	void OdigrajRandom () {
		float xPocetak = -0.2345f * sirinaMatrice / 2 + 0.0577f + 0.0577f;
		float yPocetak = -0.2345f * visinaMatrice / 2;
		yPocetak += 1.8748f;

		Vector3 pocetnaPozicijaGlave = new Vector3 (xPocetak + pozicijaGlaveX * 0.2345f, yPocetak + pozicijaGlaveY * 0.2344f, 0);
		Vector3 novaPozPrstaUZemljinimKoordinatama = HudCamera.ScreenToWorldPoint (pocetnaPozicijaMis);
		if (smerKretanja == SmerKretanja.Levo || smerKretanja == SmerKretanja.Desno) {
			if (novaPozPrstaUZemljinimKoordinatama.y > pocetnaPozicijaGlave.y) {
				smerKretanja = SmerKretanja.Gore;
			} else {
				smerKretanja = SmerKretanja.Dole;
			}
		} else if (smerKretanja == SmerKretanja.Gore || smerKretanja == SmerKretanja.Dole) {
			if (novaPozPrstaUZemljinimKoordinatama.x > pocetnaPozicijaGlave.x) {
				smerKretanja = SmerKretanja.Desno;
			} else {
				smerKretanja = SmerKretanja.Levo;
			}
		}


		zabraniMove = true;
		StopCoroutine ("PozoviMove");
		prethodnoKliknuo = true;
		if (!krajIgre) {
			zabraniMove = false;
			Move ("desnoklik");
		}
	}

	/// <summary>
	/// Chooses a direction from the drag vector. The quadrant of (dx, dy) gives two candidates, and
	/// the one on the longer axis goes first. A candidate opposite prethodniSmerKretanja is skipped
	/// for the other; if both are refused, smerKretanja is left alone. Example: dx 50 and dy 20
	/// after a Levo step refuses Desno and picks Gore. Equal lengths, including a zero drag, favour
	/// the vertical candidate. It only sets smerKretanja, so the turn happens at the next timed
	/// step.
	/// </summary>
	void ProveriSvajp(Vector3 finalnaPozicijaMisa) {
		float razlikaX = finalnaPozicijaMisa.x - pocetnaPozicijaMis.x;
		float razlikaY = finalnaPozicijaMisa.y - pocetnaPozicijaMis.y;

		if (razlikaX >= 0 && razlikaY >= 0) {
			if (razlikaX > razlikaY) {
				if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;
				}
			}
			else {
				if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
			}
		}
		else if (razlikaX >= 0 && razlikaY < 0) {
			if (razlikaX > Mathf.Abs(razlikaY)) {
				if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;
				}
			}
			else {
				if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Levo) {
					smerKretanja = SmerKretanja.Desno;
				}
			}
		}
		else if (razlikaX < 0 && razlikaY >= 0) {
			if (Mathf.Abs(razlikaX) > razlikaY) {
				if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;
				}
			}
			else {
				if (prethodniSmerKretanja != SmerKretanja.Dole) {
					smerKretanja = SmerKretanja.Gore;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				}
			}
		}
		else {
			if (Mathf.Abs(razlikaX) > Mathf.Abs(razlikaY)) {
				if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;
				}
			}
			else {
				if (prethodniSmerKretanja != SmerKretanja.Gore) {
					smerKretanja = SmerKretanja.Dole;
				}
				else if (prethodniSmerKretanja != SmerKretanja.Desno) {
					smerKretanja = SmerKretanja.Levo;
				}
			}
		}
	}

	/// <summary>
	/// Maps HUD object names to the same immediate-turn sequence as the arrow keys, plus a
	/// vibration request when the turn is accepted. PauzaDugme plays a sound, stops the pending
	/// step and opens the pause dialog. Any other name, including the empty string, does nothing.
	/// </summary>
	void KlikNa2DObjekat(string imeObjekta) {
		if (imeObjekta == "Desno") {
			if (prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Desno;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("desnoklik");
				}
                GameObject.Find("Komunikacija").SendMessage("Vibriraj");

            }
		}
		else if (imeObjekta == "Dole") {
			if (prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Dole;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("dole klik");
				}
                GameObject.Find("Komunikacija").SendMessage("Vibriraj");

            }
		}
		else if (imeObjekta == "Levo") {
			if (prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Levo;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("levoklik");
				}
                GameObject.Find("Komunikacija").SendMessage("Vibriraj");

            }
		}
		else if (imeObjekta == "Gore") {
			if (prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore) {
				zabraniMove = true;
				StopCoroutine ("PozoviMove");
				smerKretanja = SmerKretanja.Gore;
				prethodnoKliknuo = true;
				if (!krajIgre) {
					zabraniMove = false;
					Move ("goreklik");
				}
                GameObject.Find("Komunikacija").SendMessage("Vibriraj");

            }
		}
		else if (imeObjekta == "PauzaDugme") {
			GameObject.Find ("ZvuciSve").SendMessage ("PustiZvuk", 1);
			StopCoroutine ("PozoviMove");
			GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliPauzaDijalog");
		}
	}

	/// <summary>
	/// Shows odbrojavanjeGame, waits 1.3 s, then makes the first step, which schedules every later
	/// one. It clears zabraniMove so that this step is not blocked after a game over, and setting
	/// poceoIgru enables HUD buttons and swipes.
	/// </summary>
	IEnumerator Odbrojavanje() {
		zabraniMove = false;
		mozeOdbrojavanje = false;
		odbrojavanjeGame.SetActive (true);
		yield return new WaitForSeconds (1.3f);
		Move ("odbrojavanje");
		mozeOdbrojavanje = true;
		poceoIgru = true;
	}

	/// <summary>
	/// Resumes only when no countdown is running; the pause paths re-arm mozeOdbrojavanje before
	/// they open the dialog.
	/// </summary>
	public void NastaviIzPauze() {
		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}	
	}

	/// <summary>
	/// Casts from HudCamera through the screen point for up to 30 units and returns the name of the
	/// hit transform, or String.Empty when nothing is hit. Callers treat the empty result as a
	/// touch on the board.
	/// </summary>
	string RaycastFunct2DCamera(Vector3 tach) {
		RaycastHit hit;
		Ray ray = HudCamera.ScreenPointToRay (tach + Vector3.forward * 4.71f);
		if (Physics.Raycast (ray, out hit, 30f)) {
			return hit.transform.name;
		}
		return String.Empty;
	}

	/// <summary>
	/// Moves the head one cell in smer with wrap-around on every edge; for example, x 11 on a
	/// 12-wide board moving Desno becomes 0. It writes head code 1-4 there and adds 60 when the
	/// cell beyond the new head holds food above 70. It updates pozicijaGlaveX and pozicijaGlaveY,
	/// so callers copy the old head position first.
	/// </summary>
	void PodesiSledecePolje(int x, int y, SmerKretanja smer) {
		int vrednost = 0;
		if (smer == SmerKretanja.Desno) {
			vrednost = 1;
			x++;
			if (x >= sirinaMatrice) {
				x = 0;
			}
		}
		else if (smer == SmerKretanja.Levo) {
			vrednost = 2;
			x--;
			if (x == -1) {
				x = sirinaMatrice - 1;
			}
		}
		else if (smer == SmerKretanja.Gore) {
			vrednost = 3;
			y++;
			if (y >= visinaMatrice) {
				y = 0;
			}
		}
		else if (smer == SmerKretanja.Dole) {
			vrednost = 4;
			y--;
			if (y == -1) {
				y = visinaMatrice - 1;
			}
		}
		if (ProveriSledecePolje (x, y, smer) > 70) {
			vrednost += 60;
		}
		matricaPolja [x] [y] = vrednost;
		pozicijaGlaveX = x;
		pozicijaGlaveY = y;
	}

	/// <summary>
	/// Returns the code of the neighbour in smer, wrapping the same way as PodesiSledecePolje,
	/// without changing any state.
	/// </summary>
	int ProveriSledecePolje(int x, int y, SmerKretanja smer) {
		if (smer == SmerKretanja.Desno) {
			x++;
			if (x >= sirinaMatrice) {
				x = 0;
			}
		}
		else if (smer == SmerKretanja.Levo) {
			x--;
			if (x == -1) {
				x = sirinaMatrice - 1;
			}
		}
		else if (smer == SmerKretanja.Gore) {
			y++;
			if (y >= visinaMatrice) {
				y = 0;
			}
		}
		else if (smer == SmerKretanja.Dole) {
			y--;
			if (y == -1) {
				y = visinaMatrice - 1;
			}
		}
		return matricaPolja [x] [y];
	}

	/// <summary>
	/// Writes the body code for the cell the head just left. An unchanged direction gives 21-24; a
	/// turn gives a bend 31-34 chosen by the new and old directions, for example Desno after Gore
	/// gives 31 and Gore after Levo gives 32. It relies on prethodniSmerKretanja still holding the
	/// old direction, which Move updates only afterwards.
	/// </summary>
	void PodesiPoljeIzaGlave(int x, int y) {
		int dodatakPojedeno = 0;

		if (pojeoUPrethodnomKoraku) {
			dodatakPojedeno = 20;
		}

		if (smerKretanja == prethodniSmerKretanja) {
			if (smerKretanja == SmerKretanja.Desno) {
				matricaPolja [x] [y] = 21;
			}
			else if (smerKretanja == SmerKretanja.Levo) {
				matricaPolja [x] [y] = 22;
			}
			else if (smerKretanja == SmerKretanja.Gore) {
				matricaPolja [x] [y] = 23;
			}
			else if (smerKretanja == SmerKretanja.Dole) {
				matricaPolja [x] [y] = 24;
			}
		}
		else {
			if (smerKretanja == SmerKretanja.Desno) {
				if (prethodniSmerKretanja == SmerKretanja.Gore) {
					matricaPolja [x] [y] = 31;
				}
				else if (prethodniSmerKretanja == SmerKretanja.Dole) {
					matricaPolja [x] [y] = 32;
				}
			}
			else if (smerKretanja == SmerKretanja.Levo) {
				if (prethodniSmerKretanja == SmerKretanja.Gore) {
					matricaPolja [x] [y] = 33;
				}
				else if (prethodniSmerKretanja == SmerKretanja.Dole) {
					matricaPolja [x] [y] = 34;
				}
			}
			else if (smerKretanja == SmerKretanja.Gore) {
				if (prethodniSmerKretanja == SmerKretanja.Desno) {
					matricaPolja [x] [y] = 34;
				}
				else if (prethodniSmerKretanja == SmerKretanja.Levo) {
					matricaPolja [x] [y] = 32;
				}
			}
			else if (smerKretanja == SmerKretanja.Dole) {
				if (prethodniSmerKretanja == SmerKretanja.Desno) {
					matricaPolja [x] [y] = 33;
				}
				else if (prethodniSmerKretanja == SmerKretanja.Levo) {
					matricaPolja [x] [y] = 31;
				}
			}
		}

		// The flag still refers to the step before this one, so the +20 lands on the cell where
		// food was eaten. The head steps onto the food while the flag is false; on the next step
		// that cell becomes 41-44 or 51-54.
		matricaPolja [x] [y] += dodatakPojedeno;
	}

	/// <summary>
	/// Clears the tail tip, turns the next cell into the new tip, drops the old tip from tail and
	/// records a snapshot in sviRepovi, capped at 20. It needs at least two entries in tail, which
	/// Move ensures by inserting the old head first.
	/// </summary>
	void PomeriRep() {
		poljeMatrice poljeRepa = tail.Last ();

		poljeMatrice poljeIzaRepa = tail.ElementAt (tail.Count - 2);

		int vrednostRepa = matricaPolja [poljeRepa.x] [poljeRepa.y];
		matricaPolja [poljeRepa.x] [poljeRepa.y] = 0;
		int vrednostIzaRepa = matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y];

		// A bend or an eaten bend becomes a tip whose direction depends on the old tip. For 31 or
		// 51, an old tip of 12 gives 14 and any other old tip gives 11; the other three bend pairs
		// follow the same pattern with their own results.
		if (vrednostIzaRepa == 31 || vrednostIzaRepa == 51) {
			if (vrednostRepa == 12) {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 14;
			}
			else {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 11;
			}
		}
		else if (vrednostIzaRepa == 32 || vrednostIzaRepa == 52) {
			if (vrednostRepa == 12) {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 13;
			}
			else {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 11;
			}
		}
		else if (vrednostIzaRepa == 33 || vrednostIzaRepa == 53) {
			if (vrednostRepa == 11) {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 14;
			}
			else {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 12;
			}
		}
		else if (vrednostIzaRepa == 34 || vrednostIzaRepa == 54) {
			if (vrednostRepa == 11) {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 13;
			}
			else {
				matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = 12;
			}
		}
		else {
			int ostatak = vrednostIzaRepa % 10;  //deli se modulo 10 radi dobijanja osnovne vrednosti stanja 21, 31 ili 41 bi ocekivali da izadje 1 pri delatu modulo 10
			// Straight and eaten straight cells keep their direction digit: 22 becomes 12 and 43
			// becomes 13.
			matricaPolja [poljeIzaRepa.x] [poljeIzaRepa.y] = (ostatak + 10);
		}

		tail.RemoveAt (tail.Count - 1);

		List<poljeMatrice> tailInvertovano = new List<poljeMatrice> ();
		for (int i = 0; i < tail.Count; i++) {
			tailInvertovano.Insert (0, tail.ElementAt (tail.Count - 1 - i));
		}
		sviRepovi.Insert (0, tailInvertovano);
		if (sviRepovi.Count > 20) {
			sviRepovi.RemoveAt (sviRepovi.Count - 1);
		}
		
	}

	/// <summary>
	/// Publishes the final score and length through the static fields of Komunikacija and asks
	/// other scene objects for a screenshot and a game-over vibration.
	/// </summary>
	void Poginuo() {
		Komunikacija.trenutanSkor = trenutanScore;
        Komunikacija.trenutnaDuzina = trenutnaDuzina;
        GameObject.Find ("ScreenshotKontroler").SendMessage ("UhvatiScreenshot");
        GameObject.Find("Komunikacija").SendMessage("VibrirajGameOver");
	}

	/// <summary>
	/// One game step, called by the timer, the countdown and every accepted turn. It first stops
	/// any pending timed step, so only one chain exists. The cell ahead decides the case: an empty
	/// cell or a tail tip about to move slides the snake, any other code below 71 is an obstacle,
	/// and 71 and above is food.
	/// </summary>
	void Move(string odakle) {
		if (!zabraniMove) {
			StopCoroutine ("PozoviMove");
			bool pojeo = false;

			int pocetnaXG = pozicijaGlaveX;    //radi kopiranja ako se desi greska
			int pocetnaYG = pozicijaGlaveY;

			int sledecaVrednost = ProveriSledecePolje (pozicijaGlaveX, pozicijaGlaveY, smerKretanja);

            // The old head joins tail before PomeriRep, so PomeriRep has two cells to work with.
            // PomeriRep clears the tip before PodesiSledecePolje writes the head, so the head may
            // enter the cell the tip leaves. Right after a meal, a tip cell counts as an obstacle.
            if (sledecaVrednost == 0 || (sledecaVrednost > 10 && sledecaVrednost < 20 && !pojeoUPrethodnomKoraku)) {
                naSamrti = false;
                poljeMatrice poljeRepa = new poljeMatrice();
                poljeRepa.x = pocetnaXG;
                poljeRepa.y = pocetnaYG;
                tail.Insert(0, poljeRepa);
                PomeriRep();
                PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
                PodesiPoljeIzaGlave(pocetnaXG, pocetnaYG);

            }
            else if (sledecaVrednost < 71) {
                // The first hit only arms naSamrti and records the tail. prethodniSmerKretanja is
                // not updated, and the next step comes after 0.3 s, which gives the player one
                // chance to turn away. A second blocked step in a row ends the game.
                if (!naSamrti) {
                    naSamrti = true;
                    List<poljeMatrice> tailInvertovano = new List<poljeMatrice>();
                    for (int i = 0; i < tail.Count; i++) {
                        tailInvertovano.Insert(0, tail.ElementAt(tail.Count - 1 - i));
                    }
                    sviRepovi.Insert(0, tailInvertovano);
                } else {
                    krajIgre = true;
					GameObject.Find("GooglePlay").SendMessage("PojeoJeRep");
					Poginuo();
                }
            }
            else if (sledecaVrednost < 90) {
                naSamrti = false;
                trenutnaDuzina++;
                PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);

				pojeo = true;
				brojSvihPojedenih++;

                // Messages go out only when the total eaten reaches exactly 10, 20 or 30.
                if (brojSvihPojedenih % 10 == 0) {
                    if (brojSvihPojedenih == 10) {
                        GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu10");
                    }
					else if (brojSvihPojedenih == 20) {
                        GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu20");
					}
                    else if (brojSvihPojedenih == 30)
                    {
                        GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu30");
                    }
                }

                GameObject.Find ("ZvuciSve").SendMessage ("PustiZvuk", 8);

				// Food 71 scores 5, 72 scores 8 and any other food 10; each meal adds one coin.
				if (sledecaVrednost == 71) {
					trenutanScore += 5;
					GameObject.Find ("CoinsKontroler").SendMessage ("DodajPare", 1);
				}
				else if (sledecaVrednost == 72) {
					trenutanScore += 8;
					GameObject.Find ("CoinsKontroler").SendMessage ("DodajPare", 1);
				}
				else {
					trenutanScore += 10;
					GameObject.Find ("CoinsKontroler").SendMessage ("DodajPare", 1);
				}

				OsveziScore ();
				PodesiPoljeIzaGlave (pocetnaXG, pocetnaYG);
				poljeMatrice poljeRepa = new poljeMatrice ();
				poljeRepa.x = pocetnaXG;
				poljeRepa.y = pocetnaYG;
				tail.Insert (0, poljeRepa);

				List<poljeMatrice> tailInvertovano = new List<poljeMatrice> ();
				for (int i = 0; i < tail.Count; i++) {
					tailInvertovano.Insert (0, tail.ElementAt (tail.Count - 1 - i));
				}
				sviRepovi.Insert (0, tailInvertovano);

				// Both branches place one new piece, so each meal replaces the food it removed.
				brojPojedenih++;
				if (brojPojedenih % 5 == 0 && brojPojedenih < 300) {
					PostaviObicnuHranu ();
				}
				else {
					PostaviObicnuHranu ();
				}
			}


			// While naSamrti is set, the last real direction is kept, so input is still checked
			// against it.
			if (!naSamrti) {
				prethodniSmerKretanja = smerKretanja;
			}

			pojeoUPrethodnomKoraku = pojeo;

			OsveziSliku ();




			// After game over the board is not recorded and no step is scheduled. Otherwise a deep
			// copy of the board goes to the front of matriceStanja. The next delay is 0.3 s after
			// a first hit, brzinaZmije + 0.06 after a player turn (about 0.195 s at 0.135), and
			// brzinaZmije otherwise.
			if (!krajIgre) {
				int[][] privremenaMatrica = new int[sirinaMatrice][];
				for (int i = 0; i < sirinaMatrice; i++) {
					privremenaMatrica [i] = new int[visinaMatrice];
				}

				for (int i = 0; i < sirinaMatrice; i++) {
					for (int j = 0; j < visinaMatrice; j++) {
						privremenaMatrica [i][j] = matricaPolja [i][j];
					}
				}
				matriceStanja.Insert (0, privremenaMatrica);
				if (matriceStanja.Count > 20) {
					matriceStanja.RemoveAt (matriceStanja.Count - 1);
				}
				if (naSamrti) {
					StartCoroutine ("PozoviMove", 0.3f);
				}
				else if (prethodnoKliknuo) {
					StartCoroutine ("PozoviMove", brzinaZmije + 0.06f);
				}
				else {
					StartCoroutine ("PozoviMove", brzinaZmije);
				}
				prethodnoKliknuo = false;				
			}
		}
	}

	public void VratiZmiju () {
		StartCoroutine ("VracanjeZmije");
	}

	/// <summary>
	/// Shows the stored boards from newest to oldest, one every 0.05 s, so 20 snapshots take one
	/// second. Afterwards matricaPolja is the oldest stored array itself. If that board has no food
	/// code 71-73, one is placed, and after 0.3 s Ozivi restarts play from it.
	/// </summary>
	IEnumerator VracanjeZmije() {
		for (int i = 0; i < matriceStanja.Count; i++) {
			yield return new WaitForSeconds (0.05f);
			matricaPolja = matriceStanja.ElementAt (i);
			OsveziSliku ();
		}

		bool nasaoHranu = false;
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				if (matricaPolja [i] [j] > 70 && matricaPolja [i] [j] < 74) {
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
	/// Rebuilds the live state from the rewound board. It finds the head by its code, 1-5 or 61-65,
	/// and sets the position and direction from the last digit; for example, 63 gives Gore.
	/// </summary>
	void Ozivi() {
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				if (matricaPolja [i] [j] > 0 && matricaPolja [i] [j] < 6) {
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if (matricaPolja [i] [j] == 1) {
						smerKretanja = SmerKretanja.Desno;
					}
					else if (matricaPolja [i] [j] == 2) {
						smerKretanja = SmerKretanja.Levo;
					}
					else if (matricaPolja [i] [j] == 3) {
						smerKretanja = SmerKretanja.Gore;
					}
					else if (matricaPolja [i] [j] == 4) {
						smerKretanja = SmerKretanja.Dole;
					}
				} else if (matricaPolja [i] [j] > 60 && matricaPolja [i] [j] < 66) {
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if (matricaPolja [i] [j] == 61) {
						smerKretanja = SmerKretanja.Desno;
					}
					else if (matricaPolja [i] [j] == 62) {
						smerKretanja = SmerKretanja.Levo;
					}
					else if (matricaPolja [i] [j] == 63) {
						smerKretanja = SmerKretanja.Gore;
					}
					else if (matricaPolja [i] [j] == 64) {
						smerKretanja = SmerKretanja.Dole;
					}
				}
			}
		}

		// The restored direction counts as the last step taken, so the first input is checked
		// against it.
		prethodniSmerKretanja = smerKretanja;

		// The tail is taken from sviRepovi at the index of the board now shown, the oldest one,
		// and copied in the same order. Both histories are then emptied.
		tail.RemoveRange (0, tail.Count);
		List<poljeMatrice> repNovi = sviRepovi.ElementAt (matriceStanja.Count - 1);
		for (int i = 0; i < repNovi.Count; i++) {
			tail.Insert (0, repNovi.ElementAt (repNovi.Count - 1 - i));
		}
		sviRepovi.RemoveRange (0, sviRepovi.Count);
		matriceStanja.RemoveRange (0, matriceStanja.Count);

		krajIgre = false;
		naSamrti = false;

		pojeoUPrethodnomKoraku = false;

		// -1 matches no code, so the next OsveziSliku redraws every tile from the restored board.
		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				prethodnamatricaPolja [i] [j] = -1;
			}
		}

		if (mozeOdbrojavanje) {
			StartCoroutine ("Odbrojavanje");
		}
	}

	/// <summary>
	/// Clears the visited flags and starts PronadjiJedanDeo from the head; nasaoRep is reset first,
	/// and the walk may set it.
	/// </summary>
	void NadjiRep() {
		nasaoRep = false;

		for (int i = 0; i < sirinaMatrice; i++) {
			for (int j = 0; j < visinaMatrice; j++) {
				obidjeniMatrica [i][j] = false;
			}
		}

		PronadjiJedanDeo (pozicijaGlaveX, pozicijaGlaveY);
	}

	/// <summary>
	/// smer codes match the head codes: 1 right, 2 left, 3 up, 4 down. The method returns false
	/// only for the four coordinate and direction pairs tested below.
	/// </summary>
	bool ProveriDaLiPostojiPolje(int x, int y, int smer) {
		if (x == 0 && smer == 2) {
			return false;
		}
		if (x == sirinaMatrice - 1 && smer == 1) {
			return false;
		}
		if (y == 0 && smer == 4) {
			return false;
		}
		if (y == visinaMatrice - 1 && smer == 3) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Depth-first walk over unvisited cells. For each neighbour to the right, left, up and down
	/// that ProveriDaLiPostojiPolje accepts, a tail-tip code (11-19) is inserted at the front of
	/// tail, a body code (21-59) is inserted and walked into, and any other cell is marked visited.
	/// Because each insert goes to index 0, the cells found last end up first in tail.
	/// </summary>
	bool PronadjiJedanDeo(int x, int y) {
		if (!obidjeniMatrica [x][y]) {
			obidjeniMatrica [x][y] = true;

			if (ProveriDaLiPostojiPolje (x + 1, y, 1)) {
				if (matricaPolja [x + 1][y] > 10 && matricaPolja [x + 1][y] < 20) {
					nasaoRep = true;
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x + 1;
					poljeZaDodavanje.y = y;
					tail.Insert (0, poljeZaDodavanje);
				}
				else if (matricaPolja [x + 1][y] > 20 && matricaPolja [x + 1][y] < 60) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x + 1;
					poljeZaDodavanje.y = y;
					tail.Insert (0, poljeZaDodavanje);
					
					PronadjiJedanDeo (x + 1, y);
				}
				else {
					obidjeniMatrica [x + 1][y] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x - 1, y, 2)) {
				if (matricaPolja [x - 1][y] > 10 && matricaPolja [x - 1][y] < 20) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x - 1;
					poljeZaDodavanje.y = y;
					tail.Insert (0, poljeZaDodavanje);
				}
				else if (matricaPolja [x - 1][y] > 20 && matricaPolja [x - 1][y] < 60) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x - 1;
					poljeZaDodavanje.y = y;
					tail.Insert (0, poljeZaDodavanje);
					
					PronadjiJedanDeo (x - 1, y);
				}
				else {
					obidjeniMatrica [x - 1][y] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x, y + 1, 3)) {
				if (matricaPolja [x][y + 1] > 10 && matricaPolja [x][y + 1] < 20) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y + 1;
					tail.Insert (0, poljeZaDodavanje);
				}
				else if (matricaPolja [x][y + 1] > 20 && matricaPolja [x][y + 1] < 60) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y + 1;
					tail.Insert (0, poljeZaDodavanje);
					
					PronadjiJedanDeo (x, y + 1);
				}
				else {
					obidjeniMatrica [x] [y + 1] = true;
				}
			}
			if (ProveriDaLiPostojiPolje (x, y - 1, 4)) {
				if (matricaPolja [x][y - 1] > 10 && matricaPolja [x][y - 1] < 20) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y - 1;
					tail.Insert (0, poljeZaDodavanje);
				}
				else if (matricaPolja [x][y - 1] > 20 && matricaPolja [x][y - 1] < 60) {
					poljeMatrice poljeZaDodavanje = new poljeMatrice ();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y - 1;
					tail.Insert (0, poljeZaDodavanje);
					
					PronadjiJedanDeo (x, y - 1);
				}
				else {
					obidjeniMatrica [x][y - 1] = true;
				}
			}
		}
		return false;
	}
}
