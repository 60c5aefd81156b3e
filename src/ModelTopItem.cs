/*
 * Reads one entry from JSON: index, the "name" key into top, and addGem, addBook and addOre into
 * gem, book and ore.
 */
using UnityEngine;
[System.Serializable]
public class ModelTopItem
{
    public int index;
	public string top;
	public int gem;
	public int book;
	public int ore;

	public void ParseData(JSONObject json)
	{
        index = (int)json.GetField("index").i;
        top = json.GetField("name").str;
        gem = (int)json.GetField("addGem").i;
        book = (int)json.GetField("addBook").i;
        ore = (int)json.GetField("addOre").i;
	}
}
