// Records what the stand-ins for outside services (speaker, vibration motor, screenshot, achievements, ads, analytics)
// were asked, for example/ and the tests to see.
using System.Collections.Generic;

public static class Zapisnik
{
	static Dictionary<string, List<string>> zapisi = new Dictionary<string, List<string>>();

	internal static void Zapisi(string vrsta, string sta)
	{
		if (!zapisi.ContainsKey(vrsta))
		{
			zapisi[vrsta] = new List<string>();
		}
		zapisi[vrsta].Add(sta);
	}

	public static List<string> Sve(string vrsta)
	{
		return zapisi.TryGetValue(vrsta, out List<string> lista) ? lista : new List<string>();
	}

	public static void Obrisi()
	{
		zapisi.Clear();
	}
}
