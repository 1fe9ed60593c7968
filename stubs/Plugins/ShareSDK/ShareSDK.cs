// Replacement for the ShareSDK plugin (cn.sharesdk.unity3d): a share stand-in. A share is sent nowhere:
// it is printed and completes at once as a success.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Facebook, Twitter }

    public enum ContentType { News }

    public enum MenuArrowDirection { Up }

    public enum ResponseState { Success, Fail, Cancel }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void setCallbackObjectName(string objectName) { EngineHost.Print("share: callback object " + objectName); }

        public static void open(string appKey) { EngineHost.Print("share: open"); }

        public static void setPlatformConfig(PlatformType type, Hashtable config) { EngineHost.Print("share: configure " + type); }

        /// <summary>
        /// Shows no menu and shares nothing: the callback gets Success at once for the first
        /// platform. The real ShareSDK opens a menu and reports the user's result later.
        /// </summary>
        public static void showShareMenu(PlatformType[] platforms, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent callback)
        {
            PlatformType platform = platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.Facebook;
            EngineHost.Print("share: " + platform + " " + MiniJSON.jsonEncode(content));
            if (callback != null) callback(ResponseState.Success, platform, new Hashtable(), null, true);
        }
    }
}
