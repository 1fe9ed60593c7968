// Stand-in for UnityEngine (Unity 4): Debug (prints through EngineHost), Social / Game Center
// (a local user who is not signed in) and AndroidJavaClass (no device: calls are printed).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { EngineHost.Print("WARNING: " + message); }
        public static void LogError(object message) { EngineHost.Print("ERROR: " + message); }
        public static void LogException(Exception exception) { EngineHost.Print("EXCEPTION: " + exception); }
    }

    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { EngineHost.Print("Social: Game Center is not available"); callback(false); }
        }
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            EngineHost.Print("Social.ReportProgress " + achievementID + " " + progress + ": not signed in");
            if (callback != null) callback(false);
        }
        public static void ShowAchievementsUI() { EngineHost.Print("Social.ShowAchievementsUI: not signed in"); }
    }

    public sealed class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            EngineHost.Print("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + "): no Android device");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// This ILocalUser declares only Authenticate. Unity's interface also has authenticated,
    /// friends, underage and LoadFriends, and it extends IUserProfile.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
