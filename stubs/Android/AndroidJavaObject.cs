// Stand-in for the Android side (not Android): the activity behind UnityPlayer.currentActivity.
// It logs each call. GameStart, GameFinish and Quit are only logged; PlayAd plays no ad and
// reports it watched, sending OnAdPlayed to the object named AndroidInterface on the next frame as
// UnitySendMessage would; ContactUsControl answers the host's setting (off by default).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>host: what the activity answers to ContactUsControl.</summary>
        public static bool ContactUsControl { get; set; }

        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log($"[activity] {methodName}");
            if (methodName == "PlayAd")
                Engine.Post(() => GameObject.Find("AndroidInterface")?.SendMessage("OnAdPlayed"));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log($"[activity] {methodName}");
            if (methodName == "ContactUsControl" && typeof(T) == typeof(bool)) return (T)(object)ContactUsControl;
            throw new NotSupportedException($"{className}.{methodName} is not on the stand-in activity");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("currentActivity");
            throw new NotSupportedException($"static field {fieldName} is not on the stand-in");
        }
    }
}
