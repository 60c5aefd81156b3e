using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buy Slot Mine: popup (SpawnEffect/Buy_Slot_Mine) opened from a locked slot of the mining popup.
/// id is the slot's index in PopupMiningHandler.list_slot; the mine is the one whose slot was
/// tapped (TowerMain.slot_id 20 library, 21 ore mine). One more slot costs the mine's price in gems.
/// </summary>
public class BuySlotMineHandler : MonoBehaviour
{
    public int id;
    public Text txt_name;
    public Text txt_price;
    public GameObject obj_buy;

    private int id_mine;
    private int price;

    void Start()
    {
        this.transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
    }

    public void LoadData(int id)
    {
        id_mine = TowerMain.Instance.slot_id - 20;
        price = NetWorkManager.Instance.list_mine[id_mine].price;
        txt_name.text = "Do you want to unlock one more slot for " + NetWorkManager.Instance.list_mine[id_mine].name + "?";
        txt_price.text = "<color=#fad105>" + price + "</color>" + " *";
    }

    public void Btn_Buy_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (NetWorkManager.Instance.gem >= price)
        {
            obj_buy.SetActive(false);
            BuySlot(0, -price);
        }
        else
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
            TowerMain.Instance.popup_buy_gem.SetActive(true);
            TowerMain.Instance.popup_buy_gem.transform.SetAsLastSibling();
            TowerMain.Instance.popup_buy_gem.transform.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
            TowerMain.Instance.popup_buy_gem.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
            {
                TowerMain.Instance.popup_buy_gem.SetActive(false);
            });
        }
    }

    void BuySlot(int money, int gem)
    {
        new GameSparks.Api.Requests.LogEventRequest()
           .SetEventKey("BUY_SHOP")
           .SetEventAttribute("PURSE", money)
           .SetEventAttribute("GEM", gem)
           .Send(response =>
           {
               if (!response.HasErrors)
               {
                   EventBuySlot();
                   NetWorkManager.Instance.UpdataInfoPlayer();
                   NetWorkManager.Instance.isAddGold = true;
               }
               else
               {
                   obj_buy.SetActive(true);
                   Debug.Log(response.Errors.JSON);
               }
           });
    }

    void EventBuySlot()
    {
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("BUY_SLOT_MINE")
            .SetEventAttribute("ID_MINE", id_mine)
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    if (id_mine == 0)
                    {
                        SoundManager.Instance.PlaySound("Event", "SoundEvent/book_add");
                        NetWorkManager.Instance.maxBook = (int)response.ScriptData.GetInt("maxBook");
                        if (TowerMain.Instance.isFullBook)
                        {
                            TowerMain.Instance.isFullBook = false;
                            NetWorkManager.Instance.timeBook = 3600;
                        }
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound("Event", "SoundEvent/orge_add");
                        NetWorkManager.Instance.maxOre = (int)response.ScriptData.GetInt("maxOre");
                        if (TowerMain.Instance.isFullOre)
                        {
                            TowerMain.Instance.isFullOre = false;
                            NetWorkManager.Instance.timeOre = 3600;
                        }
                    }
                    TowerMain.Instance.ArletKingdom();
                    if (TowerMain.Instance.obj_slot_mine != null)
                    {
                        PopupMiningHandler scr_popup = TowerMain.Instance.obj_slot_mine.GetComponent<PopupMiningHandler>();
                        scr_popup.list_slot[id].SetActive(false);
                        scr_popup.LoadData(id_mine + 20);
                        TowerMain.Instance.OnUpdateBook();
                    }
                    Destroy(gameObject);
                }
                else
                {
                    obj_buy.SetActive(true);
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(gameObject);
    }
}
