/*
 * Holds one hero's catalogue stats, read from a JSON object by ParseData, with damage raised by
 * the hero's level taken from a separate state model. Integer fields come from each JSON node's
 * integer value and are cast to int, and text fields come from its string value. Damage is the
 * only derived field; its bonus per level depends on type.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class ModelItemHero
{
    public int id;
    public int type;
    public string name;
    public int price;
    public string avatar;
    public string skillimg;
    public int mana;
    public float cooldown;
    public string des;
    public int hit;
    public float damage;
    public float speed_attack;
    public string name_skill;
    public string class_hero;
    public float timelife;
    public int state;
    public int level_hero;
    public int price_upgrade_hero;
    public float range_attack;
    public int sum_summon;
    public float stat;
    public float stat_level;
    public int stat_mana;
    public string des_skill;
    public int stat_cooldown;
    public string skill_type;
    public ModelItemHero()
    {
     
    }
    public void ParseData(JSONObject json, ModelStateHero model)
    {
        stat = json.GetField("stat").f;
        stat_level = json.GetField("stat_level").f;
        stat_mana = (int)json.GetField("stat_mana").i;
        // des_skill is filled from the key "des_skillup", not "des_skill".
        des_skill = json.GetField("des_skillup").str;
        stat_cooldown = (int)json.GetField("stat_cooldown").i;
        skill_type = json.GetField("skill_type").str;
        range_attack = json.GetField("range_attack").f;
        sum_summon = (int)json.GetField("sum_summon").i;
        id = (int)json.GetField("id").i;
        type = (int)json.GetField("type").i;
        price = (int)json.GetField("price").i;
        name = json.GetField("name").str;
        avatar = json.GetField("avatar").str;
        skillimg = json.GetField("skillimg").str;
        mana = (int)json.GetField("mana").i;
        cooldown = json.GetField("cooldown").f;
        des = json.GetField("des").str;
        hit = (int)json.GetField("hit").i;
        if (type == 1)
        {
            // Bonus is (level - 1) times 2 for type 1, 3 for type 2 and 5 for any other type, so
            // level 1 adds nothing. Example: base 10, type 1, level 3 gives 10 + 2 * 2 = 14.
            this.damage = json.GetField("damage").f + (((int)model.level_hero  - 1) * 2);
        }
        else if (type == 2)
        {
            this.damage = json.GetField("damage").f + (((int)model.level_hero - 1) * 3);
        }
        else
        {
            this.damage = json.GetField("damage").f + (((int)model.level_hero - 1) * 5);
        }
        speed_attack = json.GetField("speed_attack").f;
        name_skill = json.GetField("name_skill").str;
        // The JSON key is "class", and price_upgrade_hero below reads "price_upgrade".
        class_hero = json.GetField("class").str;
        timelife = json.GetField("timelife").f;
        price_upgrade_hero = (int)json.GetField("price_upgrade").i;

    }
}
