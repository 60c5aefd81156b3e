// Stand-in for the device's Java bridge: the activity's intent has no extras and no other app is
// installed (getLaunchIntentForPackage gives null) unless a test installs one.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string kind;
        public static readonly System.Collections.Generic.HashSet<string> installed = new System.Collections.Generic.HashSet<string>();
        public AndroidJavaObject(string kind, params object[] args) { this.kind = kind; }
        public T Call<T>(string method, params object[] args)
        {
            object r = null;
            switch (method)
            {
                case "getIntent": r = new AndroidJavaObject("intent"); break;
                case "getExtras": r = new AndroidJavaObject("extras"); break;
                case "getPackageManager": r = new AndroidJavaObject("packageManager"); break;
                case "getLaunchIntentForPackage": r = installed.Contains((string)args[0]) ? new AndroidJavaObject("intent") : null; break;
                case "hasExtra": r = false; break;
            }
            return r is T t ? t : default;
        }
        public void Call(string method, params object[] args) { }
        public T GetStatic<T>(string field) => field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("activity") : default;
        public T CallStatic<T>(string method, params object[] args) => default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
