using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Shop Vip: root of TowerMain.prb_vip. Loads the VIP levels from the server into
/// NetWorkManager.list_model_vip (indexed by VIP id) and builds one row for each.
/// </summary>
public class ShopVipController : MonoBehaviour
{
    public GameObject item;
    public Transform grid;

    void Start()
    {
        this.transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        EventGetVip();
    }

    void EventGetVip()
    {
        new LogEventRequest().SetEventKey("GET_VIP")
            .Send((response) =>
            {
                if (TowerMain.Instance.icon_loading != null)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.icon_loading = null;
                }
                if (!response.HasErrors)
                {
                    List<GSData> list = response.ScriptData.GetGSDataList("list_vip");
                    NetWorkManager.Instance.list_model_vip.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        JSONObject j_model = new JSONObject(list[i].JSON);
                        ModelShopVip model = new ModelShopVip();
                        model.ParseData(j_model);
                        NetWorkManager.Instance.list_model_vip.Add(model);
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
        for (int i = 0; i < NetWorkManager.Instance.list_model_vip.Count; i++)
        {
            GameObject obj_item = Instantiate(item, grid);
            ItemShopVipHandler scr_item = obj_item.GetComponent<ItemShopVipHandler>();
            scr_item.LoadData(NetWorkManager.Instance.list_model_vip[i]);
        }
    }

    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(this.gameObject);
    }
}
