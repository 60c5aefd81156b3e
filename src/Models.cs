/*
 * Item is a serializable key/value pair. ModelCashIn reads a money amount and a list of such pairs
 * from JSON.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item
{
    public string key;
    public int value;
}
[System.Serializable]
public class ModelCashIn
{
    public int dollar;
    public List<Item> list_model_casin = new List<Item>();
    public void ParseData(JSONObject json)
    {
        // Missing fields are skipped, so dollar keeps its previous value and the list gets no new
        // items.
        if (json.HasField("money"))
        {
            dollar = (int)json.GetField("money").i;
        }
        if (json.HasField("list"))
        {
            // The list is re-parsed from its string form. Each ParseData call appends to
            // list_model_casin, so parsing twice duplicates its entries.
            JSONObject list_item = new JSONObject(json.GetField("list").ToString(), -2, false, false);
            for (int i = 0; i < list_item.Count; i++)
            {
                Item model_item = new Item();
                model_item.key = list_item[i].GetField("key").str;
                model_item.value = (int)list_item[i].GetField("value").i;
                list_model_casin.Add(model_item);
            }
        }
    }
}
