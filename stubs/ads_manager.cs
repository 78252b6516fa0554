// Stand-in for the ad service: prints a line where an ad would show.
using System;

public class ads_manager
{
    public static ads_manager Instance = new ads_manager();

    public void show_banner() => Console.WriteLine("banner ad");

    public void show_inter() => Console.WriteLine("interstitial ad");
}
