/*
 * Starts the Google Mobile Ads SDK on Android through one shared instance. Initialize gets the
 * current Unity activity from the UnityPlayer Java class over JNI. It then calls the static Java
 * MobileAds.initialize with that activity and the app ID. The private constructor leaves Instance
 * as the only way to reach the client.
 */
using GoogleMobileAds.Common;
using UnityEngine;


namespace GoogleMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        private MobileAdsClient() { }

        private static MobileAdsClient instance = new MobileAdsClient();
        public static MobileAdsClient Instance
        {
            get
            {
                return instance;
            }
        }

        public void Initialize(string appId)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity =
                playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass mobileAdsClass = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            mobileAdsClass.CallStatic("initialize", activity, appId);
        }
    }

}
