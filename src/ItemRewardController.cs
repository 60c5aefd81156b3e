/*
 * ModelItemReward reads id, type and value from a JSON object. ItemRewardController shows one
 * daily reward: an icon named after the type, the value text, the label "Day id+1", and a rewarded
 * mark for days already collected according to NetWorkManager.index_day and isRewarded.
 */
using UnityEngine;
using UnityEngine.UI;
public class ModelItemReward
{
    public int id;
    public string type;
    public int value_reward;
    public void ParseData(JSONObject json)
    {
        id = (int)json.GetField("id").i;
        type = json.GetField("type").str;
        value_reward = (int)json.GetField("value").i;
    }
}
public class ItemRewardController : MonoBehaviour
{
    public Image img_icon;
    public GameObject img_rewarded;
    public Text txt_value;
    public Text txt_day;
    public void LoadData(ModelItemReward model)
    {
        img_icon.sprite = Resources.Load<Sprite>("Icon_Reward/" + model.type);
        // "auto" rewards show a wave count in a smaller font; other types use SubstringNumber at
        // size 12.
        if (model.type == "auto")
        {
            txt_value.text = model.value_reward + " Auto Waves";
            txt_value.fontSize = 9;
        }
        else
        {
            txt_value.text = TowerMain.Instance.SubstringNumber(model.value_reward);
            txt_value.fontSize = 12;
        }
        txt_day.text = "Day " + (model.id + 1);
        // With index_day 3 and today's reward not yet taken, days 1 and 2 are marked; once it is
        // taken, days 1 to 3 are marked. The mark is only ever switched on here, never off.
        if (NetWorkManager.Instance.isRewarded == false)
        {
            if (model.id + 1 <= NetWorkManager.Instance.index_day - 1)
            {
                img_rewarded.SetActive(true);
            }
        }
        else
        {
            if (model.id + 1 <= NetWorkManager.Instance.index_day)
            {
                img_rewarded.SetActive(true);
            }
        }
        img_icon.SetNativeSize();
    }
}
