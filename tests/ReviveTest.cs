/*
 * These tests drive whole games through Igra. A snake bites itself, the revive screen is answered
 * by tap or Escape, and the ads, sounds, screens, achievements and coins recorded in Zapisnik and
 * PlayerPrefs are checked.
 */
using UnityEngine;
using Xunit;

// The revive screen, achievements and coins.
public class ReviveTest
{
	[Fact]
	public void DaPustiReklamuIOzivljavaZmijuKojaSeVratiPaNastavi()
	{
		Igra igra = Igra.Tema(1);
		igra.Pojedi(2, deo => deo == TipParceta.Hrana);
		igra.Ugrizi();
		Assert.True(igra.scena.protok.ekrani.ekrani[3].activeSelf);
		var smrt = igra.Glava;
		Vector3 da = igra.scena.NaEkranu(GameObject.Find("YesDugme").transform.position);
		Animator animator = GameObject.Find("YesDugme").GetComponent<Animator>();
		Input.Dodirni(da);
		Motor.Frejm(Igra.Frejm);
		// Kliknuo is set while the touch is down and cleared once it lifts.
		Assert.True(animator.GetBool("Kliknuo"));
		Input.Podigni(da);
		Motor.Frejm(Igra.Frejm);
		Assert.False(animator.GetBool("Kliknuo"));
		Assert.Equal(new[] { "video" }, Zapisnik.Sve("reklama"));
		Assert.False(igra.scena.protok.ekrani.ekrani[3].activeSelf);
		Assert.True(igra.scena.protok.kontroleSve.activeSelf);
		Assert.Equal("Zvuk3", Zapisnik.Sve("zvuk")[^1]);
		// The revived head shows elsewhere within 1.4 s, holds still for the next 1.1 s, and moves
		// again within 0.3 s more.
		igra.Vrti(1.4f);
		var vracena = igra.Glava;
		Assert.NotEqual(smrt, vracena);
		igra.Vrti(1.1f);
		Assert.Equal(vracena, igra.Glava);
		igra.Vrti(0.3f);
		Assert.NotEqual(vracena, igra.Glava);
	}

	[Fact]
	public void NeIliEscapeOtvaraKrajEkranAEscapeSaReklamomJeSklanja()
	{
		Igra igra = Igra.Tema(1);
		igra.Ugrizi();
		igra.Dodirni("NoDugme");
		Assert.True(igra.scena.protok.ekrani.ekrani[4].activeSelf);
		Assert.False(KontrolaDijaloga.DijalogPrikazan);

		igra = Igra.Tema(1);
		igra.Ugrizi();
		// With this flag set, the first Escape only clears it and leaves revive open; the second
		// goes to the end screen, and no video plays.
		Komunikacija.Chartboost = true;
		igra.Kucni(KeyCode.Escape);
		Assert.False(Komunikacija.Chartboost);
		Assert.True(igra.scena.protok.ekrani.ekrani[3].activeSelf);
		igra.Kucni(KeyCode.Escape);
		Assert.True(igra.scena.protok.ekrani.ekrani[4].activeSelf);
		Assert.Empty(Zapisnik.Sve("reklama").FindAll(r => r == "video"));
	}

	[Fact]
	public void DesetaHranaOtkljucavaDostignuceINovciSeCuvaju()
	{
		Igra igra = Igra.Tema(1);
		PlayerPrefs.SetInt("Coins", 40);
		igra.Pojedi(9, deo => deo == TipParceta.Hrana);
		Assert.Empty(Zapisnik.Sve("dostignuce"));
		igra.Pojedi(1, deo => deo == TipParceta.Hrana);
		Assert.Equal(new[] { "DostigaoVelicinu10" }, Zapisnik.Sve("dostignuce"));
		// The preset 40 plus one coin for each of the ten foods.
		Assert.Equal(50, igra.Novcici);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(11)]
	public void ExpertOzivljenPosleDuzegIliKracegRepaZadrziDuzinu(int seme)
	{
		Igra igra = Igra.Tema(3, seme);
		igra.Pojedi(5, deo => deo == TipParceta.Hrana);
		// One special food: seed 3 gives a longer tail and seed 11 a shorter one, as in
		// TablaTest's cases.
		igra.Pojedi(1, deo => deo > TipParceta.Hrana && deo <= TipParceta.HranaSpec3Levo);
		igra.Vrti(0.3f);
		igra.Ugrizi();
		igra.Dodirni("YesDugme");
		igra.Vrti(2.8f);
		int duzina = igra.Duzina;
		// Length is checked every 0.2 s for 2.4 s.
		for (int korak = 0; korak < 12; korak++)
		{
			igra.Vrti(0.2f);
			Assert.Equal(duzina, igra.Duzina);
		}
	}
}
