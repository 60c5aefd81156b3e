// Stand-in for the GameSparks SDK's entry point (GameSparks.Core.GS): the in-process server is
// always available, so a handler added to GameSparksAvailable is told so on the next frame.
using System;

namespace GameSparks.Core
{
    public static class GS
    {
        public static event Action<bool> GameSparksAvailable
        {
            add
            {
                Action<bool> handler = value;
                UnityEngine.Engine.NextFrame(() => handler(true));
            }
            remove
            {
            }
        }
    }
}
