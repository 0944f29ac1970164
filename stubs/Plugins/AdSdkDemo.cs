// Plain stand-in for the ad-mediation SDK: it shows no ad and the game goes on.
namespace Assets.Mediation_SDK.Demo
{
    public class AdSdkDemo
    {
        public static AdSdkDemo instance = new AdSdkDemo();

        public int interstitialRequests;

        public void ShowInterstitialAd()
        {
            interstitialRequests++;
        }
    }
}
