// Stand-in for the GameSparks SDK's responses (GameSparks.Api.Responses): what the in-process
// server (GSServer) answers to a request.
using GameSparks.Core;
using Newtonsoft.Json.Linq;

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        public GSData Errors { get; internal set; }

        public GSData ScriptData { get; internal set; }

        public bool HasErrors
        {
            get { return Errors != null; }
        }

        internal void Fill(JObject scriptData, JObject errors)
        {
            if (errors != null)
            {
                Errors = new GSData(errors);
            }
            else if (scriptData != null)
            {
                ScriptData = new GSData(scriptData);
            }
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public string DisplayName { get; internal set; }

        public bool? NewPlayer { get; internal set; }

        public string UserId { get; internal set; }
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public long? Currency1 { get; internal set; }

        public long? Currency2 { get; internal set; }
    }

    public class PushRegistrationResponse : GSTypedResponse
    {
    }

    public class BuyVirtualGoodResponse : GSTypedResponse
    {
        public long? Currency1Added { get; internal set; }
    }
}
