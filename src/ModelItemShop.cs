/*
 * Holds one shop offer that ParseData reads from a JSON object. The bonus percentage is applied to
 * gold, gem and auto at parse time, so those fields already include it. The raw bonus is kept for
 * display.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

/// <summary>
/// Model Item Shop
/// </summary>
[System.Serializable]
public class ModelItemShop
{

    public int gold;
    public float price_buy;
    public int type_tab;
    public string url_icon;
    public string name_item;
    public string url_bunus;
    public int gem;
    public int auto;
    public int id;
    public string package;
    public float bonus;
    //bonus
    public int hyper;


    public void ParseData(JSONObject json)
    {
        //plus bonus
        if (json.HasField("hyper"))
        {
            // hyper is the only optional key; every other key is read without a presence check.
            hyper = (int)json.GetField("hyper").i;
        }
        else
        {
            hyper = 0;
        }
        bonus = json.GetField("bonus").f;
        // Example: price_gold 1000 with bonus 25 gives 1000 × 1.25 = 1250, and the int cast drops
        // any fraction.
        gold = (int)(json.GetField("price_gold").i * (1 + bonus / 100));
        gem = (int)(json.GetField("price_gem").i * (1 + bonus / 100));
        auto = (int)(json.GetField("price_auto").i * (1 + bonus / 100));
        url_icon = json.GetField("img_icon").str;
        url_bunus = json.GetField("img_bonus").str;
        name_item = json.GetField("name").str;
        price_buy = json.GetField("price_buy").f;
        id = (int)json.GetField("id_item").i;
        type_tab = (int)json.GetField("type_tab").i;
        package = json.GetField("package").str;
    }
}
