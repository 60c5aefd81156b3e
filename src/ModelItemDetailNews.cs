/*
 * Copies one news entry's fields from JSON. Most fields are read directly, while version,
 * time_event and start_time fall back to "0", 0 and 0 when absent.
 */
using UnityEngine;
[System.Serializable]
public class ModelItemDetailNews
{
    public int _id;
    public string title;
    public string btn;
	public string type;
	public string content;
    public string target;
    public string url;
    public string url_img;
	public int addGold;
	public int addGem;
    public int addAuto;
	public string addObject;
    public long time_event;
    public long start_time;
    public string version;

	/// <summary>
	/// Only the last three fields are checked with HasField, so every other key read here must be
	/// present in the JSON.
	/// </summary>
	public void ParseData(JSONObject json)
	{
        // Integer fields take the JSON long value cast to int, whereas time_event and start_time
        // below stay long.
        _id = (int)json.GetField("_id").i;
        title = json.GetField("title").str;
        btn = json.GetField("btn").str;
        type = json.GetField("type").str;
        content = json.GetField("content").str;
        target = json.GetField("target").str;
        url = json.GetField("url").str;
        addGold = (int)json.GetField("addGold").i;
        addGem = (int)json.GetField("addGem").i;
        addAuto = (int)json.GetField("addAuto").i;
        addObject = json.GetField("addObject").str;
        if (json.HasField("version")) version = json.GetField("version").str;
        else version = "0";
        if (json.HasField("time_event")) time_event = json.GetField("time_event").i;
        else time_event = 0;
        if (json.HasField("start_time")) start_time = json.GetField("start_time").i;
        else start_time = 0;
	}
}
