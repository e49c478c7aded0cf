/*
 * Runs a grid-based snake game on a Unity board. An integer grid (matricaPolja) holds a code for
 * every cell; each move rewrites those codes, and OsveziSliku then redraws every tile through
 * PromeniPolje. Start builds the grid and tiles, places food and starts a countdown. After that,
 * Move advances the head one cell and reschedules itself through the PozoviMove coroutine, while
 * keys, on-screen buttons, swipes and taps change the direction and call Move at once. Every live
 * move also pushes a copy of the grid and of the tail list into twenty-entry histories, which
 * VracanjeZmije replays backwards and Ozivi uses to restore a playable snake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Cell codes used by every method: 0 empty; 1–4 head for Desno, Levo, Gore, Dole; 11–14 tail end;
/// 21–24 straight body; 31–34 bends; 41–44 and 51–54 body cells the head left right after eating
/// (+20); 61–64 a head with food directly ahead (+60); 71 plain food; 72–76 special food.
/// </summary>
public class KontrolaMatriceExpert : MonoBehaviour {
	public Transform drzacTable;
	public GameObject svajpObjekat, randomObjekat;
	Vector3 pocetnaPozicijaMis;
	/// <summary>
	/// Seconds between scheduled moves, so a smaller value is faster. Each regular food placement
	/// lowers it by 0.005 while it is above 0.12, and the speed specials shift it by 0.04 for four
	/// seconds.
	/// </summary>
	float vremePocetkaSvajpa, brzinaZmije = 0.18f;
	bool poceoSvajp;
	/// <summary>
	/// Starts at 6, the head plus the five tail cells built in InicijalizujMatricu. It rises by 1
	/// per food eaten and falls by 3 per shorten effect.
	/// </summary>
	int trenutanScore, trenutnaDuzina = 6;
	
	public Camera HudCamera;
	string rez2dKamera;
	int brojPojedenih=0, brojSvihPojedenih;
	public GameObject parceTablePrefab;
	
	bool pojeoUPrethodnomKoraku;
	/// <summary>
	/// smerKretanja is the direction the next move uses. prethodniSmerKretanja is the direction of
	/// the last completed move; it blocks reversals and, together with smerKretanja, picks the bend
	/// code behind the head.
	/// </summary>
	SmerKretanja smerKretanja, prethodniSmerKretanja, prethodnoStanjeSmera;
	
	public int sirinaMatrice, visinaMatrice;
	/// <summary>
	/// prethodnamatricaPolja mirrors the last grid drawn by OsveziSliku. Ozivi fills it with -1, a
	/// value that matches no cell code.
	/// </summary>
	int[][] matricaPolja, prethodnamatricaPolja;
	bool[][] obidjeniMatrica;
	/// <summary>
	/// Grid snapshots with the newest at index 0, trimmed to 20 entries in Move.
	/// </summary>
	List<int[][]> matriceStanja = new List<int[][]>(); 
	
	Transform[][] matricaObjekata;
	
	bool poceoIgru;
	int pozicijaGlaveX, pozicijaGlaveY, trenutnaBoja;
	
	/// <summary>
	/// Cells behind the head: index 0 is the cell next to the head and the last entry is the tail
	/// end. The head itself is never in this list.
	/// </summary>
	List<poljeMatrice> tail = new List<poljeMatrice>();
	/// <summary>
	/// Tail snapshots, newest first, kept in step with matriceStanja at one entry per move, so the
	/// same index in both lists describes the same moment.
	/// </summary>
	List<List<poljeMatrice>> sviRepovi = new List<List<poljeMatrice>>();
	/// <summary>
	/// Body colours by position counted from the head. Entries are prepended only when the snake
	/// grows and never removed when the tail moves, so a colour stays at its place along the snake
	/// rather than on a cell. This list can hold more entries than tail.
	/// </summary>
	List<int> bojeRepova = new List<int>();
	float vremeCekanja = 0.15f;
	
	/// <summary>
	/// Attempt counter for NadjiPraznoPolje; every caller must reset it to 0 before searching.
	/// </summary>
	int pozicijaHraneX, pozicijaHraneY, dubinaRekurzije;
	bool pojeoTrenutnuSpecijalku, specijalkaAktivna;
	/// <summary>
	/// Moves left before the special food disappears, or -1 when none is active. The special
	/// coordinates are -1 when no special is on the board.
	/// </summary>
	int brojKorakaSpecijalka=25, trenutnaSpecijalkaX=-1, trenutnaSpecijalkaY=-1;
	public SpecijalkeTreca kontrolaSpec;
	public TextMesh vremeSpec, scoreText;
	
	int[][] matricaBojenja;
	
	/// <summary>
	/// While zabraniMove is true, Move does nothing. prethodnoKliknuo adds 0.06 s to the next delay
	/// after a player turn. mozeOdbrojavanje is false while a countdown runs, so a second countdown
	/// is not started.
	/// </summary>
	bool zabraniMove, prethodnoKliknuo, mozeOdbrojavanje=true;
	public GameObject odbrojavanjeGame;
	/// <summary>
	/// naSamrti marks a one-step grace after a collision. krajIgre stops move scheduling and most
	/// input.
	/// </summary>
	bool naSamrti, krajIgre;
	/// <summary>
	/// brojkaHrane counts extra growth steps. Each free move decrements it, and the tail end moves
	/// only once it is below zero; from 0 the first move takes it to -1.
	/// </summary>
	int velicinaHrane=5, brojkaHrane;
	
	/// <summary>
	/// Base delay that VratiBrzinu restores after a temporary speed special. It is lowered together
	/// with brzinaZmije on each regular food placement, so the restore keeps the speed-up earned so
	/// far.
	/// </summary>
	float pravaBrzina = 0.18f;
	
	/// <summary>
	/// Acts only when the app comes back from the background (paused is false) while play is on and
	/// no dialog is shown. It then cancels any running countdown and pending move, allows a new
	/// countdown and opens the pause dialog.
	/// </summary>
	private void OnApplicationPause(bool paused) {
		Debug.Log("OnApplicationPause "+paused);
		if(!paused) //ako smo prosli sa pauze
 		{
			if(!krajIgre && !KontrolaDijaloga.DijalogPrikazan){
				StopCoroutine("Odbrojavanje");
				odbrojavanjeGame.SetActive(false);
				StopCoroutine("PozoviMove");
				mozeOdbrojavanje = true;
				GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliPauzaDijalog");
			}
		}
	}
	
	bool nasaoRep;
	
	/// <summary>
	/// The order matters: the grid must exist before food is placed, and the tiles must exist
	/// before OsveziSliku draws them.
	/// </summary>
	void Start () {
		InicijalizujMatricu();
		NapraviPolja(sirinaMatrice, visinaMatrice);
		PostaviObicnuHranu();
		OsveziSliku();
		if(mozeOdbrojavanje) StartCoroutine("Odbrojavanje");
	}
	
	/// <summary>
	/// Needs sirinaMatrice of at least 10 so the tail end at the middle minus 5 stays on the board,
	/// and visinaMatrice of at least 5 so the middle plus 2 row exists.
	/// </summary>
	void InicijalizujMatricu(){
		matricaPolja = new int[sirinaMatrice][];
		obidjeniMatrica = new bool[sirinaMatrice][];
		for(int i=0; i<sirinaMatrice; i++){
			matricaPolja[i] = new int[visinaMatrice];
			obidjeniMatrica[i] = new bool[visinaMatrice];
		}
		for(int i=0; i<sirinaMatrice; i++) {
			for(int j=0; j<visinaMatrice; j++){
				matricaPolja[i][j] = 0;
			}
		}
		
		prethodnamatricaPolja = new int[sirinaMatrice][];
		for(int i=0; i<sirinaMatrice; i++){
			prethodnamatricaPolja[i] = new int[visinaMatrice];
		}
		
		// Example: on a 20 by 20 board the head goes to (10,12), cells (9..6,12) get straight body
		// code 21, and (5,12) gets tail-end code 11.
		int sredinaRedaIKolone_x = sirinaMatrice/2;
		int sredinaRedaIKolone_y = visinaMatrice/2 + 2;
		matricaPolja[sredinaRedaIKolone_x][sredinaRedaIKolone_y] = 1;
		pozicijaGlaveX = sredinaRedaIKolone_x;
		pozicijaGlaveY = sredinaRedaIKolone_y;
		matricaPolja[sredinaRedaIKolone_x-1][sredinaRedaIKolone_y] = 21;
		matricaPolja[sredinaRedaIKolone_x-2][sredinaRedaIKolone_y] = 21;
		matricaPolja[sredinaRedaIKolone_x-3][sredinaRedaIKolone_y] = 21;
		matricaPolja[sredinaRedaIKolone_x-4][sredinaRedaIKolone_y] = 21;
		
		// Each cell is prepended starting from the far end, so tail ends up ordered from (x-1)
		// next to the head out to (x-5) at the tail end.
		poljeMatrice repElem = new poljeMatrice();
		repElem.y = sredinaRedaIKolone_y;
		repElem.x = sredinaRedaIKolone_x-5;
		tail.Insert(0, repElem);
		repElem.x = sredinaRedaIKolone_x-4;
		tail.Insert(0, repElem);
		repElem.x = sredinaRedaIKolone_x-3;
		tail.Insert(0, repElem);
		repElem.x = sredinaRedaIKolone_x-2;
		tail.Insert(0, repElem);
		repElem.x = sredinaRedaIKolone_x-1;
		tail.Insert(0, repElem);
		
		// One colour per tail cell; Random.Range with int bounds gives 0 to 9.
		bojeRepova.Insert(0, Random.Range(0,10));
		bojeRepova.Insert(0, Random.Range(0,10));
		bojeRepova.Insert(0, Random.Range(0,10));
		bojeRepova.Insert(0, Random.Range(0,10));
		bojeRepova.Insert(0, Random.Range(0,10));
		
		matricaPolja[sredinaRedaIKolone_x-5][sredinaRedaIKolone_y] = 11;
		
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				prethodnamatricaPolja[i][j] = 0;
			}
		}
		
		int[][] privremenaMatrica = new int[sirinaMatrice][];
		for(int i=0; i<sirinaMatrice; i++){
			privremenaMatrica[i] = new int[visinaMatrice];
		}
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				privremenaMatrica[i][j] = matricaPolja[i][j];
			}
		}
		// The same starting snapshot is inserted twenty times, so both histories start full at 20
		// entries.
		for(int i=0; i<20; i++)
			matriceStanja.Insert(0, privremenaMatrica);
		
		List<poljeMatrice> privremeniRep = new List<poljeMatrice>();
		for(int i=0; i<tail.Count; i++){
			privremeniRep.Insert(0, tail.ElementAt(tail.Count-1-i));
		}
		for(int i=0; i<20; i++)
			sviRepovi.Insert(0, privremeniRep);
	}
	
	/// <summary>
	/// Places one tile per cell, 0.2445 world units apart, starting at the fixed origin. For
	/// example, tile (10,0) lands at x = -2.3182502 + 2.445 ≈ 0.1267. Each tile is parented under
	/// drzacTable and stored by grid index for PromeniPolje.
	/// </summary>
	void NapraviPolja(int sirina, int visina){
		float inicijalnaX = -2.3182502f, inicijalnaY = -0.20925f;
		
		matricaObjekata = new Transform[sirina][];
		for(int i=0; i<sirina; i++){
			matricaObjekata[i] = new Transform[visina];
		}
		
		for(int i=0;i<sirina; i++){
			for(int j=0; j<visina; j++){
				GameObject parce = Instantiate(parceTablePrefab, new Vector3(inicijalnaX+i*0.2445f, inicijalnaY+j*0.2445f, 0), Quaternion.identity) as GameObject;
				matricaObjekata[i][j] = parce.transform;
				parce.transform.parent = drzacTable;
			}
		}
	}
	
	/// <summary>
	/// Maps a cell code to a tile picture. Heads, tail ends, heads with food ahead and specials
	/// 72–77 are drawn with colour 10; body, bend, eaten and 78–81 codes use the cell's entry in
	/// matricaBojenja; plain food uses trenutnaBoja. A code that is not listed makes no call, so
	/// the tile keeps its previous picture. matricaBojenja must already be built, which OsveziSliku
	/// does first.
	/// </summary>
	void PromeniPolje(int x, int y, int vrednost){
		ParceTableExpert pomPromena = matricaObjekata[x][y].GetComponent<ParceTableExpert>();
		int vrednostBoje = matricaBojenja[x][y];
		if(vrednost == 0){ //prazno polje 
			pomPromena.UkljuciDeo(TipParceta.PraznoPolje, 10);
		}
		else if(vrednost == 1){ //glava desno
			pomPromena.UkljuciDeo(TipParceta.GlavaDesno, 10);
		}
		else if(vrednost == 2){ //glava levo
			pomPromena.UkljuciDeo(TipParceta.GlavaLevo, 10);
		}
		else if(vrednost == 3){ //glava gore
			pomPromena.UkljuciDeo(TipParceta.GlavaGore, 10);
		}
		else if(vrednost == 4){ //glava dole
			pomPromena.UkljuciDeo(TipParceta.GlavaDole, 10);
		}
		else if(vrednost == 11){ //rep desno
			pomPromena.UkljuciDeo(TipParceta.RepDesno, 10);
		}
		else if(vrednost == 12){ //rep levo
			pomPromena.UkljuciDeo(TipParceta.RepLevo, 10);
		}
		else if(vrednost == 13){ //rep gore
			pomPromena.UkljuciDeo(TipParceta.RepGore, 10);
		}
		else if(vrednost == 14){ //rep dole
			pomPromena.UkljuciDeo(TipParceta.RepDole, 10);
		}
		else if(vrednost == 21){ //normalno desno
			pomPromena.UkljuciDeo(TipParceta.NormalnoDesno, vrednostBoje);
		}
		else if(vrednost == 22){ //normalno levo
			pomPromena.UkljuciDeo(TipParceta.NormalnoLevo, vrednostBoje);
		}
		else if(vrednost == 23){ //normalno gore
			pomPromena.UkljuciDeo(TipParceta.NormalnoGore, vrednostBoje);
		}
		else if(vrednost == 24){ //normalno dole
			pomPromena.UkljuciDeo(TipParceta.NormalnoDole, vrednostBoje);
		}
		else if(vrednost == 31){ //krivina1
			pomPromena.UkljuciDeo(TipParceta.Krivina1, vrednostBoje);
		}
		else if(vrednost == 32){ //krivina2
			pomPromena.UkljuciDeo(TipParceta.Krivina2, vrednostBoje);
		}
		else if(vrednost == 33){ //krivina3
			pomPromena.UkljuciDeo(TipParceta.Krivina3, vrednostBoje);
		}
		else if(vrednost == 34){ //krivina4
			pomPromena.UkljuciDeo(TipParceta.Krivina4, vrednostBoje);
		}
		
		else if(vrednost == 41){  //pojedeno desno
			pomPromena.UkljuciDeo(TipParceta.PojedenoDesno, vrednostBoje);
		}
		else if(vrednost == 42){  //pojedeno levo
			pomPromena.UkljuciDeo(TipParceta.PojedenoLevo, vrednostBoje);
		}
		else if(vrednost == 43){ //pojedeno gore
			pomPromena.UkljuciDeo(TipParceta.PojedenoGore, vrednostBoje);
		}
		else if(vrednost == 44){ //pojedeno dole
			pomPromena.UkljuciDeo(TipParceta.PojedenoDole, vrednostBoje);
		}
		else if(vrednost == 51){ //pojedeno krivina1
			pomPromena.UkljuciDeo(TipParceta.PojedenoKrivina1, vrednostBoje);
		}
		else if(vrednost == 52){ //pojedeno krivina2
			pomPromena.UkljuciDeo(TipParceta.PojedenoKrivina2, vrednostBoje);
		}
		else if(vrednost == 53){ //pojedeno krivina3
			pomPromena.UkljuciDeo(TipParceta.PojedenoKrivina3, vrednostBoje);
		}
		else if(vrednost == 54){ //pojedeno krivina4
			pomPromena.UkljuciDeo(TipParceta.PojedenoKrivina4, vrednostBoje);
		}
		
		else if(vrednost == 61){ //glava pojedeno desno
			pomPromena.UkljuciDeo(TipParceta.GlavaPojedenoDesno, 10);
		}
		else if(vrednost == 62){ //glava pojedeno levo
			pomPromena.UkljuciDeo(TipParceta.GlavaPojedenoLevo, 10);
		}
		else if(vrednost == 63){ //glava pojedeno gore
			pomPromena.UkljuciDeo(TipParceta.GlavaPojedenoGore, 10);
		}
		else if(vrednost == 64){ //glava pojedeno dole
			pomPromena.UkljuciDeo(TipParceta.GlavaPojedenoDole, 10);
		}
		
		else if(vrednost == 71){ //hrana
			pomPromena.UkljuciDeo(TipParceta.Hrana, trenutnaBoja);
		}
		else if(vrednost == 72){ //specijalkaLevo1
			pomPromena.UkljuciDeo(TipParceta.HranaSpec1Levo, 10);
		}
		else if(vrednost == 73){ //specijalkaDesno1
			pomPromena.UkljuciDeo(TipParceta.HranaSpec1Desno, 10);
		}
		else if(vrednost == 74){ //specijalkaLevo2
			pomPromena.UkljuciDeo(TipParceta.HranaSpec2Levo, 10);
		}
		else if(vrednost == 75){ //specijalkaDesno2
			pomPromena.UkljuciDeo(TipParceta.HranaSpec2Desno, 10);
		}
		else if(vrednost == 76){ //specijalkaLevo3
			pomPromena.UkljuciDeo(TipParceta.HranaSpec3Levo, 10);
		}
		else if(vrednost == 77){ //specijalkaDesno3
			pomPromena.UkljuciDeo(TipParceta.HranaSpec3Desno, 10);
		}
		else if(vrednost == 78){ //specijalkaLevo4
			pomPromena.UkljuciDeo(TipParceta.HranaSpec4Levo, vrednostBoje);
		}
		else if(vrednost == 79){ //specijalkaDesno4
			pomPromena.UkljuciDeo(TipParceta.HranaSpec4Desno, vrednostBoje);
		}
		else if(vrednost == 80){ //specijalkaLevo5
			pomPromena.UkljuciDeo(TipParceta.HranaSpec5Levo, vrednostBoje);
		}
		else if(vrednost == 81){ //specijalkaDesno5
			pomPromena.UkljuciDeo(TipParceta.HranaSpec5Desno, vrednostBoje);
		}
	}
	
	/// <summary>
	/// Makes up to 40 random picks, one per recursive call. The 41st call instead scans column by
	/// column and returns the first empty cell, or {-1,-1} when the board is full. Without the
	/// caller resetting dubinaRekurzije, a later search would skip straight to the scan.
	/// </summary>
	int[] NadjiPraznoPolje(){
		int random_x = Random.Range(0, sirinaMatrice), random_y = Random.Range(0, visinaMatrice);
		dubinaRekurzije++;
		if(dubinaRekurzije > 40){
			for(int i=0; i<sirinaMatrice; i++){
				for(int j=0; j<visinaMatrice; j++){
					if(matricaPolja[i][j] == 0) return new int[]{i, j};
				}
			}
			return new int[]{-1, -1};
		}
		if(matricaPolja[random_x][random_y] == 0){
			return new int[]{random_x, random_y};
		}
		return NadjiPraznoPolje();
	}
	
	/// <summary>
	/// Each call speeds the game up. From 0.18, the Start call gives 0.175, and later calls keep
	/// stepping by 0.005 until the delay is no longer above 0.12. On a full board no food is placed
	/// and trenutnaBoja keeps its old value.
	/// </summary>
	void PostaviObicnuHranu(){
		if(brzinaZmije > 0.12f){
			brzinaZmije -= 0.005f;
			pravaBrzina -= 0.005f;
		}
		dubinaRekurzije =0;
		int[] koordinatePraznogPolja = NadjiPraznoPolje();
		if(koordinatePraznogPolja[0] != -1){
			trenutnaBoja = Random.Range(0,10);
			matricaPolja[koordinatePraznogPolja[0]][koordinatePraznogPolja[1]] = 71;
		}
	}
	
	/// <summary>
	/// The special cell is cleared only if it still holds a code above 71. Once the head is on it
	/// (61–64), it is left alone. The timer text, counter and icons are reset in every case.
	/// </summary>
	void UgasiSpecijalku(){
		if(trenutnaSpecijalkaX > -1 && specijalkaAktivna && matricaPolja[trenutnaSpecijalkaX][trenutnaSpecijalkaY] > 71){
			matricaPolja[trenutnaSpecijalkaX][trenutnaSpecijalkaY] = 0;
		}
		brojKorakaSpecijalka = -1;
		PostaviBrojZaSpecijalku(-1);
		trenutnaSpecijalkaX = -1;
		trenutnaSpecijalkaY = -1;
		specijalkaAktivna=false;
		kontrolaSpec.IskljuciSve();
	}
	
	/// <summary>
	/// Random.Range(0,5) gives 0–4, so the cell gets a code from 72 to 76. The same index chooses
	/// the icon shown by kontrolaSpec. The special lasts 25 free moves.
	/// </summary>
	void PostaviSpecijalnuHranu(){
		trenutnaSpecijalkaX = -1;
		trenutnaSpecijalkaY = -1;
		dubinaRekurzije =0;
		int[] koordinatePraznogPolja = NadjiPraznoPolje();
		if(koordinatePraznogPolja[0] != -1){
			pojeoTrenutnuSpecijalku = false;
			specijalkaAktivna = true;
			int random = Random.Range(0,5);
			matricaPolja[koordinatePraznogPolja[0]][koordinatePraznogPolja[1]] = 72+random;
			trenutnaSpecijalkaX = koordinatePraznogPolja[0];
			trenutnaSpecijalkaY = koordinatePraznogPolja[1];
			brojKorakaSpecijalka = 25;
			PostaviBrojZaSpecijalku(brojKorakaSpecijalka);
			kontrolaSpec.UkljuciDete(random);
		}
	}
	
	/// <summary>
	/// -1 blanks the text, 7 is shown as "07", and 25 is shown as "25".
	/// </summary>
	void PostaviBrojZaSpecijalku(int spec){
		if(spec == -1){
			vremeSpec.text = string.Empty;
		}
		else if(spec <10)
			vremeSpec.text = "0"+spec;
		else 
			vremeSpec.text = spec.ToString();
	}
	
	void OsveziScore(){
		scoreText.text = trenutanScore.ToString();
	}
		
	/// <summary>
	/// Rebuilds the colour grid on every call: all cells start at 10, then tail cell i takes
	/// bojeRepova[i]. It then redraws the whole board, so bojeRepova must hold at least tail.Count
	/// entries.
	/// </summary>
	void OsveziSliku () {
		matricaBojenja = new int[sirinaMatrice][];
		for(int i=0; i<sirinaMatrice; i++){
			matricaBojenja[i] = new int[visinaMatrice];
		}
		for(int i=0; i<sirinaMatrice; i++) {
			for(int j=0; j<visinaMatrice; j++){
				matricaBojenja[i][j] = 10;
			}
		}
		
		for(int i=0; i<tail.Count; i++){
			matricaBojenja[tail.ElementAt(i).x][tail.ElementAt(i).y] = bojeRepova.ElementAt(i);
		}
		
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				PromeniPolje(i,j,matricaPolja[i][j]);
				
				if(prethodnamatricaPolja[i][j] != matricaPolja[i][j])
					prethodnamatricaPolja[i][j] = matricaPolja[i][j];
			}
		}
	}
	
	/// <summary>
	/// Started and stopped by name everywhere, because StopCoroutine with a string only cancels
	/// coroutines that were started with that string.
	/// </summary>
	IEnumerator PozoviMove(float vreme){
		yield return new WaitForSeconds(vreme);
		Move("korutina");
	}
	
	// Update is called once per frame
	void Update () {
		// With the Chartboost flag set, Escape only dismisses the ad. Otherwise, during play with
		// no dialog shown, it cancels the countdown and pending move and opens the pause dialog.
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(Komunikacija.Chartboost) 
			   GameObject.Find("Komunikacija").SendMessage("SkloniChartboost");
			else if(!krajIgre){
				if(KontrolaDijaloga.DijalogPrikazan){
					Debug.Log("prikazan je dijalog...preskoci");
				}
				else	{
					StopCoroutine("Odbrojavanje");
					odbrojavanjeGame.SetActive(false);
					StopCoroutine("PozoviMove");
					mozeOdbrojavanje = true;
					GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliPauzaDijalog");
				}
			}
		}
		// GetKey is true on every frame the key is held. The axis check against
		// prethodniSmerKretanja lets a held key turn only once, because Move then sets
		// prethodniSmerKretanja to the new direction. The pending move is cancelled and Move is
		// called at once, so the turn needs no wait, and Move reschedules itself.
		if(Input.GetKey(KeyCode.RightArrow)) { prethodnoStanjeSmera = smerKretanja;
			if(prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja = SmerKretanja.Desno;
					prethodnoKliknuo = true;
				if(!krajIgre){
					zabraniMove = false;
					Move("desno");
				}
			}
		}
		else if(Input.GetKey(KeyCode.DownArrow)){ prethodnoStanjeSmera = smerKretanja; 
			if(prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja=SmerKretanja.Dole;
					prethodnoKliknuo = true;
				if(!krajIgre){
					zabraniMove = false;
					Move("dole");
				}
			}
		}
		else if(Input.GetKey(KeyCode.LeftArrow)){ prethodnoStanjeSmera = smerKretanja;
			if(prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja=SmerKretanja.Levo;
					prethodnoKliknuo = true;
				if(!krajIgre){
					zabraniMove = false;
					Move("levo");
				}
			}
		}
		else if(Input.GetKey(KeyCode.UpArrow)){ prethodnoStanjeSmera = smerKretanja;
			if(prethodniSmerKretanja != SmerKretanja.Gore && prethodniSmerKretanja != SmerKretanja.Dole){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja=SmerKretanja.Gore;
					prethodnoKliknuo = true;
				if(!krajIgre){
					zabraniMove = false;
					Move("gore");
				}
			}
		}
		
		// Each new touch is raycast against the HUD. An empty hit starts a swipe in swipe mode or
		// turns toward the tap in tap mode; otherwise, once play has started, the hit object's
		// name is handled as a button.
		if(Input.touchCount > 0){
			for(int i=0; i < Input.touchCount; i++){
				if(Input.GetTouch(i).phase == TouchPhase.Began && !krajIgre){
					rez2dKamera = RaycastFunct2DCamera(Input.GetTouch(i).position);
					if(rez2dKamera == string.Empty && svajpObjekat.activeInHierarchy){
						vremePocetkaSvajpa = Time.time;
						// The start point is read from Input.mousePosition, not from the touch,
						// and ProveriSvajp compares it with the mouse position on release.
						pocetnaPozicijaMis = Input.mousePosition;
						poceoSvajp = true;
					}
					else if(rez2dKamera == string.Empty && randomObjekat.activeInHierarchy){
						pocetnaPozicijaMis = Input.mousePosition;
						OdigrajRandom();
					}
					else if(poceoIgru){
						KlikNa2DObjekat(rez2dKamera);
					}
				}
			}
		}
		
		// A swipe ends on mouse release. Before play has started the swipe is simply dropped.
		if(Input.GetMouseButtonUp(0) && !krajIgre){
			if(!poceoIgru) poceoSvajp = false;
			else if(poceoSvajp){
				poceoSvajp = false;
				ProveriSvajp(Input.mousePosition);
			}
		}
	}
	
	/// <summary>
	/// Estimates the head's world position from its own origin and 0.2345 spacing, then turns
	/// perpendicular toward the tap. Example: with sirinaMatrice 20, inicijalnaX = -2.345 + 0.1154
	/// = -2.2296. A horizontal snake turns Gore if the tap is above the head and Dole otherwise; a
	/// vertical snake turns Desno if the tap is to the right and Levo otherwise.
	/// </summary>
	void OdigrajRandom(){
		float inicijalnaX = -0.2345f*sirinaMatrice/2;
		inicijalnaX += 0.0577f + 0.0577f;
		float inicijalnaY = -0.2345f*visinaMatrice/2;
		inicijalnaY += 1.8748f;
		
		Vector3 pocetnoPoljeZmije = new Vector3(inicijalnaX + pozicijaGlaveX* 0.2345f , inicijalnaY + pozicijaGlaveY*0.2344f, 0);
		
		Vector3 finalnaPoz = HudCamera.ScreenToWorldPoint(pocetnaPozicijaMis);
		
		// This reads the current smerKretanja, not prethodniSmerKretanja, so the turn is always at
		// right angles to the direction already chosen.
		if(smerKretanja == SmerKretanja.Desno || smerKretanja == SmerKretanja.Levo){
			if(finalnaPoz.y > pocetnoPoljeZmije.y)
				smerKretanja = SmerKretanja.Gore;
			else	smerKretanja = SmerKretanja.Dole;
		}
		else if(smerKretanja == SmerKretanja.Gore || smerKretanja == SmerKretanja.Dole){
			if(finalnaPoz.x > pocetnoPoljeZmije.x)
				smerKretanja = SmerKretanja.Desno;
			else	smerKretanja = SmerKretanja.Levo;
		}
		
		zabraniMove = true;		       
		StopCoroutine("PozoviMove");	
		prethodnoKliknuo = true;		
		if(!krajIgre){
			zabraniMove = false;
			Move("desnoklik");
		}
	}	
			
	/// <summary>
	/// Picks the quadrant from the signs of the drag and the dominant axis from the larger
	/// magnitude; a tie goes to the vertical axis. If the preferred direction would reverse the
	/// last move, it falls back to the other axis of the same quadrant. Example: dx=50, dy=20 with
	/// previous Levo gives Gore instead of Desno. It only sets smerKretanja; the turn applies at
	/// the next scheduled Move.
	/// </summary>
	void ProveriSvajp(Vector3 finalnaPozicijaMisa){
		float razlika_x = finalnaPozicijaMisa.x - pocetnaPozicijaMis.x;
		float razlika_y = finalnaPozicijaMisa.y - pocetnaPozicijaMis.y;
		if(razlika_x >= 0 && razlika_y >= 0){
			if(razlika_x > razlika_y){
				if(prethodniSmerKretanja != SmerKretanja.Levo)
					smerKretanja = SmerKretanja.Desno;
				else if(prethodniSmerKretanja != SmerKretanja.Dole)
					smerKretanja = SmerKretanja.Gore;
			}
			else{
				if(prethodniSmerKretanja != SmerKretanja.Dole)
					smerKretanja = SmerKretanja.Gore;
				else if(prethodniSmerKretanja != SmerKretanja.Levo)
					smerKretanja = SmerKretanja.Desno;
			}
		}
		else if(razlika_x >= 0 && razlika_y < 0){
			if(razlika_x > Mathf.Abs(razlika_y)){
				if(prethodniSmerKretanja != SmerKretanja.Levo)
					smerKretanja = SmerKretanja.Desno;
				else if(prethodniSmerKretanja != SmerKretanja.Gore)
					smerKretanja = SmerKretanja.Dole;
			}
			else{
				if(prethodniSmerKretanja != SmerKretanja.Gore)
					smerKretanja = SmerKretanja.Dole;
				else if(prethodniSmerKretanja != SmerKretanja.Levo)
					smerKretanja = SmerKretanja.Desno;
			}
		}
		else if(razlika_x < 0 && razlika_y >= 0){
			if(Mathf.Abs(razlika_x) > razlika_y){
				if(prethodniSmerKretanja != SmerKretanja.Desno)
					smerKretanja = SmerKretanja.Levo;
				else if(prethodniSmerKretanja != SmerKretanja.Dole)
					smerKretanja = SmerKretanja.Gore;
			}
			else{
				if(prethodniSmerKretanja != SmerKretanja.Dole)
					smerKretanja = SmerKretanja.Gore;
				else if(prethodniSmerKretanja != SmerKretanja.Desno)
					smerKretanja = SmerKretanja.Levo;
			}
		}
		else{
			if(Mathf.Abs(razlika_x) > Mathf.Abs(razlika_y)){
				if(prethodniSmerKretanja != SmerKretanja.Desno)
					smerKretanja = SmerKretanja.Levo;
				else if(prethodniSmerKretanja != SmerKretanja.Gore)
					smerKretanja = SmerKretanja.Dole;
			}
			else{
				if(prethodniSmerKretanja != SmerKretanja.Gore)
					smerKretanja = SmerKretanja.Dole;
				else if(prethodniSmerKretanja != SmerKretanja.Desno)
					smerKretanja = SmerKretanja.Levo;
			}
		}
	}
	
	/// <summary>
	/// The four arrow buttons turn only at right angles to the last completed move, move at once
	/// and vibrate. The pause button plays sound 1, cancels the pending move and opens the pause
	/// dialog.
	/// </summary>
	void KlikNa2DObjekat(string imeObjekta){
		if(imeObjekta == "Desno"){
			if(prethodniSmerKretanja != SmerKretanja.Levo && prethodniSmerKretanja != SmerKretanja.Desno){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja = SmerKretanja.Desno;
					prethodnoKliknuo = true;
					if(!krajIgre) { zabraniMove = false; Move("desnoklik"); }
					GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}
		else if(imeObjekta == "Dole"){
			if(prethodniSmerKretanja != SmerKretanja.Gore  && prethodniSmerKretanja != SmerKretanja.Dole){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja = SmerKretanja.Dole;
					prethodnoKliknuo = true;
					if(!krajIgre) { zabraniMove = false; Move("dole klik"); }
					GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}
		else if(imeObjekta == "Levo"){
			if(prethodniSmerKretanja != SmerKretanja.Desno && prethodniSmerKretanja != SmerKretanja.Levo){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja = SmerKretanja.Levo;
					prethodnoKliknuo = true;
					if(!krajIgre) { zabraniMove = false; Move("levoklik"); }
					GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}
		else if(imeObjekta == "Gore"){
			if(prethodniSmerKretanja != SmerKretanja.Dole && prethodniSmerKretanja != SmerKretanja.Gore){
					zabraniMove = true;
					StopCoroutine("PozoviMove");
					smerKretanja = SmerKretanja.Gore;
					prethodnoKliknuo = true;
					if(!krajIgre) { zabraniMove = false; Move("goreklik"); }
					GameObject.Find("Komunikacija").SendMessage("Vibriraj");
			}
		}
		else if(imeObjekta == "PauzaDugme"){
			GameObject.Find("ZvuciSve").SendMessage("PustiZvuk", 1);
			StopCoroutine("PozoviMove");
			GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliPauzaDijalog");
		}
	}
	
	/// <summary>
	/// mozeOdbrojavanje stays false for the 1.3 s wait, so Start, NastaviIzPauze and Ozivi cannot
	/// start a second countdown. The first Move then begins the self-scheduling loop, and poceoIgru
	/// enables buttons and swipes.
	/// </summary>
	IEnumerator Odbrojavanje(){
		zabraniMove = false;
		mozeOdbrojavanje=false;
		odbrojavanjeGame.SetActive(true);
		yield return new WaitForSeconds(1.3f);
		Move("odbrojavanje");
		mozeOdbrojavanje=true;
		poceoIgru=true;
	}
	
	public void NastaviIzPauze(){
		if(mozeOdbrojavanje) StartCoroutine("Odbrojavanje");
	}
	
	/// <summary>
	/// Returns the name of the first 3D collider hit within 30 units along the HUD camera ray, or
	/// an empty string when nothing is hit.
	/// </summary>
	string RaycastFunct2DCamera(Vector3 tach){
		RaycastHit hitGL;
		var ray = HudCamera.ScreenPointToRay(tach + Vector3.forward*4.71f);
		
		if (Physics.Raycast(ray, out hitGL, 30)){
			return hitGL.transform.name;
		}else return string.Empty;
	}
	
	/// <summary>
	/// Writes the head into the next cell, with wraparound. The look-ahead runs from the already
	/// advanced x and y, so it inspects the cell beyond the new head. Example: head at (5,7) moving
	/// Desno goes to (6,7), and if (7,7) holds food (above 70), the head code becomes 61.
	/// </summary>
	void PodesiSledecePolje(int x, int y, SmerKretanja  smer){
		int vrednostGlave = 0;
		if(smer == SmerKretanja.Desno){
			vrednostGlave = 1;
			x = x + 1;
			if(x>= sirinaMatrice) x =0;
		}
		else if(smer == SmerKretanja.Levo){
			vrednostGlave = 2;
			x = x - 1;
			if(x == -1) x = sirinaMatrice - 1;
		}
		else if(smer == SmerKretanja.Gore){
			vrednostGlave = 3;
			y = y + 1;
			if(y>= visinaMatrice) y =0;
		}
		else if(smer == SmerKretanja.Dole){
			vrednostGlave = 4;
			y = y - 1;
			if(y == -1) y = visinaMatrice - 1;
		}
		
		if(ProveriSledecePolje(x,y,smer) > 70) vrednostGlave+=60;
		
		matricaPolja[x][y] = vrednostGlave;
		pozicijaGlaveX = x;
		pozicijaGlaveY = y;
	}
	
	/// <summary>
	/// Returns the code of the neighbouring cell in the given direction, wrapping at the edges.
	/// Example: with sirinaMatrice 20, x=19 moving Desno reads column 0.
	/// </summary>
	int ProveriSledecePolje(int x, int y, SmerKretanja  smer){
		if(smer == SmerKretanja.Desno){
			x = x + 1;
			if(x>= sirinaMatrice) x =0;
		}
		else if(smer == SmerKretanja.Levo){
			x = x - 1;
			if(x == -1) x = sirinaMatrice - 1;
		}
		else if(smer == SmerKretanja.Gore){
			y = y + 1;
			if(y>= visinaMatrice) y =0;
		}
		else if(smer == SmerKretanja.Dole){
			y = y - 1;
			if(y == -1) y = visinaMatrice - 1;
		}
		return matricaPolja[x][y];
	}
	
	/// <summary>
	/// Must run before Move updates prethodniSmerKretanja, since that field still holds the
	/// previous step's direction. Example: last move Gore and now Desno gives bend 31; if the
	/// previous step ate, 20 is added, giving 51.
	/// </summary>
	void PodesiPoljeIzaGlave(int x, int y){
		int dodatakPojedeno = 0;
		if(pojeoUPrethodnomKoraku) dodatakPojedeno = 20;
		if(smerKretanja == prethodniSmerKretanja){
			if(smerKretanja == SmerKretanja.Desno)
				matricaPolja[x][y] = 21;
			else if(smerKretanja == SmerKretanja.Levo)
				matricaPolja[x][y] = 22;
			else if(smerKretanja == SmerKretanja.Gore)
				matricaPolja[x][y] = 23;
			else if(smerKretanja == SmerKretanja.Dole)
				matricaPolja[x][y] = 24;
		}
		else{
			
			if(smerKretanja == SmerKretanja.Desno){
				if(prethodniSmerKretanja == SmerKretanja.Gore)
					matricaPolja[x][y] = 31;
				else if(prethodniSmerKretanja == SmerKretanja.Dole)
					matricaPolja[x][y] = 32;
			}
			else if(smerKretanja == SmerKretanja.Levo){
				if(prethodniSmerKretanja == SmerKretanja.Gore)
					matricaPolja[x][y] = 33;
				else if(prethodniSmerKretanja == SmerKretanja.Dole)
					matricaPolja[x][y] = 34;
			}
			else if(smerKretanja == SmerKretanja.Gore){
				if(prethodniSmerKretanja == SmerKretanja.Desno)
					matricaPolja[x][y] = 34;
				else if(prethodniSmerKretanja == SmerKretanja.Levo)
					matricaPolja[x][y] = 32;
			}
			else if(smerKretanja == SmerKretanja.Dole){
				if(prethodniSmerKretanja == SmerKretanja.Desno)
					matricaPolja[x][y] = 33;
				else if(prethodniSmerKretanja == SmerKretanja.Levo)
					matricaPolja[x][y] = 31;
			}
		}
		matricaPolja[x][y] += dodatakPojedeno;
	}
	
	/// <summary>
	/// Needs at least two tail cells. It clears the old tail end and turns the next cell into the
	/// new tail end. Straight codes keep their direction digit (43 % 10 = 3, giving 13). Bends use
	/// the old end's code: bend 31 becomes 14 when the old end was 12, otherwise 11. Afterwards it
	/// records a tail snapshot.
	/// </summary>
	private void PomeriRep(){
		poljeMatrice zadnji = tail.Last();
		poljeMatrice predzadnji = tail.ElementAt(tail.Count-2);
		int zadnjiVrednost = matricaPolja[zadnji.x][zadnji.y];
		matricaPolja[zadnji.x][zadnji.y] = 0;
		int predzadVrednost = matricaPolja[predzadnji.x][predzadnji.y];
		int ostatak = predzadVrednost%10;
		
		if(predzadVrednost == 31 || predzadVrednost == 51){ // koji je prethodno pojeo
			if(zadnjiVrednost == 12)
				matricaPolja[predzadnji.x][predzadnji.y] = 14;
			else matricaPolja[predzadnji.x][predzadnji.y] = 11;
		}
		else if(predzadVrednost == 32 || predzadVrednost == 52){ // koji je prethodno pojeo
			if(zadnjiVrednost == 12)
				matricaPolja[predzadnji.x][predzadnji.y] = 13;
			else matricaPolja[predzadnji.x][predzadnji.y] = 11;
		}
		else if(predzadVrednost == 33 || predzadVrednost == 53){ // koji je prethodno pojeo
			if(zadnjiVrednost == 11)
				matricaPolja[predzadnji.x][predzadnji.y] = 14;
			else matricaPolja[predzadnji.x][predzadnji.y] = 12;
		}
		else if(predzadVrednost == 34 || predzadVrednost == 54){ // koji je prethodno pojeo
			if(zadnjiVrednost == 11)
				matricaPolja[predzadnji.x][predzadnji.y] = 13;
			else matricaPolja[predzadnji.x][predzadnji.y] = 12;
		}
		else{
			matricaPolja[predzadnji.x][predzadnji.y] = ostatak+10;
		}
		tail.RemoveAt(tail.Count -1);
		
		List<poljeMatrice> privremeniRep = new List<poljeMatrice>();
		for(int i=0; i<tail.Count; i++){
			privremeniRep.Insert(0, tail.ElementAt(tail.Count-1-i));
		}
		sviRepovi.Insert(0, privremeniRep);
		
	}
	
	void Poginuo(){
		Komunikacija.trenutanSkor = trenutanScore;
		Komunikacija.trenutnaDuzina = trenutnaDuzina;
		GameObject.Find("ScreenshotKontroler").SendMessage("UhvatiScreenshot");
		GameObject.Find("Komunikacija").SendMessage("VibrirajGameOver");
	}
	
	void VratiBrzinu(){
		brzinaZmije = pravaBrzina;
	}
	
	/// <summary>
	/// Each call handles one of three cases for the cell ahead: a free cell, a collision, or food.
	/// It then redraws, records history and schedules the next call unless the game is over.
	/// </summary>
	void Move(string odakle){
		if(!zabraniMove){
			StopCoroutine("PozoviMove");
			bool pojeo = false;
			int promenjenoX = pozicijaGlaveX;
			int promenjenoY = pozicijaGlaveY;
			int pogledajVrednostSledecePolje = ProveriSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
			
			// A tail-end cell (11–19) counts as free only when the previous step did not eat,
			// because the tail end is cleared before the head is written there.
			if(pogledajVrednostSledecePolje == 0 || (pogledajVrednostSledecePolje>10 && pogledajVrednostSledecePolje <20 && !pojeoUPrethodnomKoraku)){
				naSamrti = false;
				//zmija se pomera, dodaje se jedno polje desno i rep se pomera na jedno bivse polje
				poljeMatrice poljeRepa = new poljeMatrice();
				poljeRepa.x = promenjenoX;   
				poljeRepa.y = promenjenoY;
				// The old head joins the tail before PomeriRep runs. PomeriRep clears the tail end
				// before PodesiSledecePolje writes the head, so a head stepping into that cell is
				// not erased.
				tail.Insert(0, poljeRepa);
				
				// Example: after a 74 special sets brojkaHrane to 3, the next three free moves
				// take it to 2, 1 and 0 and grow the snake. The fourth takes it to -1 and moves
				// the tail again.
				brojkaHrane--;
				
				if(brojkaHrane < 0)
					PomeriRep();
				else{
					bojeRepova.Insert(0, trenutnaBoja);
					sviRepovi.Insert(0, tail.ToList());
				}
				
				PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
				PodesiPoljeIzaGlave(promenjenoX, promenjenoY);
				
				// The special's countdown only ticks on free moves, not on eats or collisions.
				if(specijalkaAktivna){
					brojKorakaSpecijalka--;
					PostaviBrojZaSpecijalku(brojKorakaSpecijalka);
					Debug.Log("ostalo: "+brojKorakaSpecijalka);
					if(brojKorakaSpecijalka == 0){
						UgasiSpecijalku();
					}
				}
			}
			
			else if(pogledajVrednostSledecePolje < 71){ // pojeo glavu //gubi se
				if(naSamrti){
					krajIgre = true;
					GameObject.Find("GooglePlay").SendMessage("PojeoJeRep");
					Poginuo();
				}
				else{
					naSamrti = true;
					List<poljeMatrice> privremeniRep = new List<poljeMatrice>();
					for(int i=0; i<tail.Count; i++){
						privremeniRep.Insert(0, tail.ElementAt(tail.Count-1-i));
					}
					sviRepovi.Insert(0, privremeniRep);
				}
			}
			
			else if(pogledajVrednostSledecePolje >70 && pogledajVrednostSledecePolje <90){ //pojeo okruglu hranu i glava se postavlja u pozicju gde se nalazi hrana
				naSamrti = false;
				trenutnaDuzina +=1;
				PodesiSledecePolje(pozicijaGlaveX, pozicijaGlaveY, smerKretanja);
				brojSvihPojedenih ++;
				// brojSvihPojedenih counts plain and special food alike; the messages go out at
				// exactly 10, 20 and 30.
				if(brojSvihPojedenih%10 == 0){
					if(brojSvihPojedenih == 10)
						GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu10");
					else if(brojSvihPojedenih == 20)
						GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu20");
					else if(brojSvihPojedenih == 30)
						GameObject.Find("GooglePlay").SendMessage("DostigaoVelicinu30");
				}
				// Any special pays 2 coins and 30 points. 72 shortens the delay and 73 lengthens
				// it, each for 4 s; 74 grows the snake three extra cells; 75 picks one of these
				// effects or a shorten; 76 cuts three tail cells.
				if(pogledajVrednostSledecePolje != 71){
					GameObject.Find("CoinsKontroler").SendMessage("DodajPare", 2);
					trenutanScore +=30;
					//* hrana za ubrzavanje
					if(pogledajVrednostSledecePolje == 72){
						brzinaZmije -= 0.04f;
						Invoke("VratiBrzinu",4);
					}
					//* hrana za usporavanje
					else if(pogledajVrednostSledecePolje == 73){
						brzinaZmije += 0.04f;
						Invoke("VratiBrzinu",4);
					}
					else if(pogledajVrednostSledecePolje == 74){   //rep duzi
						brojkaHrane=3;
					}
					else if(pogledajVrednostSledecePolje == 75){ //random
						// Random.Range with int bounds gives 72 to 75, so the random special never
						// repeats itself.
						int sta=Random.Range(72,76);
						if(sta == 72){
							brzinaZmije -= 0.04f;
							Invoke("VratiBrzinu",4);
						}
						//* hrana za usporavanje
						else if(sta == 73){
							brzinaZmije += 0.04f;
							Invoke("VratiBrzinu",4);
						}
						else if(sta == 74){   //rep duzi
							brojkaHrane=3;
						}
						else if(sta == 75){ //rep kraci
							PomeriRep();
							PomeriRep();
							PomeriRep();
							// Each PomeriRep pushed a snapshot; removing those three keeps
							// sviRepovi at one entry per move, the entry for this step being
							// pushed further down.
							sviRepovi.RemoveRange(0, 3);
							trenutnaDuzina-=3;
						}
					}
					//* * rep kraci 
					else if(pogledajVrednostSledecePolje == 76){
						PomeriRep();
						PomeriRep();
						PomeriRep();
						sviRepovi.RemoveRange(0, 3);
						trenutnaDuzina-=3;
					}
					
					// Clears the special's state. The cell itself now holds the head, so
					// UgasiSpecijalku leaves it alone.
					specijalkaAktivna = false;
					brojKorakaSpecijalka=0;
					UgasiSpecijalku();
					GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",5);
				}
				else{
					GameObject.Find("CoinsKontroler").SendMessage("DodajPare", 1);
					trenutanScore +=5; 
					GameObject.Find("ZvuciSve").SendMessage("PustiZvuk",9);
				}
				
				
				OsveziScore();
				
				// The cell the head left gets its body code; tail gains that cell and the current
				// food colour at index 0.
				PodesiPoljeIzaGlave(promenjenoX, promenjenoY);
				poljeMatrice poljeRepa = new poljeMatrice();
				poljeRepa.x = promenjenoX;   
				poljeRepa.y = promenjenoY;
				tail.Insert(0, poljeRepa);
				bojeRepova.Insert(0, trenutnaBoja);
				
				List<poljeMatrice> privremeniRep = new List<poljeMatrice>();
				for(int i=0; i<tail.Count; i++){
					privremeniRep.Insert(0, tail.ElementAt(tail.Count-1-i));
				}
				sviRepovi.Insert(0, privremeniRep);
				
				pojeo = true;
				// Only plain food places new food. Every 5th plain food, while fewer than 300 have
				// been eaten, also spawns a special. Both searches skip the head's cell because it
				// is no longer empty.
				if(pogledajVrednostSledecePolje==71){
					brojPojedenih ++;
					if(brojPojedenih%5 ==0 && brojPojedenih<300){
						PostaviSpecijalnuHranu();
						PostaviObicnuHranu();
					}
					else
						PostaviObicnuHranu();
				}
			}
			
			// During a grace step the last real direction is kept, so the player can still turn at
			// right angles to it.
			if(!naSamrti) prethodniSmerKretanja = smerKretanja;
			pojeoUPrethodnomKoraku = pojeo;
			
			OsveziSliku();
			
			// The grid is recorded only while play continues. The next delay is 0.3 s after a
			// collision, the move delay plus 0.06 s after a player turn, and otherwise the plain
			// move delay.
			if(!krajIgre){
				//zabeleziMatricu
				int[][] privremenaMatrica = new int[sirinaMatrice][];
				for(int i=0; i<sirinaMatrice; i++){
					privremenaMatrica[i] = new int[visinaMatrice];
				}
				for(int i=0; i<sirinaMatrice; i++){
					for(int j=0; j<visinaMatrice; j++){
						privremenaMatrica[i][j] = matricaPolja[i][j];
					}
				}
				matriceStanja.Insert(0, privremenaMatrica);
				if(matriceStanja.Count > 20) matriceStanja.RemoveAt(matriceStanja.Count-1);
				if(sviRepovi.Count > 20) sviRepovi.RemoveAt(sviRepovi.Count-1);
				
				if(naSamrti) StartCoroutine("PozoviMove", 0.3f);
				else if(prethodnoKliknuo) StartCoroutine("PozoviMove", brzinaZmije + 0.06f);
				else StartCoroutine("PozoviMove", brzinaZmije);
				prethodnoKliknuo = false;
			}
		}
	}
	
	/// <summary>
	/// Starts the rewind. Ozivi then restarts play from the oldest recorded state.
	/// </summary>
	public void VratiZmiju(){
		StartCoroutine("VracanjeZmije");
	}
	
	/// <summary>
	/// Steps from the newest snapshot (index 0) to the oldest, one every 0.05 s, drawing each grid
	/// and its tail. The stored array itself becomes matricaPolja, so the board ends on the oldest
	/// state, up to 20 moves back.
	/// </summary>
	IEnumerator VracanjeZmije(){
		Debug.Log("vraca zmiju matrice "+matriceStanja.Count +" a repovi "+sviRepovi.Count);
		for(int br =0; br<matriceStanja.Count; br++){
			yield return new WaitForSeconds (0.05f);
			matricaPolja = matriceStanja.ElementAt(br);
			tail.RemoveRange(0, tail.Count);
			List<poljeMatrice> privremeniRep = sviRepovi.ElementAt(br);
			for(int i=0; i<privremeniRep.Count; i++){
				tail.Insert(0, privremeniRep.ElementAt(privremeniRep.Count-1-i));
			}
			OsveziSliku();
		}
		bool nasao = false;
		for(int i=0;i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				if(matricaPolja[i][j] == 71){
					nasao = true;
				}
			}
		}
		// If the restored grid holds no plain food, one is placed so play can continue.
		if(!nasao) PostaviObicnuHranu();
		
		yield return new WaitForSeconds (0.3f);
		Ozivi();
	}
	
	/// <summary>
	/// Finds the head in the restored grid (codes 1–4 or 61–64) and takes its direction from the
	/// code. It reloads the oldest tail snapshot to match that grid, empties both histories, clears
	/// the end-of-game and eating flags, removes any special and starts the countdown.
	/// </summary>
	void Ozivi(){
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				if(matricaPolja[i][j] > 0 && matricaPolja[i][j] < 6){
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if(matricaPolja[i][j] == 1)
						smerKretanja = SmerKretanja.Desno;
					else if(matricaPolja[i][j] == 2)
						smerKretanja = SmerKretanja.Levo;
					else if(matricaPolja[i][j] == 3)
						smerKretanja = SmerKretanja.Gore;
					else if(matricaPolja[i][j] == 4)
						smerKretanja = SmerKretanja.Dole;
				}
				else if(matricaPolja[i][j] > 60 && matricaPolja[i][j] < 66){
					pozicijaGlaveX = i;
					pozicijaGlaveY = j;
					if(matricaPolja[i][j] == 61)
						smerKretanja = SmerKretanja.Desno;
					else if(matricaPolja[i][j] == 62)
						smerKretanja = SmerKretanja.Levo;
					else if(matricaPolja[i][j] == 63)
						smerKretanja = SmerKretanja.Gore;
					else if(matricaPolja[i][j] == 64)
						smerKretanja = SmerKretanja.Dole;
				}
			}
		}
		prethodniSmerKretanja = smerKretanja;
		
		tail.RemoveRange(0, tail.Count);
		List<poljeMatrice> privremeniRep = sviRepovi.ElementAt(matriceStanja.Count-1);
		for(int i=0; i<privremeniRep.Count; i++){
			tail.Insert(0, privremeniRep.ElementAt(privremeniRep.Count-1-i));
		}

		sviRepovi.RemoveRange(0, sviRepovi.Count);
		matriceStanja.RemoveRange(0, matriceStanja.Count);
		
		krajIgre=false;
		naSamrti = false;
		pojeoUPrethodnomKoraku=false;
		
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				prethodnamatricaPolja[i][j] = -1;
			}
		}
		UgasiSpecijalku();
		if(mozeOdbrojavanje) StartCoroutine("Odbrojavanje");
	}
	
	/// <summary>
	/// Clears the visited marks, then walks the snake's cells from the head, prepending each body
	/// or tail cell it finds to tail.
	/// </summary>
	void NadjiRep(){
		nasaoRep = false;
		for(int i=0; i<sirinaMatrice; i++){
			for(int j=0; j<visinaMatrice; j++){
				obidjeniMatrica[i][j] = false;
			}
		}
		PronadjiJedanDeo(pozicijaGlaveX,pozicijaGlaveY);
	}
	
	/// <summary>
	/// Returns false when x is 0 for direction 2, x is the last column for direction 1, y is 0 for
	/// direction 4, or y is the last row for direction 3; otherwise it returns true. Unlike
	/// ProveriSledecePolje, there is no wraparound here.
	/// </summary>
	bool ProveriDaLiPostojiPolje(int x, int y, int smer){
		if(x == 0 && smer == 2) return false;
		if(x == sirinaMatrice-1 && smer == 1) return false;
		if(y == 0 && smer == 4) return false;
		if(y == visinaMatrice-1 && smer == 3) return false;
		return true;
	}
	
	/// <summary>
	/// Depth-first walk: a neighbour with a body code (21–59) is prepended to tail and explored
	/// further, a tail-end neighbour (11–19) is prepended without recursion, and any other
	/// neighbour is just marked visited. It always returns false; the result is carried by tail and
	/// nasaoRep.
	/// </summary>
	bool PronadjiJedanDeo(int x, int y){
		if(!obidjeniMatrica[x][y]){
			obidjeniMatrica[x][y] =true;
			
			if(ProveriDaLiPostojiPolje(x+1, y,1)){
				if(matricaPolja[x+1][y] >10 && matricaPolja[x+1][y] <20){
					nasaoRep = true;
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x+1;
					poljeZaDodavanje.y = y;
					tail.Insert(0, poljeZaDodavanje);
				}
				else if(matricaPolja[x+1][y] >20 && matricaPolja[x+1][y] <60){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x+1;
					poljeZaDodavanje.y = y;
					tail.Insert(0, poljeZaDodavanje);
					PronadjiJedanDeo(x+1, y);
				}
				else {obidjeniMatrica[x+1][y] =true;}
			}
			if(ProveriDaLiPostojiPolje(x-1, y,2)){
				if(matricaPolja[x-1][y] >10 && matricaPolja[x-1][y] <20){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x-1;
					poljeZaDodavanje.y = y;
					tail.Insert(0, poljeZaDodavanje);
				}
				else if(matricaPolja[x-1][y] >20 && matricaPolja[x-1][y] <60){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x-1;
					poljeZaDodavanje.y = y;
					tail.Insert(0, poljeZaDodavanje);
					PronadjiJedanDeo(x-1, y);
				}
				else {obidjeniMatrica[x-1][y] =true;}
			}
			if(ProveriDaLiPostojiPolje(x, y+1,3)){
				if(matricaPolja[x][y+1] >10 && matricaPolja[x][y+1] <20){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y+1;
					tail.Insert(0, poljeZaDodavanje);
				}
				else if(matricaPolja[x][y+1] >20 && matricaPolja[x][y+1] <60){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y+1;
					tail.Insert(0, poljeZaDodavanje);
					PronadjiJedanDeo(x, y+1);
				}
				else {obidjeniMatrica[x][y+1] =true;}
			}
			
			if(ProveriDaLiPostojiPolje(x, y-1,4)){
				if(matricaPolja[x][y-1] >10 && matricaPolja[x][y-1] < 20){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y-1;
					tail.Insert(0, poljeZaDodavanje);
				}
				else if(matricaPolja[x][y-1] >20 && matricaPolja[x][y-1] < 60){
					poljeMatrice poljeZaDodavanje = new poljeMatrice();
					poljeZaDodavanje.x = x;
					poljeZaDodavanje.y = y-1;
					tail.Insert(0, poljeZaDodavanje);
					PronadjiJedanDeo(x, y-1);
				}
				else {
					obidjeniMatrica[x][y-1] =true;
				}
			}	
		}
		
		return false;
	}
}
