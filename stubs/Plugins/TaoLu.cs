// Stand-in for the TaoLu plug-in (ads, rating and cross-promotion service): prints each call and grants
// nothing. What the service hands back reaches the game only as the host's calls on the GameManager
// object (OnRewardedFromTaoLu, OnGainedFromTaoLu, Share).
using System;

public static class TaoLu
{
    public static void Gain() { Console.WriteLine("TaoLu: Gain"); }
    public static void Rate() { Console.WriteLine("TaoLu: Rate"); }
    public static void Reward() { Console.WriteLine("TaoLu: Reward"); }
    public static void Share() { Console.WriteLine("TaoLu: Share"); }
    public static void Earn() { Console.WriteLine("TaoLu: Earn"); }
    public static void ShowInterstitial() { Console.WriteLine("TaoLu: ShowInterstitial"); }
}
