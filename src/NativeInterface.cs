/*
 * Calls a named method with no arguments on the current Android activity, reached through
 * UnityPlayer.currentActivity over JNI. Each public method maps to one Java method name.
 */
using UnityEngine;

public class NativeInterface{
    private static void callAndroidApi(string apiName, params System.Object[] args)
    {
        // The using blocks release the JNI references after every call; AndroidJavaClass only
        // works in an Android build.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call(apiName, args);
            }
        }
    }

    public static void OpenLocalAlbum()
    {
        callAndroidApi("OpenAlbum");
    }


    public static void OpenCamera()
    { 
        callAndroidApi("OpenCamera"); 
    }

    public static void ShowInterstitialAd()
    {
        callAndroidApi("ShowInterstitialAd");
    }
}
