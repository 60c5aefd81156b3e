using UnityEngine;
using UnityEngine.UI;

using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

using DG.Tweening;
using UnityEngine.Events;

using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
#if UNITY_IOS
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
#endif
public class ItemShopHandler : MonoBehaviour
{
    public Image icon_item;
    public Image icon_bonus;
    public Text txt_gold;
    public Text txt_price_buy;
    public Text txt_name_item;
    public Text txt_name_bonus;
    public Text txt_type_currency;

    public Text str_gold;
    public Text str_gem;

    public Text txt_gold_pack;
    public Text txt_gem_pack;
    public Image img_hero_pack;
    public GameObject img_gold;
    public GameObject img_gem;
    public GameObject obj_max_gem;
    public Text txt_max_gem;
    public Button btn_buy_iap;

    public int id;
    public GameObject img_icon_gem;
    public GameObject btn_buy;
    public GameObject obj_panel_purchased;

    //BonusHyperloop
    public GameObject obj_bg_money;
    public GameObject txt_hyperloop;


    private GameObject popup_confirm;

    public GameObject img_bonus;
    public Text txt_bonus;

    //IAP Popup
    private GameObject go_iap;
    public void LoadData(ModelItemShop model)
    {
        id = model.id;

        icon_item.sprite = Resources.Load<Sprite>("Icon_Shop/" + model.url_icon);
        icon_item.SetNativeSize();
        txt_price_buy.text = "$" + model.price_buy.ToString();
        switch (model.type_tab)
        {
            case 1:
                //pack
                if (model.id < 3)
                {
                    txt_gold_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.gold * NetWorkManager.Instance.gold_replay) + "</color>" + "#";
                }
                else if (model.id == 17)
                {
                    txt_gold_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.gold + (int)NetWorkManager.Instance.level * 1500) + "</color>" + "#";
                    img_hero_pack.sprite = Resources.Load<Sprite>("Icon_Shop/tower");
                }
                else if (model.id == 18)
                {
                    txt_gold_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.gold + (int)NetWorkManager.Instance.level * 380) + "</color>" + "#";
                    img_hero_pack.sprite = Resources.Load<Sprite>("Icon_Shop/tower");
                }
                else
                {
                    txt_gold_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.gold) + "</color>" + "#";
                }

                txt_gem_pack.text = "<color=#950FC7FF>" + TowerMain.Instance.SubstringNumber(model.gem) + "</color>" + "*";

                if (PlayerPrefs.GetInt("pack" + id) == 1)
                {
                    btn_buy_iap.interactable = false;
                    btn_buy.SetActive(false);
                    obj_panel_purchased.SetActive(true);
                }
                switch (model.id)
                {

                    case 0:
                        img_hero_pack.sprite = Resources.Load<Sprite>("Icon_Shop/img_hero1");
                        break;
                    case 1:
                        img_hero_pack.sprite = Resources.Load<Sprite>("Icon_Shop/img_hero3");
                        break;
                    case 2:
                        img_hero_pack.sprite = Resources.Load<Sprite>("Icon_Shop/img_hero5");
                        break;
                }
                btn_buy_iap.onClick.AddListener(() => Buy_IAP_IOS_Click(model));
                break;
            case 2:
                img_icon_gem.SetActive(false);
                txt_name_item.text = model.name_item;

                if (model.auto > 0)
                {
                    icon_bonus.gameObject.SetActive(true);
                    txt_name_bonus.text = "+" + model.auto + "\nAuto\nwave";
                }
                txt_gold.text = TowerMain.Instance.SubstringNumber(model.gold * NetWorkManager.Instance.gold_replay);
                btn_buy_iap.onClick.AddListener(() => Buy_IAP_IOS_Click(model));
                break;
            case 3:
                img_icon_gem.SetActive(false);

                if (model.auto > 0)
                {
                    icon_bonus.gameObject.SetActive(true);
                    txt_name_bonus.text = "+" + model.auto + "\nAuto\nwave";
                }
                if (id == 7)
                {
                    obj_max_gem.SetActive(true);
                    txt_max_gem.text = "x2 Gem capacity";
                }
                if (id == 8)
                {
                    obj_max_gem.SetActive(true);
                    txt_max_gem.text = "x4 Gem capacity";
                }
                txt_gold.text = TowerMain.Instance.SubstringNumber(model.gem);
                btn_buy_iap.onClick.AddListener(() => Buy_IAP_IOS_Click(model));
                break;
            case 4:
                switch (model.id)
                {
                    case 16:
                        img_hero_pack.gameObject.SetActive(false);
                        obj_bg_money.SetActive(false);
                        icon_item.transform.localPosition -= new Vector3(0, 50, 0);
                        txt_hyperloop.SetActive(true);
                        txt_hyperloop.GetComponent<Text>().text = "x100";
                        break;
                    case 19:
                        img_hero_pack.gameObject.SetActive(false);
                        obj_bg_money.SetActive(false);
                        icon_item.transform.localPosition -= new Vector3(0, 50, 0);
                        txt_hyperloop.SetActive(true);
                        txt_hyperloop.GetComponent<Text>().text = "x99";
                        break;
                    case 20:
                        img_hero_pack.gameObject.SetActive(false);
                        str_gold.text = "Auto";
                        str_gem.text = "Hyper";
                        txt_gold_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.auto) + "</color>";
                        txt_gem_pack.text = "<color=#E9FF06FF>" + TowerMain.Instance.SubstringNumber(model.hyper) + "</color>";
                        break;
                    case 21:
                        img_hero_pack.gameObject.SetActive(false);
                        obj_bg_money.SetActive(false);
                        icon_item.transform.localPosition -= new Vector3(0, 40, 0);
                        break;
                }
                btn_buy_iap.onClick.AddListener(() => Buy_IAP_IOS_Click(model));
                break;
        }

        if (model.bonus > 0)
        {
            //Load Img Bonus
            img_bonus.SetActive(true);
            txt_bonus.text = model.bonus + "%";
        }
        txt_name_item.text = model.name_item;
    }
    void SetStatePack()
    {
        if (id < 3)
        {
            if (PlayerPrefs.GetInt("pack" + id) == 1)
            {
                btn_buy_iap.interactable = false;
                btn_buy.SetActive(false);
                obj_panel_purchased.SetActive(true);
            }
        }
    }
    private void OnEnable()
    {
        NetWorkManager.OnEventBuyPack += SetStatePack;
    }
    private void OnDisable()
    {
        NetWorkManager.OnEventBuyPack -= SetStatePack;
    }

    public void InitPopupComfirm(ModelItemShop model)
    {
        if (popup_confirm != null)
        {
            Destroy(popup_confirm);
        }
        popup_confirm = Instantiate(TowerMain.Instance.prb_popup_comfirm, TowerMain.Instance.main_canvas);
        popup_confirm.transform.GetChild(0).DOScale(Vector3.one, .25f).SetEase(Ease.OutBack);
        popup_confirm.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Are you sure to buy <color=#00FFFF>" + model.name_item + "</color> with <color=#CC00FF>" + model.price_buy + "</color> *";
        popup_confirm.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() => ClickCancelBuyGem());
        popup_confirm.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() => Btn_Buy_Gold(model));
    }
    void BuyGem()
    {
        if (popup_confirm != null)
        {
            Destroy(popup_confirm);
        }
        NetWorkManager.Instance.AddGoldToSever((GameManager.Instance.wavecurrent.waveindex + 1) * TowerMain.Instance.list_item_shop[id].gold, 0);
        IAPManager.Instance.StartCoroutine("SetEffectGold");
    }

    public void InitPopupBuyGem()
    {
        if (popup_confirm != null)
        {
            Destroy(popup_confirm);
        }
        popup_confirm = Instantiate(TowerMain.Instance.prb_popup_comfirm, TowerMain.Instance.main_canvas);
        popup_confirm.transform.GetChild(0).DOScale(Vector3.one, .25f).SetEase(Ease.OutBack);
        popup_confirm.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "You don't have enough Gem, do you want to buy more?";
        popup_confirm.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() => ClickCancelBuyGem());
        popup_confirm.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() => GoToShopGem());
    }


    void ClickCancelBuyGem()
    {
        popup_confirm.transform.GetChild(0).GetChild(1).GetComponent<Button>().interactable = false;
        Destroy(popup_confirm);
    }
    void GoToShopGem()
    {
        popup_confirm.transform.GetChild(0).GetChild(2).GetComponent<Button>().interactable = false;
        Destroy(popup_confirm);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        TowerMain.Instance.Btn_GoToShop_Click(3);
    }
    public void Btn_Buy_Gold(ModelItemShop model)
    {
        popup_confirm.transform.GetChild(0).GetChild(2).GetComponent<Button>().interactable = false;
        btn_buy_iap.interactable = false;
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        IAPManager.Instance.id_item_shop = id;
        Debug.Log("Item" + id);
        new BuyVirtualGoodsRequest().SetShortCode("Item" + id).SetCurrencyType(2).SetQuantity(1).Send((response) => {
            if (!response.HasErrors)
            {
                BuyGem();
                btn_buy_iap.interactable = true;
                Debug.Log("Virtual Goods Bought Successfully...");
            }
            else
            {
                SoundManager.Instance.PlaySound("Event", "SoundEvent/not enough");
                Debug.Log("Error Buying Virtual Goods...");
                Debug.Log(response.Errors.JSON);
                InitPopupBuyGem();
                btn_buy_iap.interactable = true;
            }
        });
    }
    public void Buy_IAP_Click()
    {
        new GooglePlayBuyGoodsRequest()
            .SetSignature("dataSignature")
            .SetSignedData("purchaseData")
            .Send((response) =>
            {
                int currency1Added = (int)response.Currency1Added.Value;
                Debug.Log("Mua Thanh Cong:" + currency1Added);
            });
    }
    public void Buy_IAP_IOS_Click(ModelItemShop model)
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        IAPManager.Instance.id_item_shop = id;
        BuyIap();
    }
    //Popup IAP
    public void AuthentFB()
    {
        Destroy(go_iap);
        NetWorkManager.Instance.AuthencicationFacebook();

    }
    public void BuyIap()
    {
        Destroy(go_iap);
        IAPManager.Instance.BuyShopItem(id);
    }
}
