// Stand-in for the Facebook SDK for Unity (Facebook.Unity): plain sign-in. Init and login succeed
// with a local access token and app events are dropped (the game makes no graph calls; a graph
// result would carry no picture).
// Callbacks run on a later frame, as from the device.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public interface IGraphResult
    {
        Texture2D Texture { get; }
    }

    class LoginResult : ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class AppEventName
    {
        public const string AddedToCart = "fb_mobile_add_to_cart";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            Engine.NextFrame(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.NextFrame(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken { TokenString = "local-facebook-token", UserId = "100000000000001" };
                callback?.Invoke(new LoginResult());
            });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) { }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters) { }
    }
}
