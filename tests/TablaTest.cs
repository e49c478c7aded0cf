/*
 * Each test builds a fresh Igra, picks a theme and plays it with simulated keys, taps and frames.
 * It then reads the board, score, timer, coins and Zapisnik records. Timing matters: a board's
 * countdown lasts about 1.3 s after the theme is picked, so checks at 1.25 s and 1.35 s fall on
 * either side of the first move. Igra resets PlayerPrefs, Zapisnik, the seed and the statics, so
 * every test starts from the same board.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The four boards: countdown, moving and wrapping, food, special food, biting itself, steering and pause.
public class TablaTest
{
	/// <summary>
	/// At 1.25 s the countdown still shows and the head waits at (10, 8); 0.1 s later it is at (11,
	/// 8). It is then sampled every 0.05 s, up to 200 times, until x 0 appears, and the x just
	/// before must be 19, the last column.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void TablaOdbrojavaKreceSeSamaIPrelaziIvicu(int tema)
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(tema);
		igra.Vrti(1.25f);
		Assert.True(igra.scena.protok.teme[tema].transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal((10, 8), igra.Glava);
		igra.Vrti(0.1f);
		Assert.Equal((11, 8), igra.Glava);
		var xevi = new List<int>();
		for (int i = 0; i < 200 && !xevi.Contains(0); i++)
		{
			igra.Vrti(0.05f);
			xevi.Add(igra.Glava.x);
		}
		Assert.Equal(19, xevi[xevi.IndexOf(0) - 1]);
		Assert.Equal(8, igra.Glava.y);
	}

	/// <summary>
	/// One food in Tetris or Nokia gives "0005", one coin and Zvuk7. A new food replaces the eaten
	/// one, and once grown the length is 7, up from 6.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void NokiaHranaDajeSkorNovcicZvukIRast(int tema)
	{
		Igra igra = Igra.Tema(tema);
		igra.Pojedi(1, deo => deo == TipParceta.Hrana);
		Assert.Equal("0005", igra.scena.Skor());
		Assert.Equal(1, igra.Novcici);
		Assert.Equal("Zvuk7", Zapisnik.Sve("zvuk")[0]);
		Assert.Single(igra.Nadji(deo => deo == TipParceta.Hrana));
		igra.Vrti(0.5f);
		Assert.Equal(7, igra.Duzina);
	}

	static bool NokiaSpecijalka(TipParceta deo) => deo > TipParceta.Hrana && deo < TipParceta.PraznoPolje;

	/// <summary>
	/// The fifth food brings a two-cell special, its cells side by side, with a 25 timer and one
	/// indicator. Eating it takes the score from 25 to 55 and coins from 5 to 7. In the second
	/// round it runs out instead: koraka is 25 minus the last timer read, so 24 means the last
	/// value seen was 1.
	/// </summary>
	[Fact]
	public void NokiaSpecijalkaSvakePeteHraneSePojedeIliIstekne()
	{
		Igra igra = Igra.Tema(1);
		igra.Pojedi(4, deo => deo == TipParceta.Hrana);
		Assert.Empty(igra.Nadji(NokiaSpecijalka));
		igra.Pojedi(1, deo => deo == TipParceta.Hrana);
		var spec = igra.Nadji(NokiaSpecijalka);
		Assert.Equal(2, spec.Count);
		Assert.Equal((spec[0].x + 1, spec[0].y), spec[1]);
		Assert.Equal("25", igra.scena.Specijalka());
		GameObject[] indikatori = GameObject.Find("Specijalke").GetComponent<KontrolaSpecijalki>().Deca;
		Assert.Single(indikatori, d => d.activeSelf);
		igra.Pojedi(1, NokiaSpecijalka);
		Assert.Equal("0055", igra.scena.Skor());
		Assert.Equal(7, igra.Novcici);
		Assert.Equal("Zvuk5", Zapisnik.Sve("zvuk")[^1]);
		Assert.Empty(igra.Nadji(NokiaSpecijalka));
		Assert.Equal("", igra.scena.Specijalka());

		igra.Pojedi(5, deo => deo == TipParceta.Hrana);
		Assert.Equal("25", igra.scena.Specijalka());
		int koraka = 0;
		igra.Vozi(deo => deo == TipParceta.Hrana, () =>
		{
			string broj = igra.scena.Specijalka();
			koraka = broj == "" ? koraka : 25 - int.Parse(broj);
			return igra.Nadji(NokiaSpecijalka).Count == 0;
		});
		Assert.Equal(24, koraka);
		Assert.Equal("", igra.scena.Specijalka());
		Assert.DoesNotContain(indikatori, d => d.activeSelf);
	}

	/// <summary>
	/// Up, left, down aims the head at its own body from (10, 9). The next step is the grace step,
	/// so steering up escapes to (10, 10) with no achievement. Right then down bites for good: by
	/// 0.35 s come the achievement, one vibration and one screenshot, then the head stays put and
	/// revive opens.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void UgrizJedanKorakMilostiPaKrajIgre(int tema)
	{
		Igra igra = Igra.Tema(tema);
		igra.Kucni(KeyCode.UpArrow);
		igra.Kucni(KeyCode.LeftArrow);
		igra.Kucni(KeyCode.DownArrow);
		Assert.Equal((10, 9), igra.Glava);
		igra.Vrti(0.25f);
		igra.Kucni(KeyCode.UpArrow);
		Assert.Equal((10, 10), igra.Glava);
		Assert.Empty(Zapisnik.Sve("dostignuce"));

		igra.Kucni(KeyCode.RightArrow);
		igra.Kucni(KeyCode.DownArrow);
		igra.Vrti(0.25f);
		Assert.Empty(Zapisnik.Sve("screenshot"));
		igra.Vrti(0.1f);
		Assert.Equal(new[] { "PojeoJeRep" }, Zapisnik.Sve("dostignuce"));
		Assert.Single(Zapisnik.Sve("vibracija"));
		Assert.Single(Zapisnik.Sve("screenshot"));
		Assert.Equal(0, Komunikacija.trenutanSkor);
		Assert.Equal(6, Komunikacija.trenutnaDuzina);
		(int, int) glava = igra.Glava;
		igra.Vrti(1);
		Assert.Equal(glava, igra.Glava);
		Assert.True(igra.scena.protok.ekrani.ekrani[3].activeSelf);
		Assert.False(igra.scena.protok.kontroleSve.activeSelf);
	}

	/// <summary>
	/// Steroids keeps two foods of three kinds, worth 5, 8 and 10. Each loop drives until the coins
	/// reach i, recording the kind on every food cell each frame. That tells which kind was under
	/// the head when it ate, and its value is added to the expected score.
	/// </summary>
	[Fact]
	public void SteroidsDveHraneTriVrste()
	{
		Igra igra = Igra.Tema(2);
		var vrednosti = new Dictionary<TipParceta, int> { [TipParceta.Hrana] = 5, [TipParceta.HranaSpec1Levo] = 8, [TipParceta.HranaSpec1Desno] = 10 };
		int skor = 0;
		for (int i = 1; i <= 4; i++)
		{
			int hrane = igra.Nadji(Igra.JeHrana).Count;
			Assert.All(igra.Nadji(Igra.JeHrana), p => Assert.Contains(igra.scena.Deo(p.x, p.y).deo, vrednosti.Keys));
			var delovi = new Dictionary<(int, int), TipParceta>();
			igra.Vozi(Igra.JeHrana, () =>
			{
				igra.Nadji(Igra.JeHrana).ForEach(p => delovi[p] = igra.scena.Deo(p.x, p.y).deo);
				return igra.Novcici == i;
			});
			skor += vrednosti[delovi[igra.Glava]];
			Assert.Equal(skor.ToString(), igra.scena.Skor());
			Assert.Equal("Zvuk8", Zapisnik.Sve("zvuk")[^1]);
			Assert.Equal(hrane, igra.Nadji(Igra.JeHrana).Count);
		}
	}

	static bool ExpertSpecijalka(TipParceta deo) => deo > TipParceta.Hrana && deo <= TipParceta.HranaSpec3Levo;

	/// <summary>
	/// Expert shows the score as plain text and plays Zvuk9. Every body cell is tinted, in more
	/// than one colour.
	/// </summary>
	[Fact]
	public void ExpertRepUBojamaIHrana()
	{
		Igra igra = Igra.Tema(3);
		igra.Pojedi(1, deo => deo == TipParceta.Hrana);
		Assert.Equal("5", igra.scena.Skor());
		Assert.Equal(1, igra.Novcici);
		Assert.Equal("Zvuk9", Zapisnik.Sve("zvuk")[0]);
		igra.Vrti(0.5f);
		Assert.Equal(7, igra.Duzina);
		var telo = igra.Nadji(deo => deo < TipParceta.GlavaDesno);
		Assert.All(telo, p => Assert.NotEqual(Color.white, igra.scena.Deo(p.x, p.y).boja));
		Assert.True(new HashSet<Color>(telo.ConvertAll(p => igra.scena.Deo(p.x, p.y).boja)).Count > 1);
	}

	/// <summary>
	/// seme picks the special's kind and rast is its length change. ubrzanje 1 expects a speed-up,
	/// -1 a slow-down, and 0 means no speed check.
	/// </summary>
	[Theory]
	[InlineData(1, TipParceta.HranaSpec1Levo, 1, 1)]
	[InlineData(2, TipParceta.HranaSpec1Desno, 1, -1)]
	[InlineData(3, TipParceta.HranaSpec2Levo, 4, 0)]
	[InlineData(11, TipParceta.HranaSpec3Levo, -2, 0)]
	public void ExpertSpecijalkaIVrsteNjenogDejstva(int seme, TipParceta vrsta, int rast, int ubrzanje)
	{
		Igra igra = Igra.Tema(3, seme);
		igra.Pojedi(5, deo => deo == TipParceta.Hrana);
		var spec = igra.Nadji(ExpertSpecijalka);
		Assert.Equal(vrsta, igra.scena.Deo(spec[0].x, spec[0].y).deo);
		Assert.Single(spec);
		Assert.Equal("25", igra.scena.Specijalka());
		GameObject[] indikatori = GameObject.Find("Specijalke").GetComponent<SpecijalkeTreca>().Deca;
		Assert.True(indikatori[vrsta - TipParceta.HranaSpec1Levo].activeSelf);
		int duzina = igra.Duzina;
		igra.Pojedi(1, ExpertSpecijalka);
		Assert.Equal("55", igra.scena.Skor());
		Assert.Equal(7, igra.Novcici);
		Assert.Equal("Zvuk5", Zapisnik.Sve("zvuk")[^1]);
		Assert.Equal("", igra.scena.Specijalka());
		Assert.DoesNotContain(indikatori, d => d.activeSelf);
		// Steps are counted over 3.5 s right after eating and over 3.5 s after another second.
		// With ubrzanje 1 the first count must exceed the second by at least 3; with -1 the second
		// must exceed the first.
		int odmah = Koraka(igra, 3.5f);
		Assert.Equal(duzina + rast, igra.Duzina);
		igra.Vrti(1);
		int posle = Koraka(igra, 3.5f);
		Assert.True(ubrzanje == 0 || ubrzanje * (odmah - posle) >= 3, odmah + " / " + posle);
	}

	static int Koraka(Igra igra, float sekunde)
	{
		int koraka = 0;
		for (float t = 0; t < sekunde; t += Igra.Frejm)
		{
			var glava = igra.Glava;
			igra.Vrti(Igra.Frejm);
			koraka += glava == igra.Glava ? 0 : 1;
		}
		return koraka;
	}

	/// <summary>
	/// Chasing only plain food until the special is gone clears its timer and indicators.
	/// </summary>
	[Fact]
	public void ExpertSpecijalkaIstekne()
	{
		Igra igra = Igra.Tema(3);
		igra.Pojedi(5, deo => deo == TipParceta.Hrana);
		igra.Vozi(deo => deo == TipParceta.Hrana, () => igra.Nadji(ExpertSpecijalka).Count == 0);
		Assert.Equal("", igra.scena.Specijalka());
		Assert.DoesNotContain(GameObject.Find("Specijalke").GetComponent<SpecijalkeTreca>().Deca, d => d.activeSelf);
	}

	/// <summary>
	/// A reverse turn is ignored, by arrow or by button, and only the accepted button turn
	/// vibrates.
	/// </summary>
	[Fact]
	public void SmerStrelicamaIDugmicimaBezOkretanjaUnazad()
	{
		Igra igra = Igra.Tema(1);
		igra.Kucni(KeyCode.UpArrow);
		Assert.Equal(SmerKretanja.Gore, igra.Smer);
		igra.Kucni(KeyCode.DownArrow);
		Assert.Equal(SmerKretanja.Gore, igra.Smer);
		igra.Dodirni("Levo");
		Assert.Equal(SmerKretanja.Levo, igra.Smer);
		Assert.Single(Zapisnik.Sve("vibracija"));
		igra.Dodirni("Desno");
		Assert.Equal(SmerKretanja.Levo, igra.Smer);
		Assert.Single(Zapisnik.Sve("vibracija"));
		igra.Dodirni("Gore");
		Assert.Equal(SmerKretanja.Gore, igra.Smer);
	}

	[Fact]
	public void SmerSvajpomITapomPoredGlave()
	{
		var pocetni = new Igra();
		PlayerPrefs.SetInt("tipKontrola", 2);
		pocetni.Vrti(2.5f);
		Program.scena = pocetni.scena;
		// With tap controls and no theme yet, Taster finds no head, taps nothing and returns true.
		Assert.True(Program.Taster(new ConsoleKeyInfo('w', ConsoleKey.W, false, false, false)));

		Igra igra = Igra.Tema(1, kontrole: 1);
		var centar = new Vector3(400, 240);
		// The larger axis of the swipe decides: (10, -100) is down, (-100, -10) is left.
		igra.Dodir(centar, centar + new Vector3(10, -100));
		igra.Vrti(0.2f);
		Assert.Equal(SmerKretanja.Dole, igra.Smer);
		igra.Dodir(centar, centar + new Vector3(-100, -10));
		igra.Vrti(0.2f);
		Assert.Equal(SmerKretanja.Levo, igra.Smer);

		igra = Igra.Tema(1, kontrole: 2);
		Vector3 glava = igra.scena.NaEkranu(igra.scena.Polje(igra.Glava.x, igra.Glava.y).position);
		// A tap 60 px above the head turns up; one 60 px to its left turns left.
		igra.Dodir(glava + new Vector3(0, 60), glava + new Vector3(0, 60));
		Assert.Equal(SmerKretanja.Gore, igra.Smer);
		glava = igra.scena.NaEkranu(igra.scena.Polje(igra.Glava.x, igra.Glava.y).position);
		igra.Dodir(glava - new Vector3(60, 0), glava - new Vector3(60, 0));
		Assert.Equal(SmerKretanja.Levo, igra.Smer);
	}

	/// <summary>
	/// Escape, the pause button, and the app going to the background and back each open the pause
	/// dialog (index 5). Escape there does not resume. Closing the dialog starts a countdown, so
	/// the head waits through 1.25 s and has moved by 1.35 s.
	/// </summary>
	[Fact]
	public void PauzaEscapeomDugmetomIPovratkomUAplikacijuPaNastavak()
	{
		Igra igra = Igra.Tema(1);
		Action[] pauze = { () => igra.Kucni(KeyCode.Escape), () => igra.Dodirni("PauzaDugme"), () => { Motor.Pauza(true); Motor.Pauza(false); } };
		foreach (Action pauza in pauze)
		{
			pauza();
			var glava = igra.Glava;
			Assert.True(igra.scena.protok.dijalozi.dijalozi[5].activeSelf);
			igra.Vrti(1);
			igra.Kucni(KeyCode.Escape);
			igra.Vrti(1);
			Assert.Equal(glava, igra.Glava);
			Assert.True(KontrolaDijaloga.DijalogPrikazan);
			igra.scena.protok.dijalozi.UgasiDijalog();
			igra.Vrti(1.25f);
			Assert.Equal(glava, igra.Glava);
			igra.Vrti(0.1f);
			Assert.NotEqual(glava, igra.Glava);
		}
	}

	/// <summary>
	/// Pausing during the countdown, first after picking the theme and then after a revive, hides
	/// the countdown. Closing the dialog runs a full countdown again.
	/// </summary>
	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void PauzaZaVremeOdbrojavanjaIPosleOzivljavanjaCekaNastavak(int tema)
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(tema);
		igra.Vrti(0.5f);
		for (int put = 0; put < 2; put++)
		{
			if (put == 1)
			{
				igra.Ugrizi();
				igra.Dodirni("YesDugme");
				igra.Vrti(1.4f);
			}
			igra.Kucni(KeyCode.Escape);
			Assert.True(igra.scena.protok.dijalozi.dijalozi[5].activeSelf);
			Assert.False(igra.scena.protok.teme[tema].transform.GetChild(1).gameObject.activeSelf);
			var glava = igra.Glava;
			igra.Vrti(2);
			Assert.Equal(glava, igra.Glava);
			igra.scena.protok.dijalozi.UgasiDijalog();
			igra.Vrti(1.25f);
			Assert.Equal(glava, igra.Glava);
			igra.Vrti(0.1f);
			Assert.NotEqual(glava, igra.Glava);
		}
	}
}
