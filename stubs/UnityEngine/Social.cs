// Stand-in for Unity's social platform API (UnityEngine.SocialPlatforms and its GameCenter
// namespace). The game's scripts import these namespaces and call none of their members, so
// only the Game Center platform type is here.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}
