/*
 * Holds one skill level's mana, cooldown, stat and costs. ParseData reads each field by key from a
 * JSONObject: the integer fields from the node's i value and stat from its f value.
 */
using UnityEngine;

[System.Serializable]
public class ModelSkillHandler
{
   public int mana;
   public int cooldown;
   public float stat;
   public int gem;
   public int material;
   public int price;

   public void ParseData(JSONObject json)
   {
      mana = (int) json.GetField("mana").i;
      cooldown = (int) json.GetField("cooldown").i;
      stat = json.GetField("stat").f;
      gem = (int) json.GetField("gem").i;
      material = (int) json.GetField("material").i;
      price = (int) json.GetField("price").i;
   }
}
