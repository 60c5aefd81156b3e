/*
 * Reads a hero's level, upgrade price, state and first skill level from JSON into anti-cheat
 * ObscuredInt fields, with level_skill_1 set to 0 when that key is absent.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class ModelStateHero{
	public ObscuredInt level_hero;
	public ObscuredInt price_upgrade_hero;
	public ObscuredInt state;
	public ObscuredInt level_skill_1;

	public void ParseData(JSONObject json)
	{
        level_hero = (int)json.GetField("level").i;
        price_upgrade_hero = (int)json.GetField("price_upgrade").i;
        state = (int)json.GetField("state").i;
        if (json.HasField("level_skill_1"))
        {
            level_skill_1 = (int)json.GetField("level_skill_1").i;
        }
        else
        {
            level_skill_1 = 0;
        }
	}
}
