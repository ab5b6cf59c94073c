// Stand-in for the Android side of Unity (UnityEngine.AndroidJavaClass/AndroidJavaObject) and the Java
// activity behind it: each call is logged; the ad service has no ad (answers OnNoAd), and the photo
// album/camera answer Photo(path) with the file named by ALBUM_PHOTO, or nothing when it is unset.
// Answers go, as UnitySendMessage does, to the object tagged "NativeTag", at the start of the next frame.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal const string NativeTag = "NativeTag";
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android call: " + methodName);
            switch (methodName)
            {
                case "ShowInterstitialAd":
                    EngineHost.QueueNativeMessage(NativeTag, "OnNoAd", "");
                    break;
                case "OpenAlbum":
                case "OpenCamera":
                    string photo = Environment.GetEnvironmentVariable("ALBUM_PHOTO");
                    if (!string.IsNullOrEmpty(photo)) EngineHost.QueueNativeMessage(NativeTag, "Photo", photo);
                    break;
            }
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
