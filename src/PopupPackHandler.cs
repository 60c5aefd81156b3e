/*
 * Shows an in-app purchase pack offer. ModelPopupPack holds one pack's display data parsed from
 * JSON. PopupPackHandler fetches all packs through GET_POPUP_PACK and shows the one at index id.
 * The popup hides itself on Start and becomes visible only when the response arrives. The same
 * response also refills TowerMain's shop item list. Start sets the shop type and IAPManager's item
 * id before any purchase, and BuyIap chooses the store product by id.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Lean.Gui;
using static ModelItemShop;

public class ModelPopupPack
{
    public string name_title;
    public int gold;
    public int gem;
    public string name_hero;
    public string price;
    public string name_avatar;
    public int auto;
    public string vip;

    /// <summary>
    /// price is kept as display text. auto and vip are optional; when they are absent, the fields
    /// stay 0 and null.
    /// </summary>
    public void ParseData(JSONObject json)
    {
        name_title = json.GetField("name_title").str;
        gold = (int)json.GetField("gold").i;
        gem = (int)json.GetField("gem").i;
        name_hero = json.GetField("name_hero").str;
        price = json.GetField("price").str;
        name_avatar = json.GetField("name_avatar").str;
        if(json.HasField("auto"))
        {
            auto = (int)json.GetField("auto").i;
        }
        if(json.HasField("vip"))
        {
            vip = json.GetField("vip").str;
        }
    }
}
public class PopupPackHandler : MonoBehaviour
{
    /// <summary>
    /// 0 or 1. It chooses the pack index, the gold bonus per level, the IAP item id and the product
    /// bought.
    /// </summary>
    public int id;
    public Image img_avatar;
    public Text txt_avatar;
    public Text txt_gold;
    public Text txt_gem;
    public Image img_hero;
    public Text txt_hero;
    public Text txt_title;
    public Text txt_price;
    public Text txt_auto;
    public Text txt_vip;

    GameObject go;
    List<ModelPopupPack> list_popup_pack = new List<ModelPopupPack>();
    void Start()
    {
        TowerMain.Instance.type_shop = TYPE_SHOP.IAP;
        // Hidden until the pack data has loaded, so an empty popup is never shown.
        gameObject.SetActive(false);
        EventGetPopup(id);
       if(id == 0)
        {
            IAPManager.Instance.id_item_shop = 17; 
        }
        else
        {
            IAPManager.Instance.id_item_shop = 18;
        }
    }
   void LoadData(ModelPopupPack model)
    {
        img_avatar.sprite = Resources.Load<Sprite>("PopupPack/" + model.name_title);
        txt_avatar.text = model.name_avatar;
        img_hero.sprite = Resources.Load<Sprite>("PopupPack/" + model.name_hero);
        txt_hero.text = model.name_hero;
        if(id == 0)
        {
            // Gold grows with player level. Example: pack gold 10000 at level 5 gives 10000 + 5 *
            // 1500 = 17500 for id 0; id 1 adds 380 per level instead.
            txt_gold.text = TowerMain.Instance.SubstringNumber(model.gold + (int)NetWorkManager.Instance.level * 1500) + " Gold";
        }
        else
        {
            txt_gold.text = TowerMain.Instance.SubstringNumber(model.gold + (int)NetWorkManager.Instance.level * 380) + " Gold";
        }
        txt_gem.text = TowerMain.Instance.SubstringNumber(model.gem) + " Gems";
        txt_title.text = model.name_title;
        txt_price.text = model.price;
        // Some pack layouts have no auto or vip text, so these fields are only filled when they
        // are assigned.
        if(txt_auto != null)
        {
            txt_auto.text = model.auto + " Auto Wave";
        }
        if(txt_vip != null)
        {
            txt_vip.text = model.vip;
        }
    }
    void EventGetPopup(int id)
    {
        new LogEventRequest().SetEventKey("GET_POPUP_PACK")
            .Send((response) =>
            {

                if (!response.HasErrors)
                {
                    List<GSData> list_Data = response.ScriptData.GetGSDataList("list_popup");
                    for (int i = 0; i < list_Data.Count; i++)
                    {
                        JSONObject j_item = new JSONObject(list_Data[i].JSON);
                        ModelPopupPack model = new ModelPopupPack();
                        model.ParseData(j_item);
                        list_popup_pack.Add(model);
                    }

                    gameObject.SetActive(true);
                    // Needs the server list to have more than id entries.
                    LoadData(list_popup_pack[id]);
                    transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                     List<GSData> list =  response.ScriptData.GetGSDataList("Config Game");
                     // The shop list is replaced rather than appended, so repeated opens do not
                     // duplicate items.
                     TowerMain.Instance.list_item_shop.Clear();
                     for (int i = 0; i < list.Count; i++)
                     {

                         JSONObject j_model = new JSONObject(list[i].JSON);
                         ModelItemShop model = new ModelItemShop();
                         model.ParseData(j_model);

                         TowerMain.Instance.list_item_shop.Add(model);
                     }
                    

                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }
    public void Btn_Buy_Click()
    {
        
        BuyIap();

    }
    public void AuthentFb()
    {
        Destroy(go);
        NetWorkManager.Instance.AuthencicationFacebook();
    }
    /// <summary>
    /// Any id other than 0 or 1 starts no purchase.
    /// </summary>
    public void BuyIap()
    {
        Destroy(go);
        if (id == 0)
        {           
            IAPManager.Instance.BuyProductID("cw_advance");
            
        }
        else if (id == 1)
        {    
            IAPManager.Instance.BuyProductID("cw_pack_blitz");
        }
             
    }

    public void Btn_Exit_Click()
    {
        Destroy(gameObject);
    }
}
