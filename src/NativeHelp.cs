/*
 * Forwards camera, album and interstitial ad requests to NativeInterface and turns the native
 * replies, which arrive as string-argument calls on this component, into calls of static Action
 * fields. Each reply invokes its action without a null check, so a handler has to be assigned
 * before the native side answers.
 */
using UnityEngine;

public class NativeHelp : MonoBehaviour {
    public static System.Action<string> OnGetPhoto;
    public static System.Action OnNoAdAction = null;
    public static System.Action OnReceiveAdAction = null;
    public static System.Action OnCloseAdAction = null;

    public static void OpenCamera()
    {
        NativeInterface.OpenCamera();
    }
    public static void OpenAlbum()
    {
        NativeInterface.OpenLocalAlbum();
    }
    public static void ShowInterstitialAd()
    {
        NativeInterface.ShowInterstitialAd();
    }

    public void Photo(string photo)
    {
        Debug.Log("onget photo:" + photo);
        // The photo string from the native side is logged and passed on unchanged.
        OnGetPhoto(photo);
    }

    //关闭事件的回调.
    public void OnCloseAd(string str) {
        OnCloseAdAction();
    }

    //收到广告的回调.
    public void OnReceiveAd(string str) {
        OnReceiveAdAction();
    }

    //没有广告的回调.
    public void OnNoAd(string str) {
        OnNoAdAction();
    }

    
}
