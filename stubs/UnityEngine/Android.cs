// Stand-in for Unity's Android player and the ad SDK behind its activity: no device here, so each call is printed.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();

        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) { return fieldName == "currentActivity" ? (T)(object)activity : default(T); }
    }

    public class AndroidJavaObject
    {
        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        /// <summary>
        /// Unlike Unity, which calls the Java static method, this prints the call and fakes a few
        /// replies; the switches read environment variables and default to 1.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "AdSwitch": return (T)(object)Switch("AD_SWITCH");
                case "HbSwitch": return (T)(object)Switch("HB_SWITCH");
                case "GetTheChannel": Send((string)args[0], "SetTheChannel", Environment.GetEnvironmentVariable("CHANNEL") ?? "local"); break;
                case "PlayAd": if ("video".Equals(args[0])) Send("AdController", "ShowVideoGetReturn", null); break;
                case "ExitGame": Application.Quit(); break;
            }
            return default(T);
        }

        static int Switch(string variable) { return int.TryParse(Environment.GetEnvironmentVariable(variable), out int value) ? value : 1; }

        // As UnitySendMessage does.
        static void Send(string objectName, string methodName, object value)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null) Debug.LogWarning("Android: no object " + objectName);
            else target.SendMessage(methodName, value);
        }
    }
}
