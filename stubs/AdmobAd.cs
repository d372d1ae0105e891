// Stand-in for the ad plug-in: no ad service is reached; asking for an interstitial only says so.
public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance() => instance;

    public void LoadInterstitialAd() => System.Console.WriteLine("ad: interstitial requested");
}
