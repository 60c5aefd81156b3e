/*
 * Handles the purchase dialog for one mine. LoadData fills the texts and hides the buy button when
 * slot id + 19 already holds a child. A buy first sends BUY_SHOP with a negative gem amount. On
 * success, EventBuyMine sends BUY_MINE, updates the local book or ore state, spawns the mine
 * prefab into its slot and destroys the shop. A BUY_MINE failure refunds the gems through
 * AddGoldToSever. A BUY_SHOP failure shows a retry panel that calls BuyMine again with the same
 * amounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineHandler : MonoBehaviour
{
    public Text txt_name;
    public Text txt_des;
    public Text txt_price;
    public Image img_avatar;
    public int id;
    public GameObject obj_buy;

    public void LoadData(ModelMine model)
    {
        id = model.id;
        txt_name.text = "Do you want to create " + model.name + "?";
        txt_price.text = "<color=#fad105>" + (model.price) + "</color>" + " *";
        img_avatar.sprite = Resources.Load<Sprite>("Hero_Icon/" + model.name);
        // Mines map to slots offset by 19: mine 0 uses slot 19 and mine 1 uses slot 20.
        if (TowerMain.Instance.list_slot[model.id + 19].childCount > 0)
        {
            obj_buy.SetActive(false);
        }
        Invoke("InvokeTutorial", 0.26f);
    }
    private void InvokeTutorial()
    {
        if (GameManager.Instance.check_tutorial == GameManager.TUTORIAL.TOWER_TURORIAL)
        {
            TowerMain.Instance.Tutorial(new Vector3(-474f, -193f, 0f), new Vector3(-1, 1, 1), new Vector3(194, -29, 0), new Vector3(-210, -150, 0), new Vector3(0, 0, -90),
                           obj_buy, string.Empty);
            // Slot 18 + 1 = 19 is mine 0's slot; its collider stays off until EventBuyMine
            // re-enables it in the tutorial.
            TowerMain.Instance.list_slot[18 + 1].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
            TowerMain.Instance.list_slot[18 + 1].GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    public void Btn_Buy_Click()
    {
        if (NetWorkManager.Instance.gem >= NetWorkManager.Instance.list_mine[id].price)
        {
            // The price goes in as a negative gem change, so a price of 50 sends GEM = -50 and
            // zero purse.
            BuyMine(0, -NetWorkManager.Instance.list_mine[id].price);
        }
        else
        {
            TowerMain.Instance.popup_buy_gem.SetActive(true);
            TowerMain.Instance.popup_buy_gem.transform.SetAsLastSibling();
            // Listeners are cleared first so that opening the popup repeatedly does not stack
            // close handlers.
            TowerMain.Instance.popup_buy_gem.transform.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
            TowerMain.Instance.popup_buy_gem.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
            {
                TowerMain.Instance.popup_buy_gem.SetActive(false);
            });
        }
    }
    private void EventBuyMine()
    {
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("BUY_MINE")
            .SetEventAttribute("ID_MINE", id)
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    // Id 0 updates the book state at index 0; every other id updates the ore state
                    // at index 1.
                    if (id == 0)
                    {
                        TowerMain.Instance.isFullBook = false;
                        SoundManager.Instance.PlaySound("Event", "SoundEvent/book_add");
                        NetWorkManager.Instance.list_state_mine[0].state = 0;
                        // Both mine branches restart their timer at 3600 and take the new cap from
                        // the response's script data.
                        NetWorkManager.Instance.timeBook = 3600;
                        NetWorkManager.Instance.maxBook = (int)response.ScriptData.GetInt("maxBook");
                        if (GameManager.Instance.check_tutorial == GameManager.TUTORIAL.TOWER_TURORIAL)
                        {
                            TowerMain.Instance.Tutorial(new Vector3(-474f, -193f, 0f), new Vector3(-1, 1, 1), new Vector3(-50, -29, 0), new Vector3(300, 150, 0), new Vector3(0, 0, 180),
                                             null, "You will get 1 random book every hour");
                            TowerMain.Instance.list_slot[18 + 1].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
                            TowerMain.Instance.list_slot[18 + 1].GetComponent<BoxCollider2D>().enabled = true;
                        }
                    }
                    else
                    {
                        TowerMain.Instance.isFullOre = false;
                        SoundManager.Instance.PlaySound("Event", "SoundEvent/orge_add");
                        NetWorkManager.Instance.list_state_mine[1].state = 1;
                        NetWorkManager.Instance.timeOre = 3600;
                        NetWorkManager.Instance.maxOre = (int)response.ScriptData.GetInt("maxOre");
                    }
                    Instantiate(Resources.Load<GameObject>("Heros/" + NetWorkManager.Instance.list_mine[id].name), TowerMain.Instance.list_slot[id + 19]);
                    obj_buy.SetActive(false);
                    Destroy(TowerMain.Instance.obj_shop_mine);
                }
                else
                {
                    // Refunds the gems taken by BUY_SHOP by sending the price back as a positive
                    // amount.
                    NetWorkManager.Instance.AddGoldToSever(0, NetWorkManager.Instance.list_mine[id].price);
                    Debug.Log(response.Errors.JSON);
                }
            });
    }
    public void BuyMine(int money, int gem)
    {
        // The retry panel is hidden at the start of every attempt, including attempts made from
        // its own retry button.
        ScenesManager.Instance.PanelReytry.SetActive(false);
        new GameSparks.Api.Requests.LogEventRequest()
           .SetEventKey("BUY_SHOP")
           .SetEventAttribute("PURSE", money)
           .SetEventAttribute("GEM", gem)
           .Send(response =>
           {
               if (!response.HasErrors)
               {
                   // BUY_MINE is sent only after the gem deduction has succeeded on the server.
                   EventBuyMine();
                   NetWorkManager.Instance.UpdataInfoPlayer();
                   NetWorkManager.Instance.isAddGold = true;
               }
               else
               {
                   Destroy(TowerMain.Instance.icon_loading);
                   ScenesManager.Instance.PanelReytry.SetActive(true);
                   ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                   ScenesManager.Instance.PanelReytry.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
                   {
                       BuyMine(money, gem);
                   });
                   // The panel's third child quits the application.
                   ScenesManager.Instance.PanelReytry.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
                   {
                       Application.Quit();
                   });
                   Debug.Log("Error Add Gold...");
                   Debug.Log(response.Errors.JSON);
               }
           });
    }
}
