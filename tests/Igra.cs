using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game for each test: the example's scene, an empty PlayerPrefs store and the game's statics as at launch;
// the input a player gives, and what a player sees on the board.
public class Igra
{
	public const float Frejm = 1 / 60f;
	public Scena scena;

	public Igra(int seme = 1)
	{
		// Null starts from an empty store.
		PlayerPrefs.Ucitaj(null);
		Zapisnik.Obrisi();
		UnityEngine.Random.InitState(seme);
		// These statics outlive a scene, so each run sets them as they are at launch.
		KontrolaProtokaKrozEkrane.upaliPocetni = true;
		KontrolaProtokaKrozEkrane.prvoUlazenjeUIgru = true;
		KontrolaDijaloga.DijalogPrikazan = false;
		PocetniEkran.temaBroj = 0;
		Komunikacija.Chartboost = false;
		Komunikacija.zoveVideoReklameIzShop = false;
		scena = Scena.Ucitaj();
	}

	// The start screen after the launch, then the theme chosen and its countdown over.
	public static Igra Tema(int tema, int seme = 1, int kontrole = 0)
	{
		var igra = new Igra(seme);
		PlayerPrefs.SetInt("tipKontrola", kontrole);
		// 2.5 s on the start screen, then 1.35 s, just past the countdown.
		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(tema);
		igra.Vrti(1.35f);
		return igra;
	}

	public void Vrti(float sekunde)
	{
		// Counts whole frames, about 60 per second.
		for (float t = 0; t < sekunde; t += Frejm)
		{
			Motor.Frejm(Frejm);
		}
	}

	public void Kucni(KeyCode taster)
	{
		// Held for one frame, then released with one more frame so the release is seen.
		Input.PritisniTaster(taster);
		Motor.Frejm(Frejm);
		Input.PustiTaster(taster);
		Motor.Frejm(Frejm);
	}

	public void Dodir(Vector3 pocetak, Vector3 kraj)
	{
		Input.Dodirni(pocetak);
		Motor.Frejm(Frejm);
		Input.Podigni(kraj);
		Motor.Frejm(Frejm);
	}

	public void Dodirni(string ime)
	{
		Vector3 tacka = scena.NaEkranu(GameObject.Find(ime).transform.position);
		Dodir(tacka, tacka);
	}

	public List<(int x, int y)> Nadji(Func<TipParceta, bool> uslov)
	{
		var polja = new List<(int, int)>();
		for (int x = 0; x < Scena.Sirina; x++)
		{
			for (int y = 0; y < Scena.Visina; y++)
			{
				if (uslov(scena.Deo(x, y).deo))
				{
					polja.Add((x, y));
				}
			}
		}
		return polja;
	}

	/// <summary>
	/// Assumes every value from Hrana up to PraznoPolje is a kind of food.
	/// </summary>
	public static bool JeHrana(TipParceta deo) => deo >= TipParceta.Hrana && deo != TipParceta.PraznoPolje;

	public (int x, int y) Glava => scena.Glava();

	public int Duzina => Nadji(deo => !JeHrana(deo) && deo != TipParceta.PraznoPolje).Count;

	/// <summary>
	/// The head types come in groups of four in SmerKretanja order, so % 4 gives the direction.
	/// </summary>
	public SmerKretanja Smer => (SmerKretanja)((scena.Deo(Glava.x, Glava.y).deo - TipParceta.GlavaDesno) % 4);

	static readonly KeyCode[] Strelice = { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow };
	static readonly (int x, int y)[] Pomaci = { (1, 0), (-1, 0), (0, 1), (0, -1) };

	// Turns back onto its own body and stays there past the grace step, then waits for the revive screen.
	public void Ugrizi()
	{
		SmerKretanja smer = Smer;
		bool vodoravno = smer <= SmerKretanja.Levo;
		Kucni(vodoravno ? KeyCode.UpArrow : KeyCode.RightArrow);
		Kucni(Strelice[(int)smer ^ 1]);
		// Each Kucni lets the snake step, so the three turns bring the head back onto its neck.
		Kucni(vodoravno ? KeyCode.DownArrow : KeyCode.LeftArrow);
		Vrti(1.5f);
	}

	public int Novcici => PlayerPrefs.GetInt("Coins");

	// Steers to eat koliko foods of the kind hrana names, and no other.
	public void Pojedi(int koliko, Func<TipParceta, bool> hrana)
	{
		int pre = Zapisnik.Sve("zvuk").Count;
		// Each eaten food is taken to add one sound; allows 20 s per food.
		Vozi(hrana, () => Zapisnik.Sve("zvuk").Count >= pre + koliko, 20 * koliko);
	}

	// Steers with the arrow keys toward the nearest cell that holds what cilj names, past its own body and other food, until gotovo holds.
	public void Vozi(Func<TipParceta, bool> cilj, Func<bool> gotovo, float najduze = 30)
	{
		for (float t = 0; t < najduze && !gotovo(); t += Frejm)
		{
			(int x, int y) g = Glava;
			var ciljevi = Nadji(cilj);
			if (ciljevi.Count > 0)
			{
				ciljevi.Sort((a, b) => Daljina(g, a).CompareTo(Daljina(g, b)));
				SmerKretanja smer = Smer, najbolji = smer;
				int najbolja = int.MaxValue;
				for (int s = 0; s < 4; s++)
				{
					(int x, int y) sledece = ((g.x + Pomaci[s].x + Scena.Sirina) % Scena.Sirina, (g.y + Pomaci[s].y + Scena.Visina) % Scena.Visina);
					TipParceta deo = scena.Deo(sledece.x, sledece.y).deo;
					// Same axis but another direction would be reversing, which the game refuses.
					bool nazad = (int)smer / 2 == s / 2 && (int)smer != s;
					// Only free cells or target cells count; ties keep the direction found first.
					if (!nazad && (deo == TipParceta.PraznoPolje || cilj(deo)) && Daljina(sledece, ciljevi[0]) < najbolja)
					{
						najbolja = Daljina(sledece, ciljevi[0]);
						najbolji = (SmerKretanja)s;
					}
				}
				if (najbolji != smer)
				{
					Input.PritisniTaster(Strelice[(int)najbolji]);
					Motor.Frejm(Frejm);
					Input.PustiTaster(Strelice[(int)najbolji]);
				}
			}
			Motor.Frejm(Frejm);
		}
		// Fails the test if time ran out before gotovo held.
		Assert.True(gotovo());
	}

	static int Daljina((int x, int y) a, (int x, int y) b)
	{
		int dx = Math.Abs(a.x - b.x), dy = Math.Abs(a.y - b.y);
		// Distance on a board that wraps: x 1 and 19 give dx 18, so min(18, 2) = 2.
		return Math.Min(dx, Scena.Sirina - dx) + Math.Min(dy, Scena.Visina - dy);
	}
}
