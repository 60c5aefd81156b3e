/*
 * Reads end level, price and type from JSON, taking type from the "type_upgrade" key.
 */
using UnityEngine;

public class ModelUpgrade
{
	public int level_end;
	public int price_upgrade;
	public int type;
	
	public void ParseData(JSONObject json)
	{
        level_end = (int)json.GetField("level_end").i;
		price_upgrade = (int)json.GetField("price_upgrade").i;
		type = (int)json.GetField("type_upgrade").i;
	}
}
