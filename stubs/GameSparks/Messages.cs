// Stand-in for the GameSparks SDK's pushed messages (GameSparks.Api.Messages). The in-process
// server ends no session and keeps no leaderboard, so these messages never arrive.
using System;

namespace GameSparks.Api.Messages
{
    public class NewHighScoreMessage
    {
        public static Action<NewHighScoreMessage> Listener;
    }

    public class SessionTerminatedMessage
    {
        public static Action<SessionTerminatedMessage> Listener;
    }
}
