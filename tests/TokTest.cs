/*
 * xUnit tests that build a scene with Igra, advance it by time with Vrti or by single frames with
 * Motor.Frejm, and assert which splash, screen, dialog, theme and control objects end up active.
 * Most tests run Vrti(2.5f) first so that the splash phase is over before anything is triggered.
 * Static fields such as prvoUlazenjeUIgru, upaliPocetni, temaBroj and DijalogPrikazan, plus
 * PlayerPrefs, carry state between scene loads.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Launch, screens, dialogs, theme choice and control scheme, and the layout helpers.
public class TokTest
{
	[Fact]
	public void PrvoPokretanjePokazeSplashPaPocetniEkranIBrojiPokretanja()
	{
		var igra = new Igra();
		KontrolaProtokaKrozEkrane p = igra.scena.protok;
		// At 0.1 s the splash and loader are still up and the start screen is not. After Vrti(2)
		// they have given way to music and screen 0, and the session counter has reached 1.
		igra.Vrti(0.1f);
		Assert.True(p.splash.activeSelf && p.loader.activeSelf);
		Assert.False(p.ekrani.ekrani[0].activeSelf);
		igra.Vrti(2);
		Assert.False(p.splash.activeSelf || p.loader.activeSelf);
		Assert.True(p.Muzika.activeSelf && p.ekrani.ekrani[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Sesija"));
		Assert.False(p.dijalozi.dijalozi[0].activeSelf);
	}

	[Fact]
	public void CetvrtoPokretanjeOtvaraRateDijalogKojiSeZatvara()
	{
		// GetTempFileName creates the file and Delete removes it, so the first Ucitaj starts from
		// a path with no saved data.
		string fajl = Path.GetTempFileName();
		File.Delete(fajl);
		try
		{
			// All four launches share one prefs file, so the session count builds up. Only the
			// fourth launch shows dialog 0, the rate dialog.
			for (int pokretanje = 1; pokretanje <= 4; pokretanje++)
			{
				var igra = new Igra();
				PlayerPrefs.Ucitaj(fajl);
				igra.Vrti(2.5f);
				Assert.Equal(pokretanje == 4, igra.scena.protok.dijalozi.dijalozi[0].activeSelf);
				// This static is set back to true so that the next new Igra behaves as a first
				// entry again.
				KontrolaProtokaKrozEkrane.prvoUlazenjeUIgru = true;
			}
			Assert.True(KontrolaDijaloga.DijalogPrikazan);
			GameObject.Find("Dijalozi").GetComponent<KontrolaDijaloga>().UgasiDijalog();
			Assert.False(GameObject.Find("RateDijalog") != null || KontrolaDijaloga.DijalogPrikazan);
		}
		finally
		{
			File.Delete(fajl);
		}
	}

	[Fact]
	public void KasnijeUcitavanjeScenePokazePocetniEkranIliPokreneIgru()
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		// This reloads the scene within the same run. One frame is enough to reach the start
		// screen with no splash, and the session count stays at 1.
		Scena ponovo = Scena.Ucitaj();
		Motor.Frejm(Igra.Frejm);
		Assert.False(ponovo.protok.splash.activeSelf);
		Assert.True(ponovo.protok.ekrani.ekrani[0].activeSelf && ponovo.protok.Muzika.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Sesija"));

		// With upaliPocetni false and temaBroj 2, the reload skips the start screen and starts
		// theme 2 with its controls.
		KontrolaProtokaKrozEkrane.upaliPocetni = false;
		PocetniEkran.temaBroj = 2;
		ponovo = Scena.Ucitaj();
		Motor.Frejm(Igra.Frejm);
		Assert.True(ponovo.protok.teme[2].activeSelf && ponovo.protok.kontroleSve.activeSelf);
		Assert.False(ponovo.protok.ekrani.ekrani[0].activeSelf);
	}

	[Fact]
	public void SvakiEkranSePrikazujeSam()
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		// The message order matches screen indices 0 to 5, so screen e must be active exactly when
		// e equals i.
		string[] pozivi = { "UpaliPocetniEkran", "UpaliSettingsEkran", "UpaliShopEkran", "UpaliReviveEkran", "UpaliKrajEkran", "UpaliJezikEkran" };
		for (int i = 0; i < pozivi.Length; i++)
		{
			// Controls are switched back on before each message. This makes the check below show
			// which screen hid them: only the revive screen, index 3.
			igra.scena.protok.kontroleSve.SetActive(true);
			GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage(pozivi[i]);
			for (int e = 0; e < 6; e++)
			{
				Assert.Equal(e == i, igra.scena.protok.ekrani.ekrani[e].activeSelf);
			}
			Assert.Equal(i != 3, igra.scena.protok.kontroleSve.activeSelf);
		}
	}

	[Fact]
	public void SvakiDijalogSePrikazujeIZatvara()
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		KontrolaDijaloga dijalozi = igra.scena.protok.dijalozi;
		(string poziv, int dijalog)[] pozivi =
		{
			("UpaliRateDijalog", 0), ("UpaliRate2Dijalog", 1), ("UpaliDailyDijalog", 2), ("UpaliConfirmDijalog", 3),
			("UpaliNotEnoughtDijalog", 4), ("UpaliPauzaDijalog", 5), ("UpaliCredits", 7)
		};
		// Each dialog must set DijalogPrikazan when opened, and UgasiDijalog must clear it along
		// with the dialog object.
		foreach (var (poziv, dijalog) in pozivi)
		{
			GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage(poziv);
			Assert.True(dijalozi.dijalozi[dijalog].activeSelf && KontrolaDijaloga.DijalogPrikazan);
			dijalozi.UgasiDijalog();
			Assert.False(dijalozi.dijalozi[dijalog].activeSelf || KontrolaDijaloga.DijalogPrikazan);
		}
	}

	[Fact]
	public void IzabranaTemaSePokrece()
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		KontrolaProtokaKrozEkrane p = igra.scena.protok;
		// Picking theme 2 turns off music and every screen, shows the controls and only teme[2],
		// and logs exactly one event.
		p.ekrani.ekrani[0].GetComponent<PocetniEkran>().IzaberiTemu(2);
		Assert.False(p.Muzika.activeSelf || Array.Exists(p.ekrani.ekrani, e => e.activeSelf));
		Assert.True(p.kontroleSve.activeSelf);
		Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(p.teme, t => t.activeSelf));
		Assert.Equal(new[] { "PokreceTemu2" }, Zapisnik.Sve("dogadjaj"));
	}

	[Theory]
	[InlineData(0, "Dugmici")]
	[InlineData(1, "Svajp")]
	[InlineData(2, "Tap")]
	public void SacuvanTipKontroleSeUkljuci(int tip, string ime)
	{
		var igra = new Igra();
		// The control type is saved before the scene runs. Type 0 gives Dugmici, 1 gives Svajp, 2
		// gives Tap, and only that object exists.
		PlayerPrefs.SetInt("tipKontrola", tip);
		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(1);
		Motor.Frejm(Igra.Frejm);
		foreach (string kontrola in new[] { "Dugmici", "Svajp", "Tap" })
		{
			Assert.Equal(kontrola == ime, GameObject.Find(kontrola) != null);
		}
	}

	[Fact]
	public void PomocniciRasporedaPomerajuObjekte()
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(1);
		Motor.Frejm(Igra.Frejm);
		Assert.Equal(5, GameObject.Find("PauzaDugme").transform.position.x, 3);
		// The four buttons are evenly spaced from -4.3 to 4.3, a step of 8.6/3 ≈ 2.867, so -4.3 +
		// 2.867 = -1.433. Values are rounded to 3 decimals before comparing.
		Assert.Equal(new[] { -4.3f, -1.433f, 1.433f, 4.3f }, Array.ConvertAll(new[] { "Levo", "Dole", "Gore", "Desno" }, ime => (float)Math.Round(GameObject.Find(ime).transform.position.x, 3)));
		Igra.Tema(1, kontrole: 1);
		Assert.Equal(-5, GameObject.Find("Svajp").transform.position.x, 3);
		Igra.Tema(1, kontrole: 2);
		Assert.Equal(-5, GameObject.Find("Tap").transform.position.x, 3);
	}

	[Theory]
	[InlineData(1, 0.0568626f, -0.3810015f, 37.3f)]
	[InlineData(2, 0.03785868f, -0.3810015f, 37.3f)]
	[InlineData(3, 0.03785868f, -0.476f, 46.87f)]
	public void CoinsHolderSePodesavaZaStanje(int stanje, float skala, float levo, float pozadina)
	{
		var igra = new Igra();
		igra.Vrti(2.5f);
		GameObject.Find("KontrolaProtokaKrozEkrane").SendMessage("UpaliShopEkran");
		Transform holder = GameObject.Find("CoinsHolder").transform;
		// The state number picks the scale of child 0, the x of child 1/0 and the background scale
		// of child 1/2.
		holder.GetComponent<CoinsHolderSkripta>().PodesiDugme(stanje);
		Assert.Equal(skala, holder.GetChild(0).localScale.x);
		Assert.Equal(levo, holder.GetChild(1).GetChild(0).localPosition.x);
		Assert.Equal(pozadina, holder.GetChild(1).GetChild(2).localScale.x);
	}

	[Fact]
	public void LayerForParticleIOdbrojavanje()
	{
		var igra = new Igra();
		var cestice = new GameObject("Cestice");
		// The Renderer is added before LayerForParticle, so one frame gives the component a
		// renderer to copy its layer name and order into.
		cestice.AddComponent<Renderer>();
		LayerForParticle sloj = cestice.AddComponent<LayerForParticle>();
		sloj.layer = "Igra";
		sloj.red_broj = 4;
		Motor.Frejm(Igra.Frejm);
		Assert.Equal("Igra", cestice.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(4, cestice.GetComponent<Renderer>().sortingOrder);

		igra.Vrti(2.5f);
		igra.scena.pocetni.IzaberiTemu(1);
		Motor.Frejm(Igra.Frejm);
		GameObject odbrojavanje = GameObject.Find("Odbrojavanje");
		odbrojavanje.GetComponent<Odbrojavanje>().UgasiSe();
		Assert.False(odbrojavanje.activeSelf);
	}
}
