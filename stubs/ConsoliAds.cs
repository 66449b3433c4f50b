// Stand-in for the ConsoliAds ad SDK: no ad is shown or logged anywhere; each call prints one line
// that names it and its argument.
using System;

// The scripts import this namespace; it exists for another assembly only while a type stands in it.
namespace ConsoliDLL
{
	class Marker
	{
	}
}

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public void ShowBanner(int index)
	{
		Console.WriteLine("ConsoliAds ShowBanner " + index);
	}

	public void HideBanner()
	{
		Console.WriteLine("ConsoliAds HideBanner");
	}

	public void ShowInterstitial(int index)
	{
		Console.WriteLine("ConsoliAds ShowInterstitial " + index);
	}

	public void LogScreen(string screen)
	{
		Console.WriteLine("ConsoliAds LogScreen " + screen);
	}
}
