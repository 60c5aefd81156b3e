// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): no device token is issued, and a
// push message arrives only when the host delivers one with FirebaseMessaging.Deliver.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>A push message arrives on the next frame: its data carries the target to open, the target's
        /// data and the text to show, under the keys "target", "data" and "text".</summary>
        public static void Deliver(string target, string data, string text)
        {
            var message = new FirebaseMessage
            {
                From = "/topics/all",
                Data = new Dictionary<string, string> { ["target"] = target, ["data"] = data, ["text"] = text }
            };
            UnityEngine.Engine.NextFrame(() => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message)));
        }
    }
}
