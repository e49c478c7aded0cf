// Plain stand-in for Unity's engine: the host's part (load a scene, run one frame, pause or resume the application),
// the frame clock (Time), script life and coroutines (WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Motor
	{
		internal static double vreme;
		internal static bool ucitavanje;
		internal static List<MonoBehaviour> skripte = new List<MonoBehaviour>();
		static List<Korutina> korutine = new List<Korutina>();

		class Korutina
		{
			public MonoBehaviour vlasnik;
			public string ime;
			public IEnumerator tok;
			public double budjenje;
			public bool gotova;
		}

		public static void UcitajScenu(Action gradi)
		{
			foreach (MonoBehaviour skripta in skripte.ToArray())
			{
				if (skripta.Aktivna)
				{
					skripta.Iskljuci();
				}
			}
			GameObject.scena.Clear();
			skripte.Clear();
			korutine.Clear();
			ucitavanje = true;
			try
			{
				gradi();
			}
			finally
			{
				ucitavanje = false;
			}
			foreach (MonoBehaviour skripta in skripte.ToArray())
			{
				if (skripta.Aktivna)
				{
					skripta.Ukljuci();
				}
			}
		}

		public static void Frejm(float sekunde)
		{
			vreme += sekunde;
			MonoBehaviour[] sve = skripte.ToArray();
			foreach (MonoBehaviour skripta in sve)
			{
				if (skripta.Aktivna && !skripta.zapoceto)
				{
					skripta.zapoceto = true;
					skripta.Pozovi("Start", new object[0], out _);
				}
			}
			foreach (MonoBehaviour skripta in sve)
			{
				if (skripta.Aktivna && skripta.zapoceto)
				{
					skripta.Pozovi("Update", new object[0], out _);
				}
			}
			foreach (Korutina k in korutine.ToArray())
			{
				if (!k.gotova && vreme >= k.budjenje)
				{
					Korak(k);
				}
			}
			Input.PosleFrejma();
		}

		public static void Pauza(bool pauzirano)
		{
			foreach (MonoBehaviour skripta in skripte.ToArray())
			{
				if (skripta.Aktivna)
				{
					skripta.Pozovi("OnApplicationPause", new object[] { pauzirano }, out _);
				}
			}
		}

		internal static void Pokreni(MonoBehaviour vlasnik, string ime, IEnumerator tok)
		{
			if (tok != null)
			{
				var k = new Korutina { vlasnik = vlasnik, ime = ime, tok = tok };
				korutine.Add(k);
				Korak(k);
			}
		}

		static void Korak(Korutina k)
		{
			if (!k.tok.MoveNext() || k.gotova)
			{
				k.gotova = true;
				korutine.Remove(k);
				return;
			}
			// Any yield other than WaitForSeconds, null included, waits zero seconds, so a
			// coroutine started in Update resumes in that same frame's pass. Unity resumes it
			// after the next Update and runs a yielded IEnumerator as a nested coroutine.
			k.budjenje = vreme + (k.tok.Current is WaitForSeconds cekanje ? cekanje.sekunde : 0);
		}

		internal static void Zaustavi(MonoBehaviour vlasnik, string ime)
		{
			foreach (Korutina k in korutine.ToArray())
			{
				if (k.vlasnik == vlasnik && (ime == null || k.ime == ime))
				{
					k.gotova = true;
					korutine.Remove(k);
				}
			}
		}
	}

	public static class Time
	{
		public static float time => (float)Motor.vreme;
	}

	public class WaitForSeconds
	{
		internal double sekunde;

		public WaitForSeconds(float seconds)
		{
			sekunde = seconds;
		}
	}
}
