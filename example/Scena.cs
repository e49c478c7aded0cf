/*
 * Ucitaj hands Gradi to Motor.UcitajScenu, which builds the camera, controllers, screens, dialogs,
 * controls and four theme boards, each wired by Tabla. The query methods read a board back only
 * from which children are active. A theme's child 0 holds the cells, cell x, y is its child x *
 * Visina + y, and a cell's active child is the TipParceta with that index. Program and the tests
 * rely on the child orders set here, so reordering an Objekat or Deca call changes what they read.
 */
using System;
using UnityEngine;

// The scene that Unity's scene file would hold, built from the game's own classes; example/Program.cs and tests/ load it.
public class Scena
{
	public const int Sirina = 20, Visina = 12;
	public Camera kamera;
	public KontrolaProtokaKrozEkrane protok;
	public PocetniEkran pocetni;
	GameObject prefabi, teme;

	public static Scena Ucitaj()
	{
		var s = new Scena();
		Motor.UcitajScenu(s.Gradi);
		return s;
	}

	/// <summary>
	/// Parents first, then sets the local position and active state; with no parent the object is a
	/// root.
	/// </summary>
	static GameObject Objekat(string ime, GameObject roditelj, float x = 0, float y = 0, bool aktivan = true)
	{
		var g = new GameObject(ime);
		if (roditelj != null)
		{
			g.transform.parent = roditelj.transform;
		}
		g.transform.localPosition = new Vector3(x, y);
		g.SetActive(aktivan);
		return g;
	}

	/// <summary>
	/// The 0.9 by 0.9 collider is what a touch hits; the Animator carries the Kliknuo flag that the
	/// revive test reads.
	/// </summary>
	static GameObject Dugme(string ime, GameObject roditelj, float x, float y)
	{
		GameObject g = Objekat(ime, roditelj, x, y);
		g.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
		g.AddComponent<Animator>();
		return g;
	}

	/// <summary>
	/// Children start inactive, in the order of the names, and callers index into that order.
	/// </summary>
	static GameObject[] Deca(GameObject roditelj, params string[] imena)
	{
		var deca = new GameObject[imena.Length];
		for (int i = 0; i < imena.Length; i++)
		{
			deca[i] = Objekat(imena[i], roditelj, aktivan: false);
		}
		return deca;
	}

	/// <summary>
	/// Ten digit children named 0 to 9. nula turns on "0", so score counters read 0000 at start
	/// while the special counters stay blank; Cifre later reads the name of whichever digit is
	/// active.
	/// </summary>
	static JednaBrojka Brojka(string ime, GameObject roditelj, bool nula)
	{
		GameObject g = Objekat(ime, roditelj);
		Deca(g, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9")[0].SetActive(nula);
		return g.AddComponent<JednaBrojka>();
	}

	void Gradi()
	{
		GameObject k = Objekat("HudKamera", null, 0, 1);
		k.transform.position = new Vector3(0, 1, -10);
		kamera = k.AddComponent<Camera>();
		kamera.orthographicSize = 3;

		protok = Objekat("KontrolaProtokaKrozEkrane", null).AddComponent<KontrolaProtokaKrozEkrane>();
		Objekat("Komunikacija", null).AddComponent<Komunikacija>();
		GameObject zvuci = Objekat("ZvuciSve", null);
		ZvuciSve zvuciSve = zvuci.AddComponent<ZvuciSve>();
		// Ten sources named Zvuk0 to Zvuk9; AudioSource.Play records the name, and the tests
		// compare it, e.g. "Zvuk7" for Nokia food.
		zvuciSve.zvuci = new AudioSource[10];
		for (int i = 0; i < 10; i++)
		{
			zvuciSve.zvuci[i] = Objekat("Zvuk" + i, zvuci).AddComponent<AudioSource>();
		}
		Objekat("CoinsKontroler", null).AddComponent<CoinsKontroler>();
		Objekat("GooglePlay", null).AddComponent<GooglePlay>();
		Objekat("ScreenshotKontroler", null).AddComponent<ScreenshotKontroler>();
		protok.Muzika = Objekat("Muzika", null, aktivan: false);
		protok.loader = Objekat("Loader", null, aktivan: false);
		protok.splash = Objekat("Splash", null, aktivan: false);
		prefabi = Objekat("Prefabi", null, aktivan: false);

		GameObject ekrani = Objekat("Ekrani", null);
		protok.ekrani = ekrani.AddComponent<KontrolaEkrana>();
		// This order fixes the indices used elsewhere: 3 is revive, 4 the end screen.
		protok.ekrani.ekrani = Deca(ekrani, "PocetniEkran", "SettingsEkran", "ShopEkran", "ReviveEkran", "KrajEkran", "JezikEkran");
		pocetni = protok.ekrani.ekrani[0].AddComponent<PocetniEkran>();
		GameObject revive = protok.ekrani.ekrani[3];
		revive.AddComponent<ReviveEkran>().HudCamera = kamera;
		Dugme("YesDugme", revive, -1.5f, 0);
		Dugme("NoDugme", revive, 1.5f, 0);
		GameObject novcici = Objekat("CoinsHolder", protok.ekrani.ekrani[2], 0, 3);
		Objekat("Ikona", novcici);
		Deca(Objekat("Brojevi", novcici), "Levi", "Desni", "Pozadina", "Levi2", "Desni2");
		novcici.AddComponent<CoinsHolderSkripta>();

		GameObject dijalozi = Objekat("Dijalozi", null);
		protok.dijalozi = dijalozi.AddComponent<KontrolaDijaloga>();
		// Index 5 is the pause dialog that the tests check.
		protok.dijalozi.dijalozi = Deca(dijalozi, "RateDijalog", "Rate2Dijalog", "DailyDijalog", "ConfirmDijalog", "NotEnoughtDijalog", "PauzaDijalog", "Dijalog6", "Credits");

		GameObject kontrole = Objekat("KontroleSve", null, aktivan: false);
		protok.kontroleSve = kontrole;
		Upravljanjekontrola upravljanje = kontrole.AddComponent<Upravljanjekontrola>();
		// Dugmici, Svajp and Tap follow the order of tipKontrola values 0, 1 and 2.
		upravljanje.tipoviKontrola = Deca(kontrole, "Dugmici", "Svajp", "Tap");
		SrediKolone kolone = upravljanje.tipoviKontrola[0].AddComponent<SrediKolone>();
		kolone.HUDCamera = kamera;
		// All four are built at the same local point; their names are the ones Program.Dugme looks
		// up for w a s d.
		kolone.kolone = Array.ConvertAll(new[] { "Levo", "Dole", "Gore", "Desno" }, ime => Dugme(ime, upravljanje.tipoviKontrola[0], 0, -1.5f).transform);
		upravljanje.tipoviKontrola[1].AddComponent<DugmiciLevo>().HUDCamera = kamera;
		upravljanje.tipoviKontrola[2].AddComponent<LevoNew>().HudKamera = kamera;
		Dugme("PauzaDugme", kontrole, 0, 3.5f).AddComponent<DesnoNew>().HudKamera = kamera;

		teme = Objekat("Teme", null);
		// Indices 0 to 3 are Tetris, Nokia, Steroids and Expert, the numbers IzaberiTemu takes.
		protok.teme = new GameObject[4];
		protok.kontrolaTetris = Tabla<KontrolaMatriceTetris>("Tetris", 0);
		protok.kontrolaNokia = Tabla<KontrolaMatrice>("Nokia", 1);
		protok.kontrolaSteroids = Tabla<KontrolaMatriceSteroids>("Steroids", 2);
		protok.kontrolaExpert = Tabla<KontrolaMatriceExpert>("Expert", 3);
	}

	/// <summary>
	/// Fields are set by name through dynamic, so each T must declare every member assigned here; a
	/// missing one fails only at run time, with a binder exception.
	/// </summary>
	T Tabla<T>(string ime, int tema) where T : MonoBehaviour, new()
	{
		GameObject g = Objekat(ime, teme, aktivan: false);
		protok.teme[tema] = g;
		T tabla = g.AddComponent<T>();
		dynamic d = tabla;
		d.drzacTable = Objekat("Tabla", g).transform;
		d.svajpObjekat = protok.kontroleSve.transform.GetChild(1).gameObject;
		d.randomObjekat = protok.kontroleSve.transform.GetChild(2).gameObject;
		d.HudCamera = kamera;
		d.sirinaMatrice = Sirina;
		d.visinaMatrice = Visina;
		// Created after the Tabla holder, so it is child 1 and the holder child 0, as Polje and
		// Program.Frejm expect.
		GameObject odbrojavanje = Objekat("Odbrojavanje", g, aktivan: false);
		odbrojavanje.AddComponent<Odbrojavanje>();
		d.odbrojavanjeGame = odbrojavanje;
		GameObject parce = Objekat("Parce", prefabi);
		ParceTable deo = tema == 3 ? parce.AddComponent<ParceTableExpert>() : parce.AddComponent<ParceTable>();
		// One child per TipParceta name before PraznoPolje, so child i stands for (TipParceta)i
		// and an empty cell has no active child.
		deo.Deca = Deca(parce, Enum.GetNames(typeof(TipParceta))[..(int)TipParceta.PraznoPolje]);
		d.parceTablePrefab = parce;
		// Tetris and Nokia show digit counters and return here; Steroids and Expert get a text
		// score.
		if (tema < 2)
		{
			GameObject spec = Objekat("Specijalke", g);
			spec.AddComponent<KontrolaSpecijalki>().Deca = Deca(spec, "Spec1", "Spec2", "Spec3", "Spec4", "Spec5");
			d.kontrolaSpec = spec.GetComponent<KontrolaSpecijalki>();
			d.deseticeBroj = Brojka("DeseticeBroj", g, false);
			d.jediniceBroj = Brojka("JediniceBroj", g, false);
			d.hiljadeScore = Brojka("HiljadeScore", g, true);
			d.stotineScore = Brojka("StotineScore", g, true);
			d.deseticeScore = Brojka("DeseticeScore", g, true);
			d.jediniceScore = Brojka("JediniceScore", g, true);
			return tabla;
		}
		d.scoreText = Objekat("Skor", g).AddComponent<TextMesh>();
		d.scoreText.text = "0";
		if (tema == 3)
		{
			// Expert parts get sprites so ParceTableExpert can tint them and Deo can read the
			// colour.
			foreach (GameObject dete in deo.Deca)
			{
				dete.AddComponent<SpriteRenderer>();
			}
			GameObject spec = Objekat("Specijalke", g);
			spec.AddComponent<SpecijalkeTreca>().Deca = Deca(spec, "Brze", "Sporije", "Duzi", "Iznenadjenje", "Kraci");
			d.kontrolaSpec = spec.GetComponent<SpecijalkeTreca>();
			d.vremeSpec = Objekat("VremeSpec", g).AddComponent<TextMesh>();
		}
		return tabla;
	}

	public GameObject Tema()
	{
		return Array.Find(protok.teme, t => t.activeSelf);
	}

	static GameObject Dete(GameObject g, string ime)
	{
		for (int i = 0; i < g.transform.childCount; i++)
		{
			if (g.transform.GetChild(i).name == ime)
			{
				return g.transform.GetChild(i).gameObject;
			}
		}
		return null;
	}

	static string Cifre(GameObject tema, params string[] brojke)
	{
		string cifre = "";
		foreach (string ime in brojke)
		{
			Transform brojka = Dete(tema, ime).transform;
			for (int i = 0; i < brojka.childCount; i++)
			{
				cifre += brojka.GetChild(i).gameObject.activeSelf ? brojka.GetChild(i).name : "";
			}
		}
		return cifre;
	}

	public Transform Polje(int x, int y)
	{
		// For example, (10, 8) is child 128. An active theme is needed.
		return Tema().transform.GetChild(0).GetChild(x * Visina + y);
	}

	/// <summary>
	/// The first active child gives the part, paired with its sprite colour, or white if it has
	/// none. No active child means an empty cell.
	/// </summary>
	public (TipParceta deo, Color boja) Deo(int x, int y)
	{
		Transform polje = Polje(x, y);
		for (int i = 0; i < polje.childCount; i++)
		{
			if (polje.GetChild(i).gameObject.activeSelf)
			{
				SpriteRenderer boja = polje.GetChild(i).GetComponent<SpriteRenderer>();
				return ((TipParceta)i, boja == null ? Color.white : boja.color);
			}
		}
		return (TipParceta.PraznoPolje, Color.white);
	}

	/// <summary>
	/// Scans column by column for the first cell whose part lies in the GlavaDesno to
	/// GlavaPojedenoDole range; returns (-1, -1) when none does.
	/// </summary>
	public (int x, int y) Glava()
	{
		for (int x = 0; x < Sirina; x++)
		{
			for (int y = 0; y < Visina; y++)
			{
				TipParceta deo = Deo(x, y).deo;
				if (deo >= TipParceta.GlavaDesno && deo <= TipParceta.GlavaPojedenoDole)
				{
					return (x, y);
				}
			}
		}
		return (-1, -1);
	}

	public string Skor()
	{
		GameObject tema = Tema();
		GameObject tekst = Dete(tema, "Skor");
		// Steroids and Expert have a Skor text. Tetris and Nokia join their active digits, so 0,
		// 0, 0, 5 gives "0005".
		return tekst != null ? tekst.GetComponent<TextMesh>().text : Cifre(tema, "HiljadeScore", "StotineScore", "DeseticeScore", "JediniceScore");
	}

	public string Specijalka()
	{
		GameObject tema = Tema();
		GameObject tekst = Dete(tema, "VremeSpec");
		return tekst != null ? tekst.GetComponent<TextMesh>().text : Dete(tema, "DeseticeBroj") != null ? Cifre(tema, "DeseticeBroj", "JediniceBroj") : "";
	}

	public Vector3 NaEkranu(Vector3 svet)
	{
		Vector3 tacka = kamera.WorldToScreenPoint(svet);
		return new Vector3(tacka.x, tacka.y);
	}
}
