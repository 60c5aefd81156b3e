/*
 * Serializable data holder that ParseData fills from the JSON fields id, name, des and type.
 */
using UnityEngine;
[System.Serializable]
public class ModelDetailInventory
{
    public int id;
    public string name;
    public string des;
    public string type;
    public void ParseData(JSONObject json)
    {
        id = (int)json.GetField("id").i;
        name = json.GetField("name").str;
        des = json.GetField("des").str;
        type = json.GetField("type").str;
    }
}
