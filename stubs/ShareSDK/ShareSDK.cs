// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d), a sharing service that is not rebuilt: each
// ShowPlatformList is logged and answered at once through shareHandler as cancelled, or as failed when
// the content names an image file that is not there. Only a test's own call to
// ShareSDK.AnswerNextShareWithSuccess() makes the next one answer Success (once).
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }

    public enum PlatformType { WeChat = 22 }

    public static class ContentType
    {
        public const int Image = 2;
    }

    public class ShareContent
    {
        readonly Hashtable m_fields = new Hashtable();
        internal Hashtable Fields => m_fields;
        public void SetText(string text) => m_fields["text"] = text;
        public void SetImagePath(string imagePath) => m_fields["imagePath"] = imagePath;
        public void SetTitle(string title) => m_fields["title"] = title;
        public void SetTitleUrl(string titleUrl) => m_fields["titleUrl"] = titleUrl;
        public void SetSite(string site) => m_fields["site"] = site;
        public void SetSiteUrl(string siteUrl) => m_fields["siteUrl"] = siteUrl;
        public void SetUrl(string url) => m_fields["url"] = url;
        public void SetShareType(int shareType) => m_fields["type"] = shareType;
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;

        static bool s_answerSuccess;
        static int s_reqID;

        static ShareSDK() { EngineHost.Resetting += () => s_answerSuccess = false; }

        // Host control: the NEXT ShowPlatformList answers Success (once).
        public static void AnswerNextShareWithSuccess() { s_answerSuccess = true; }

        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            int reqID = ++s_reqID;
            string image = content?.Fields["imagePath"] as string;
            ResponseState state = image != null && !System.IO.File.Exists(image) ? ResponseState.Fail
                : s_answerSuccess ? ResponseState.Success : ResponseState.Cancel;
            s_answerSuccess = false;
            Debug.Log("ShareSDK ShowPlatformList: " + state + " " + (content?.Fields["text"] ?? ""));
            PlatformType type = platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.WeChat;
            shareHandler?.Invoke(reqID, state, type, new Hashtable());
            return reqID;
        }
    }
}
