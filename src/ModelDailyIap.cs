/*
 * Turns the JSON "list" array into key and integer value pairs, adding one ItemDaily per element
 * to list_model_daily.
 */
using System.Collections.Generic;
using UnityEngine;
public class ItemDaily
{
    public string key;
    public int value;

}
[System.Serializable]
public class ModelDailyIap
{
    public List<ItemDaily> list_model_daily = new List<ItemDaily>();

    /// <summary>
    /// Entries are appended and never cleared, so two calls keep both sets, and a missing "list"
    /// field leaves the list unchanged.
    /// </summary>
    public void ParseData(JSONObject json)
    {
        if (json.HasField("list"))
        {
            JSONObject json_listdaily = new JSONObject(json.GetField("list").ToString(), -2, false, false);
            Debug.Log("Count Json: " + json_listdaily.Count);
            for (int i = 0; i < json_listdaily.Count; i++)
            {
                ItemDaily model = new ItemDaily();
                model.key = json_listdaily[i].GetField("key").str;
                model.value = (int)json_listdaily[i].GetField("value").i;
                list_model_daily.Add(model);
            }
        }
    }
}
