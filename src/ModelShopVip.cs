/*
 * Holds one VIP tier that ParseData reads from JSON, one field per key, with no scaling or
 * defaults.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

/// <summary>
/// Model Shop Vip
/// </summary>
[System.Serializable]
public class ModelShopVip
{
    public int id;
    public int percent_gold_exp;
    public int auto_wave;
    public int gold;
    public int gem;
    public float price;
    public string name;
    public string package;


    public void ParseData(JSONObject json)
    {
        package = json.GetField("package").str;
        name = json.GetField("name").str;
        id = (int)json.GetField("id").i;
        percent_gold_exp = (int)json.GetField("percent_gold_exp").i;
        auto_wave = (int)json.GetField("auto_wave").i;
        // gold is stored as given; the VIP card adds the level-based amount only when it displays
        // the value.
        gold = (int)json.GetField("gold").i;
        gem = (int)json.GetField("gem").i;
        price = json.GetField("price").f;

    }
}
