// Plain stand-in for Unity's engine calls to the device and services (AudioSource, Handheld, Application, Social):
// each records what it was asked in Zapisnik.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Zapisnik.Zapisi("zvuk", name);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Zapisnik.Zapisi("vibracija", Time.time.ToString());
		}
	}

	public static class Application
	{
		public static void CaptureScreenshot(string filename)
		{
			Zapisnik.Zapisi("screenshot", filename);
		}
	}

	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Zapisnik.Zapisi("dostignuce", achievementID);
			callback(true);
		}
	}
}
