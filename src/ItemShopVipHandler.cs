/*
 * Fills one VIP subscription card from a ModelShopVip and starts its purchase. LoadData picks the
 * background, layout offsets and remaining-days badge by the model id (0, 1 or 2), writes the
 * benefit texts and wires the buy button to Buy_Vip, which stores the id on IAPManager and calls
 * BuyIap. While the card is enabled it listens to NetWorkManager.OnBuyVip. EventAddDay then
 * redraws the badge, but only on the card whose id matches IAPManager.id_item_shop, so the shared
 * id set before buying decides which card refreshes.
 */
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Spine;
using Spine.Unity;
/// <summary>
/// Item Shop Vip
/// </summary>
public class ItemShopVipHandler : MonoBehaviour
{

    public Text txt_name;
    public Text txt_price;

    public Text txt_gold_exp;
    public Text txt_gold;
    public Text txt_gem;
    public Text txt_auto_wave;
    public GameObject obj_active;
    public Text txt_remain_day;
    public Image img_bg;
    public Text txt_day;
    public Button btn_buy;

    public int id;
    /// <summary>
    /// Rich-text opening tag that paints numbers green; every text that uses it closes the tag with
    /// &lt;/color&gt;.
    /// </summary>
    private string color = "<color=#00ff00>";
    /// <summary>
    /// Must run before the card is used, because it sets id, which Buy_Vip, BuyIap and EventAddDay
    /// all depend on. Ids other than 0, 1 and 2 get no background or badge, only the price and
    /// benefit texts.
    /// </summary>
    public void LoadData(ModelShopVip model)
    {
        id = model.id;
        txt_price.text = model.price + "$";
        switch (model.id)
        {
            case 0:
                img_bg.sprite = Resources.Load<Sprite>("ShopVip/Meika");
                // The Meika card moves the exp text down 50 and the day text up 25 units; Daimyo
                // uses its own offsets, and Shogun keeps the prefab layout.
                txt_gold_exp.transform.localPosition -= new Vector3(0, 50, 0);
                txt_day.transform.localPosition += new Vector3(0, 25, 0);
                // A positive day count means the tier is active, so the badge shows the days left
                // and a looping medal animation is spawned on the card.
                if (NetWorkManager.Instance.meika_day > 0)
                {
                    obj_active.SetActive(true);
                    txt_remain_day.text = NetWorkManager.Instance.meika_day + " days remaining";
                    obj_active.transform.localPosition -= new Vector3(0, 20, 0);
                    GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                    obj_spawn.transform.localPosition = new Vector3(0, 40, 0);
                    obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip1", true);
                    // Index 0 makes the effect the first child, so Unity UI draws it behind the
                    // card's other elements.
                    obj_spawn.transform.SetSiblingIndex(0);

                }
                break;
            case 1:
                img_bg.sprite = Resources.Load<Sprite>("ShopVip/Daimyo");
                txt_auto_wave.transform.localPosition -= new Vector3(0, 30, 0);
                txt_gold_exp.transform.localPosition -= new Vector3(0, 30, 0);
                txt_day.transform.localPosition += new Vector3(0, 20, 0);
                if (NetWorkManager.Instance.daimyo_day > 0)
                {
                    obj_active.SetActive(true);
                    txt_remain_day.text = NetWorkManager.Instance.daimyo_day + " days remaining";
                    obj_active.transform.localPosition -= new Vector3(0, 20, 0);
                    GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                    obj_spawn.transform.localPosition = new Vector3(0, 40, 0);
                    obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip2", true);
                    obj_spawn.transform.SetSiblingIndex(0);
                }
                break;
            case 2:
                img_bg.sprite = Resources.Load<Sprite>("ShopVip/Shogun");
                if (NetWorkManager.Instance.shogun_day > 0)
                {
                    obj_active.SetActive(true);
                    txt_remain_day.text = NetWorkManager.Instance.shogun_day + " days remaining";
                    GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                    obj_spawn.transform.localPosition = new Vector3(0, 60, 0);
                    obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip3", true);
                    obj_spawn.transform.SetSiblingIndex(0);
                }
                break;

        }
        // The exp and gold line is always written. The other three lines are filled only when
        // their value is above zero, so a zero leaves the prefab's text as it is.
        txt_gold_exp.text = color + model.percent_gold_exp + "%</color> bonus exp and gold";
        if (model.auto_wave > 0)
            txt_auto_wave.text = color + model.auto_wave + "</color> auto waves/day";
        if (model.gold > 0)
            txt_gold.text = color + (model.gold + (int)NetWorkManager.Instance.level * 250) + "</color> Gold";
        if (model.gem > 0)
        {
            txt_gem.text = "Gems limit + " + color + model.gem + "</color>";
        }

        // The lambda captures model.id, which is the same value LoadData stored in the id field.
        btn_buy.onClick.AddListener(() => Buy_Vip(model.id));
    }
    private GameObject go;
    /// <summary>
    /// Clears both the isShogun and isDaimyo flags on NetWorkManager, then records the tier as the
    /// pending shop item before the store purchase starts. The parameter hides the field but holds
    /// the same value, since both come from model.id.
    /// </summary>
    void Buy_Vip(int id)
    {
        NetWorkManager.Instance.isShogun = 0;
        NetWorkManager.Instance.isDaimyo = 0;
        // EventAddDay later compares against this pending id to find the card to refresh.
        IAPManager.Instance.id_item_shop = id;
        BuyIap();
    }
    //Popup Facebook

    public void AuthentFb()
    {
        Destroy(go);
        NetWorkManager.Instance.AuthencicationFacebook();
    }
    //BuyIap - Purchase
    public void BuyIap()
    {
        Destroy(go);
        // Passes the field id to IAPManager, which carries out the store purchase.
        IAPManager.Instance.BuyShopItem(id);
    }

    /// <summary>
    /// Runs on OnBuyVip. Every enabled card receives the event, and the guard below lets only the
    /// card that started the purchase redraw. The tier is looked up in
    /// NetWorkManager.list_model_vip at index id, so the entry at that index chooses the case.
    /// </summary>
    void EventAddDay()
    {
        if (IAPManager.Instance.id_item_shop == this.id)
        {
            switch (NetWorkManager.Instance.list_model_vip[id].id)
            {
                case 0:
                    img_bg.sprite = Resources.Load<Sprite>("ShopVip/Meika");
                    // Unlike LoadData, this redraw moves no texts or badge. It only sets the
                    // sprite, the days text and a new medal effect.
                    if (NetWorkManager.Instance.meika_day > 0)
                    {
                        obj_active.SetActive(true);
                        txt_remain_day.text = NetWorkManager.Instance.meika_day + " days remaining";
                        GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                        obj_spawn.transform.localPosition = new Vector3(0, 40, 0);
                        obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip1", true);
                        obj_spawn.transform.SetSiblingIndex(0);
                    }
                    break;
                case 1:
                    img_bg.sprite = Resources.Load<Sprite>("ShopVip/Daimyo");
                    if (NetWorkManager.Instance.daimyo_day > 0)
                    {
                        obj_active.SetActive(true);
                        txt_remain_day.text = NetWorkManager.Instance.daimyo_day + " days remaining";
                        GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                        obj_spawn.transform.localPosition = new Vector3(0, 40, 0);
                        obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip2", true);
                        obj_spawn.transform.SetSiblingIndex(0);
                    }
                    break;
                case 2:
                    img_bg.sprite = Resources.Load<Sprite>("ShopVip/Shogun");
                    if (NetWorkManager.Instance.shogun_day > 0)
                    {
                        obj_active.SetActive(true);
                        txt_remain_day.text = NetWorkManager.Instance.shogun_day + " days remaining";
                        GameObject obj_spawn = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Medal"), this.transform);
                        obj_spawn.transform.localPosition = new Vector3(0, 60, 0);
                        obj_spawn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "vip3", true);
                        obj_spawn.transform.SetSiblingIndex(0);
                    }
                    break;

            }
            Debug.Log("Event Vip");
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps inactive cards from handling the
    /// static event.
    /// </summary>
    private void OnEnable()
    {
        NetWorkManager.OnBuyVip += EventAddDay;
    }
    private void OnDisable()
    {
        NetWorkManager.OnBuyVip -= EventAddDay;
    }
}
