// Stand-in for the ad service: counts and prints each ad request; no ad is shown.
using System;

public class AdsHandler
{
    public static AdsHandler Instance = new AdsHandler();

    public int Requests;

    public void LoadAd()
    {
        Requests++;
        Console.WriteLine("Ad requested (" + Requests + ")");
    }
}
