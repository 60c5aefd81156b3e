using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Shop IAP: root of TowerMain.prb_shop. Loads the shop items from the server into
/// TowerMain.list_item_shop (indexed by item id) and builds the rows of the tab in type
/// (1 packs, 2 gold, 3 gems).
/// </summary>
public class ShopIAPController : MonoBehaviour
{
    public int type;
    public Transform prb_content;
    public GameObject prb_item_pack;
    public GameObject prb_item;

    //Offers of the pack tab, first in this order: IAPManager removes child 0 (starter),
    //child 1 (advance / blitz) and child 3 (background) of prb_content after a purchase.
    private int[] arr_offer = { 15, 17, 18, 21 };

    void Start()
    {
        this.transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        EventGetShop();
    }

    void EventGetShop()
    {
        new LogEventRequest().SetEventKey("GET_SHOP")
            .Send((response) =>
            {
                if (TowerMain.Instance.icon_loading != null)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.icon_loading = null;
                }
                if (!response.HasErrors)
                {
                    List<GSData> list = response.ScriptData.GetGSDataList("Config Game");
                    TowerMain.Instance.list_item_shop.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        JSONObject j_model = new JSONObject(list[i].JSON);
                        ModelItemShop model = new ModelItemShop();
                        model.ParseData(j_model);
                        TowerMain.Instance.list_item_shop.Add(model);
                    }
                    InitItem();
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    void InitItem()
    {
        List<ModelItemShop> list = TowerMain.Instance.list_item_shop;
        switch (type)
        {
            case 1:
                for (int i = 0; i < arr_offer.Length; i++)
                {
                    if (!IsOfferBought(arr_offer[i]))
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j].id == arr_offer[i])
                            {
                                InitItemShop(prb_item_pack, list[j]);
                            }
                        }
                    }
                }
                for (int i = 0; i < list.Count; i++)
                {
                    if ((list[i].type_tab == 1 || list[i].type_tab == 4) && System.Array.IndexOf(arr_offer, list[i].id) == -1)
                    {
                        InitItemShop(prb_item_pack, list[i]);
                    }
                }
                break;
            case 2:
            case 3:
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].type_tab == type)
                    {
                        InitItemShop(prb_item, list[i]);
                    }
                }
                break;
        }
    }

    bool IsOfferBought(int id)
    {
        switch (id)
        {
            case 15:
                return (int)NetWorkManager.Instance.starter_pack == 1;
            case 17:
                return (int)NetWorkManager.Instance.advance_pack == 1;
            case 18:
                return (int)NetWorkManager.Instance.blitz_pack == 1;
            case 21:
                return NetWorkManager.Instance.pack_bg == 1;
        }
        return false;
    }

    void InitItemShop(GameObject item, ModelItemShop model)
    {
        GameObject obj_item = Instantiate(item, prb_content);
        ItemShopHandler scr_item = obj_item.GetComponent<ItemShopHandler>();
        scr_item.LoadData(model);
    }

    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(this.gameObject);
    }
}
