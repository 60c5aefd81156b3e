// Stand-in for Firebase Analytics (Firebase.Analytics): events are logged nowhere.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static void LogEvent(string name) { }
        public static void LogEvent(string name, string parameterName, string parameterValue) { }
        public static void LogEvent(string name, string parameterName, int parameterValue) { }
        public static void LogEvent(string name, string parameterName, double parameterValue) { }
    }
}
