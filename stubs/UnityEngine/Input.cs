// Plain stand-in for Unity's engine (Input, Touch, TouchPhase, KeyCode, Screen): input that the host feeds in each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		RightArrow,
		LeftArrow,
		UpArrow,
		DownArrow
	}

	public enum TouchPhase
	{
		Began,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector3 position;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 and writable here; Unity's are read-only and follow the display.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public static class Input
	{
		static HashSet<KeyCode> drzani = new HashSet<KeyCode>();
		static HashSet<KeyCode> pusteni = new HashSet<KeyCode>();
		static List<Touch> dodiri = new List<Touch>();
		static bool misDole, misGore;

		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) => drzani.Contains(key);

		public static bool GetKeyUp(KeyCode key) => pusteni.Contains(key);

		/// <summary>
		/// Only button 0 ever reports a press here; Unity also tracks buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && misDole;

		public static bool GetMouseButtonUp(int button) => button == 0 && misGore;

		public static int touchCount => dodiri.Count;

		public static Touch GetTouch(int index) => dodiri[index];

		public static void PritisniTaster(KeyCode taster)
		{
			drzani.Add(taster);
		}

		public static void PustiTaster(KeyCode taster)
		{
			drzani.Remove(taster);
			pusteni.Add(taster);
		}

		public static void Dodirni(Vector3 tacka)
		{
			mousePosition = tacka;
			misDole = true;
			dodiri.Add(new Touch { phase = TouchPhase.Began, position = tacka });
		}

		public static void Podigni(Vector3 tacka)
		{
			mousePosition = tacka;
			misGore = true;
			dodiri.Add(new Touch { phase = TouchPhase.Ended, position = tacka });
		}

		internal static void PosleFrejma()
		{
			pusteni.Clear();
			dodiri.Clear();
			misDole = false;
			misGore = false;
		}
	}
}
