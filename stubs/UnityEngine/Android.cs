// Stand-in for UnityEngine's Java bridge (AndroidJavaClass/AndroidJavaObject, the device): the locale from the machine's culture, any other call remembered and logged.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call the bridge does not answer itself (a share shows here), in order.</summary>
        public static readonly List<(string className, string member, object[] args)> Calls = new List<(string, string, object[])>();

        readonly string className;
        CultureInfo locale; // set when this stands for a java.util.Locale

        public AndroidJavaObject(string className, params object[] args) { this.className = className.Replace('/', '.'); }

        static AndroidJavaObject Locale(CultureInfo c) => new AndroidJavaObject("java.util.Locale") { locale = c };

        public void Call(string method, params object[] args) => Call<object>(method, args);
        public T Call<T>(string method, params object[] args)
        {
            if (locale != null && method == "getDisplayLanguage")
            {
                // The language's English name ("Chinese", "English"); the C locale counts as English.
                string lang = locale.Name == "" ? "en" : locale.TwoLetterISOLanguageName;
                return (T)(object)CultureInfo.GetCultureInfo(lang).EnglishName;
            }
            return Remember<T>(method, args);
        }

        public void CallStatic(string method, params object[] args) => CallStatic<object>(method, args);
        public T CallStatic<T>(string method, params object[] args)
        {
            if (className == "java.util.Locale" && method == "getDefault") return (T)(object)Locale(CultureInfo.CurrentCulture);
            return Remember<T>(method, args);
        }

        public T Get<T>(string field) => Remember<T>(field, new object[0]);
        public T GetStatic<T>(string field)
        {
            if (className == "java.util.Locale" && field == "US") return (T)(object)Locale(CultureInfo.GetCultureInfo("en-US"));
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return Remember<T>(field, new object[0]);
        }

        T Remember<T>(string member, object[] args)
        {
            Calls.Add((className, member, args));
            Debug.Log("Java " + className + "." + member + "(" + string.Join(", ", args) + ")");
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
