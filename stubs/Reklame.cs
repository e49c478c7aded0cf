// Plain stand-in for the ad network (rewarded video, interstitial) and the analytics service: records what it was asked in Zapisnik.
using System;

public static class Reklame
{
	public static void PustiVideo(Action<bool> odgledano)
	{
		Zapisnik.Zapisi("reklama", "video");
		odgledano(true);
	}

	public static void SkloniInterstitial()
	{
		Zapisnik.Zapisi("reklama", "interstitial zatvoren");
	}
}

public static class Analitika
{
	public static void LogujDogadjaj(string dogadjaj)
	{
		Zapisnik.Zapisi("dogadjaj", dogadjaj);
	}
}
