// Plain stand-in for Unity's engine (Debug, PlayerPrefs kept in a file, TextMesh, Renderer, SpriteRenderer, Animator):
// only what the game's scripts and example/ call.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			// Writes to standard error; Unity sends it to its console and log file.
			System.Console.Error.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> vrednosti = new Dictionary<string, int>();
		static string fajl;

		public static void Ucitaj(string putanja)
		{
			fajl = putanja;
			vrednosti.Clear();
			if (putanja != null && File.Exists(putanja))
			{
				foreach (string red in File.ReadAllLines(putanja))
				{
					int znak = red.LastIndexOf('=');
					vrednosti[red.Substring(0, znak)] = int.Parse(red.Substring(znak + 1));
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return vrednosti.TryGetValue(key, out int v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			vrednosti[key] = value;
			// Writes the file on every SetInt; Unity writes PlayerPrefs to disk on Save or on
			// quit.
			if (fajl != null)
			{
				File.WriteAllLines(fajl, vrednosti.Select(p => p.Key + "=" + p.Value));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Renderer : Component
	{
		public string sortingLayerName;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> vrednosti = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			vrednosti[name] = value;
		}

		public bool GetBool(string name)
		{
			return vrednosti.TryGetValue(name, out bool v) && v;
		}
	}
}
