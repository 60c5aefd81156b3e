/*
 * Fills the detail popup for one inventory entry and, for backgrounds, applies the chosen one
 * through a GameSparks SET_BG event. LoadData must run first, because Btn_Ok_Click relies on the
 * id and type it stores.
 */
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public class ItemDetailInventoryHandler : MonoBehaviour
{
    public Text txt_name;
    public Text txt_des;
    public Image img_avt;
    public string type;
    public int id;

    /// <summary>
    /// The icon source depends on the id: above 10 it is the background named by
    /// list_model_inv[id], 10 is the hyperloop shop icon, and lower ids load Upgrade_Skill plus the
    /// model's name.
    /// </summary>
    public void LoadData(ModelDetailInventory model)
    {
        txt_name.text = model.name;
        txt_des.text = model.des;
        id = model.id;
        if (model.id > 10)
        {
            img_avt.sprite =Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance.list_model_inv[id].name);
        }
        else if (model.id == 10)
        {
            img_avt.sprite = Resources.Load<Sprite>("Icon_Shop/hyperloop");
        }
        else
        {
            img_avt.sprite = Resources.Load<Sprite>("Upgrade_Skill/" + model.name);
        }
        type = model.type;
        
    }

    public void Btn_Ok_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // Only background entries send a server event; any other type just closes the popup.
        if (type == "background")
        {
            new LogEventRequest().SetEventKey("SET_BG")
                .SetEventAttribute("NAME_BG", NetWorkManager.Instance.list_model_inv[id].name)
                .Send((response) =>
                {
                    // On success, both background layers switch to the name's _1 and _2 sprites
                    // and the previous effect object is destroyed. The _Effect prefab is spawned
                    // only if Resources finds one, and nameCurrentBG records the choice.
                    if (!response.HasErrors)
                    {
                        TowerMain.Instance.BG1.sprite =
                            Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance.list_model_inv[id].name +"_1");
                        TowerMain.Instance.BG2.sprite =
                            Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance
                                                       .list_model_inv[id].name + "_2");

                        Destroy(TowerMain.Instance.EffectBG);
                        var effect =
                            Resources.Load<GameObject>("BackGround/" + NetWorkManager.Instance.list_model_inv[id].name +
                                                       "_Effect");
                        if(effect!=null)
                            TowerMain.Instance.EffectBG = Instantiate(effect);
                        NetWorkManager.Instance.nameCurrentBG = NetWorkManager.Instance.list_model_inv[id].name;
                    }
                    else
                    {
                        NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                        Debug.Log(response.Errors.JSON);
                    }
                });
        }

        // The popup is hidden at once, before the response arrives; the callback still reads id,
        // which stays set on the inactive component.
        gameObject.SetActive(false);
    }
}
