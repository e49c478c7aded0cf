/*
 * Each pass of Main feeds the pending console keys to Taster, advances the engine by the real time
 * since the last pass, and about every 50 ms overwrites the terminal with Crtez's text. A press or
 * touch starts at once, and its release is queued in posleFrejma for Frejm to run right after the
 * next engine frame, so a press lasts exactly one frame. Frejm also times the active theme's
 * countdown and ends it after 1.3 s. Taster, Dugme and Crtez all read the scene through the static
 * scena, which 'r' replaces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

// The host's part: loads the scene, runs the frames in real time, turns keys into input and draws the game as text.
public static class Program
{
	/// <summary>
	/// Names in the order Scena.Gradi builds the screens, so Ekrani[i] labels p.ekrani.ekrani[i];
	/// Dijalozi below matches the dialogs the same way.
	/// </summary>
	static readonly string[] Ekrani = { "pocetni", "settings", "shop", "revive", "kraj", "jezik" };
	static readonly string[] Teme = { "Tetris", "Nokia", "Steroids", "Expert" };
	static readonly string[] Dijalozi = { "rate", "rate2", "daily", "confirm", "not enough", "pauza", "dijalog6", "credits" };
	internal static Scena scena;
	static List<Action> posleFrejma = new List<Action>();
	/// <summary>
	/// Game time when the countdown was first seen active, or -1 while no countdown shows.
	/// </summary>
	static double odbrojavanjeOd = -1;
	static bool uPauzi;

	public static void Main()
	{
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zmija");
		Directory.CreateDirectory(folder);
		PlayerPrefs.Ucitaj(Path.Combine(folder, "PlayerPrefs.txt"));
		// Error output goes to log.txt, so messages can't land in the middle of the drawn frame.
		Console.SetError(new StreamWriter(Path.Combine(folder, "log.txt")) { AutoFlush = true });
		scena = Scena.Ucitaj();
		Console.CursorVisible = false;
		// The screen is cleared only once; later frames move the cursor home and overwrite, which
		// avoids flicker.
		Console.Write("\x1b[2J");
		var sat = Stopwatch.StartNew();
		double proslo = 0, crtano = 0;
		try
		{
			while (true)
			{
				while (Console.KeyAvailable)
				{
					// Taster returns false only for 'q'; the return still passes through finally,
					// which restores the cursor.
					if (!Taster(Console.ReadKey(true)))
					{
						return;
					}
				}
				double sada = sat.Elapsed.TotalSeconds;
				Frejm((float)(sada - proslo));
				proslo = sada;
				if (sada - crtano > 0.05)
				{
					crtano = sada;
					Console.Write("\x1b[H" + Crtez());
				}
				Thread.Sleep(15);
			}
		}
		finally
		{
			Console.CursorVisible = true;
			Console.WriteLine();
		}
	}

	static void Frejm(float sekunde)
	{
		// The list is copied and cleared before the frame, so actions queued now run after it, and
		// any queued while they run wait for the following frame.
		Action[] akcije = posleFrejma.ToArray();
		posleFrejma.Clear();
		Motor.Frejm(sekunde);
		foreach (Action a in akcije)
		{
			a();
		}
		// The countdown's animation ends by calling Odbrojavanje.UgasiSe, as its animation event does in Unity.
		GameObject tema = scena.Tema();
		// Child 1 of a theme is its Odbrojavanje object, as Scena.Tabla builds it.
		GameObject odbrojavanje = tema == null ? null : tema.transform.GetChild(1).gameObject;
		if (odbrojavanje == null || !odbrojavanje.activeSelf)
		{
			odbrojavanjeOd = -1;
		}
		else if (odbrojavanjeOd < 0)
		{
			odbrojavanjeOd = Time.time;
		}
		else if (Time.time - odbrojavanjeOd >= 1.3f)
		{
			// UgasiSe is sent every frame past 1.3 s until the object turns inactive, which resets
			// the timer.
			odbrojavanje.SendMessage("UgasiSe");
		}
	}

	static void Kucni(KeyCode taster)
	{
		Input.PritisniTaster(taster);
		posleFrejma.Add(() => Input.PustiTaster(taster));
	}

	static void Dodir(Vector3 pocetak, Vector3 kraj)
	{
		Input.Dodirni(pocetak);
		posleFrejma.Add(() => Input.Podigni(kraj));
	}

	/// <summary>
	/// Arrows and Escape go straight to the engine as key taps. For w a s d the tipKontrola setting
	/// decides: 0 taps the named on-screen button, 1 swipes 100 px from the screen centre, 2 taps
	/// 100 px off the head, so 'a' taps 100 px left of it.
	/// </summary>
	internal static bool Taster(ConsoleKeyInfo k)
	{
		var smerovi = new Dictionary<char, (string dugme, float x, float y)>
		{
			['w'] = ("Gore", 0, 1), ['a'] = ("Levo", -1, 0), ['s'] = ("Dole", 0, -1), ['d'] = ("Desno", 1, 0)
		};
		char c = char.ToLower(k.KeyChar);
		switch (k.Key)
		{
			case ConsoleKey.RightArrow: Kucni(KeyCode.RightArrow); return true;
			case ConsoleKey.LeftArrow: Kucni(KeyCode.LeftArrow); return true;
			case ConsoleKey.UpArrow: Kucni(KeyCode.UpArrow); return true;
			case ConsoleKey.DownArrow: Kucni(KeyCode.DownArrow); return true;
			case ConsoleKey.Escape: Kucni(KeyCode.Escape); return true;
		}
		if (smerovi.TryGetValue(c, out var smer))
		{
			int tip = PlayerPrefs.GetInt("tipKontrola", 0);
			Vector3 centar = new Vector3(Screen.width / 2, Screen.height / 2);
			Vector3 pomak = new Vector3(smer.x, smer.y) * 100;
			if (tip == 0)
			{
				Dugme(smer.dugme);
			}
			else if (tip == 1)
			{
				Dodir(centar, centar + pomak);
			}
			else
			{
				(int x, int y) g = scena.Tema() == null ? (-1, -1) : scena.Glava();
				// With no theme or no head on the board, the tap is skipped.
				if (g.x >= 0)
				{
					Vector3 glava = scena.NaEkranu(scena.Polje(g.x, g.y).position);
					Dodir(glava + pomak, glava + pomak);
				}
			}
		}
		else if (c == 'p')
		{
			Dugme("PauzaDugme");
		}
		else if (c == 'y')
		{
			Dugme("YesDugme");
		}
		else if (c == 'n')
		{
			Dugme("NoDugme");
		}
		else if (c >= '0' && c <= '3' && scena.pocetni.gameObject.activeInHierarchy)
		{
			scena.pocetni.IzaberiTemu(c - '0');
		}
		else if (c == 'x')
		{
			scena.protok.dijalozi.UgasiDijalog();
		}
		else if (c == 'b')
		{
			uPauzi = !uPauzi;
			Motor.Pauza(uPauzi);
		}
		else if (c == 'k')
		{
			// Cycles 0, 1, 2, 0; the next w a s d press reads the new value.
			PlayerPrefs.SetInt("tipKontrola", (PlayerPrefs.GetInt("tipKontrola", 0) + 1) % 3);
		}
		else if (c == 'r')
		{
			scena = Scena.Ucitaj();
			Console.Write("\x1b[2J");
		}
		return c != 'q';
	}

	static void Dugme(string ime)
	{
		GameObject dugme = GameObject.Find(ime);
		if (dugme != null)
		{
			Vector3 tacka = scena.NaEkranu(dugme.transform.position);
			Dodir(tacka, tacka);
		}
	}

	static string Crtez()
	{
		var sb = new StringBuilder();
		KontrolaProtokaKrozEkrane p = scena.protok;
		string ekran = "-";
		// If several are active the last one wins; if none is, the label stays "-".
		for (int i = 0; i < Ekrani.Length; i++)
		{
			if (p.ekrani.ekrani[i].activeSelf)
			{
				ekran = Ekrani[i];
			}
		}
		string dijalog = "-";
		for (int i = 0; i < Dijalozi.Length; i++)
		{
			if (p.dijalozi.dijalozi[i].activeSelf)
			{
				dijalog = Dijalozi[i];
			}
		}
		string[] kontrole = { "dugmici", "svajp", "tap" };
		sb.Append(Red(p.splash.activeSelf ? "ZMIJA   ucitava se..." + (p.loader.activeSelf ? " [loader]" : "")
			: "ZMIJA   ekran: " + ekran + "   dijalog: " + dijalog + "   muzika: " + (p.Muzika.activeSelf ? "da" : "ne")
			+ "   aplikacija: " + (uPauzi ? "u pozadini" : "radi")));
		sb.Append(Red("novcici: " + PlayerPrefs.GetInt("Coins") + "   kontrole: " + kontrole[PlayerPrefs.GetInt("tipKontrola", 0)]
			+ "   pokretanja: " + PlayerPrefs.GetInt("Sesija")));
		GameObject tema = scena.Tema();
		if (tema == null)
		{
			// Without a board, the prompt line plus Visina + 2 blanks equals the board's header,
			// two borders and Visina rows (15 lines for 12 rows), so the lines below stay in
			// place.
			sb.Append(Red(ekran == "pocetni" ? "izaberi temu: 0 Tetris, 1 Nokia, 2 Steroids, 3 Expert   (k: kontrole)" : ""));
			for (int i = 0; i < Scena.Visina + 2; i++)
			{
				sb.Append(Red(""));
			}
		}
		else
		{
			sb.Append(Red("tema: " + tema.name + "   skor: " + scena.Skor() + "   specijalka: " + scena.Specijalka()
				+ (tema.transform.GetChild(1).gameObject.activeSelf ? "   ODBROJAVANJE" : "")));
			sb.Append(Red("+" + new string('-', Scena.Sirina) + "+"));
			for (int y = Scena.Visina - 1; y >= 0; y--)
			{
				var red = new StringBuilder("|");
				for (int x = 0; x < Scena.Sirina; x++)
				{
					red.Append(Znak(scena.Deo(x, y)));
				}
				sb.Append(Red(red + "|"));
			}
			sb.Append(Red("+" + new string('-', Scena.Sirina) + "+"));
		}
		sb.Append(Red("zvuk: " + Poslednje("zvuk") + "   vibracija: " + Zapisnik.Sve("vibracija").Count
			+ "   dostignuce: " + Poslednje("dostignuce") + "   dogadjaj: " + Poslednje("dogadjaj")
			+ "   reklama: " + Poslednje("reklama") + "   screenshot: " + Zapisnik.Sve("screenshot").Count));
		sb.Append(Red("strelice: smer   w a s d: dugmici / svajp / tap   p: pauza   Esc   x: zatvori dijalog"));
		sb.Append(Red("y / n: revive da / ne   b: aplikacija u pozadinu i nazad   r: nova scena   q: kraj"));
		return sb.ToString();
	}

	static string Poslednje(string vrsta)
	{
		List<string> sve = Zapisnik.Sve(vrsta);
		return sve.Count == 0 ? "-" : sve[sve.Count - 1];
	}

	static string Red(string tekst)
	{
		return tekst + "\x1b[K\n";
	}

	/// <summary>
	/// A special food prints a letter by its offset from HranaSpec1Levo, so HranaSpec1Levo is 'A'.
	/// Heads print their direction, tail '.', eaten body 'O', other body 'o'.
	/// </summary>
	static string Znak((TipParceta deo, Color boja) polje)
	{
		string ime = polje.deo.ToString();
		string znak = polje.deo == TipParceta.PraznoPolje ? " "
			: polje.deo == TipParceta.Hrana ? "@"
			: ime.StartsWith("HranaSpec") ? ((char)('A' + polje.deo - TipParceta.HranaSpec1Levo)).ToString()
			: polje.deo == TipParceta.GlavaDesno || polje.deo == TipParceta.GlavaPojedenoDesno ? ">"
			: polje.deo == TipParceta.GlavaLevo || polje.deo == TipParceta.GlavaPojedenoLevo ? "<"
			: polje.deo == TipParceta.GlavaGore || polje.deo == TipParceta.GlavaPojedenoGore ? "^"
			: polje.deo == TipParceta.GlavaDole || polje.deo == TipParceta.GlavaPojedenoDole ? "v"
			: ime.StartsWith("Rep") ? "."
			: ime.StartsWith("Pojedeno") ? "O"
			: "o";
		if (polje.boja.r == 1 && polje.boja.g == 1 && polje.boja.b == 1)
		{
			return znak;
		}
		// This is a 24-bit colour escape: (0.9, 0.2, 0.2) gives 229;51;51. The reset afterwards
		// keeps the next cell from being tinted.
		return "\x1b[38;2;" + (int)(polje.boja.r * 255) + ";" + (int)(polje.boja.g * 255) + ";" + (int)(polje.boja.b * 255) + "m" + znak + "\x1b[0m";
	}
}
