/// <summary>
/// One leaderboard row filled from a JSON record by ParseData: index becomes id, value becomes wave
/// and uid becomes userID. Players with no fb value get a generated name and the avatar marker "0".
/// </summary>
[System.Serializable]
public class ItemLeaderboard
{
    public string id;
    public string name_player;
    public int wave;
    public string url_avatar;
    public string userID;
    public void ParseData(JSONObject json)
    {
        id = json.GetField("index").str;
        wave = (int)json.GetField("value").i;
        userID = json.GetField("uid").i.ToString();
        if (json.GetField("fb").str == null || json.GetField("fb").str==string.Empty)
        {
            // Pads uid to six digits, so uid 42 gives User000042.
            name_player = "User" + string.Format("{0,6:000000}", (int)json.GetField("uid").i);
            url_avatar = "0";
        }
        else
        {
            name_player = json.GetField("name").str;
            url_avatar = "http://graph.facebook.com/" + json.GetField("fb").str + "/picture?width=100&height=100";
        }
    }
}
