// Plain stand-in for the ConsoliAds ad SDK: an ad service, so it logs each call and shows no ad.
using UnityEngine;

public static class ConsoliGSSUtills
{
    public static void logScreen(string screen) { Engine.Log("analytics: " + screen); }
    public static void hideBanner() { Engine.Log("ad: banner hidden"); }
    public static void showAd(int placement) { Engine.Log("ad: placement " + placement + " asked, no ad shown"); }
}

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    // The app's store page.
    public string rateUsURL = "market://details?id=com.example.robot.car.game";
    public string RateUsURL() { return rateUsURL; }
}
