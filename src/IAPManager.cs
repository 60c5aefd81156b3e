/*
 * Runs in-app purchasing for the shop. It registers the product IDs held by NetWorkManager with
 * Unity IAP and starts purchases for the selected shop or VIP entry. Each store receipt goes to a
 * GameSparks 'verifyIap' event, and a reply with no errors and status 0 grants gold, gems or VIP
 * through NetWorkManager. The static store controller and extension provider are set only in
 * OnInitialized, and the buy and restore calls check them first. The selected entry is carried by
 * the shared id_item_shop field and by TowerMain's type_shop, which BuyShopItem, ProcessPurchase
 * and the effect coroutines all read. The remaining coroutines play Spine gold and gem animations,
 * floating text, hero pack reveals, daily rewards and ad rewards, and EventLog and EventLogAds
 * report grants to GameSparks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Acts as the Unity IAP store listener: after UnityPurchasing.Initialize receives this instance,
/// Unity IAP calls back into OnInitialized, OnInitializeFailed, ProcessPurchase and
/// OnPurchaseFailed.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component. Start skips InitializePurchasing
    /// when it is already set, and IsInitialized needs both this and the provider below.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Holds the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static IAPManager Instance;
    public GameObject obj_effect_buy;
    public GameObject obj_effect_buy_gem;
    public Spine.Unity.SkeletonAnimation anim_buy_gem;
    public Spine.Unity.SkeletonAnimation anim_buy_gold;
    /// <summary>
    /// Index of the shop or VIP entry being bought. ProcessPurchase and SetEffect read this field
    /// instead of the product in the store event, so it must still hold the bought entry's index
    /// when the store answers.
    /// </summary>
    public int id_item_shop;
    public GameObject img_hero_pack;
    public GameObject obj_panel_pack;
    public GameObject prb_panel_pack;
    public GameObject[] list_icon_hero;
    public GameObject obj_txt_gold;
    public GameObject icon_bg;
    /// <summary>
    /// Scratch list that SetEffect refills with the indices of heroes still locked; pack rewards
    /// are drawn from it at random.
    /// </summary>
    List<int> list_locked_hero = new List<int>();
    /// <summary>
    /// Set once a hero pack panel is shown; Update then waits for a click to remove the panel.
    /// </summary>
    bool isPack;
    public GameObject obj_effect_pack;
    private GameObject effect_pack;
    /// <summary>
    /// Package name resolved in ProcessPurchase and sent as productId for verification.
    /// </summary>
    string package;
    /// <summary>
    /// Filled from the 'sanbox' value of the verification reply; EventLog only sends when it is 0.
    /// </summary>
    public int check_iap;

    private void Awake()
    {
        // A second instance returns here and leaves Instance pointing at the first one; the second
        // is not destroyed.
        if (Instance != null)
            return;
        Instance = this;
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The product list comes from NetWorkManager.list_iap, so initialization must wait until
        // that data has loaded.
        yield return new WaitUntil(() => NetWorkManager.Instance.isLoadData == true);

        if (m_StoreController == null)
        {
            // Kh?i t?o m?t s? thí?ng m?i n?u ch?a làm
            InitializePurchasing();
        }
        // After a short pause, moves both Spine effect renderers to the UI sorting layer so they
        // draw over the interface, then hides them until a purchase effect turns them on.
        yield return new WaitForSeconds(0.4f);
        obj_effect_buy.GetComponent<MeshRenderer>().sortingLayerName = "UI";
        obj_effect_buy.SetActive(false);
        obj_effect_buy_gem.GetComponent<MeshRenderer>().sortingLayerName = "UI";
        obj_effect_buy_gem.SetActive(false);
    }

    /// <summary>
    /// Registers every package in NetWorkManager.list_iap and hands this listener to Unity IAP. The
    /// result arrives later in OnInitialized or OnInitializeFailed, so purchases cannot start until
    /// that callback has run.
    /// </summary>
    public void InitializePurchasing()
    {
        // N?u ?ã khuy?n kh?ch hàng don v? v?i các ?u tiên thí?ng m?i
        if (IsInitialized())
        {
            return;
        }



        // T?o lu?ng thí?ng m?i và thêm các m?t hàng, mapping product c?a store s? ???c bi?t
        var builder = ConfigurationBuilder.Instance
            (StandardPurchasingModule.Instance());

        // Each ID is added as Consumable, so the same product can be bought again once its
        // purchase is confirmed.
        for (int i = 0; i < NetWorkManager.Instance.list_iap.Count; i++)
        {
            builder.AddProduct(NetWorkManager.Instance.list_iap[i], ProductType.Consumable);
        }
        


        // Kh?I t?O thí?ng m?i
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// True only after OnInitialized has stored both the controller and the extension provider.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Logs an add-to-cart analytics event for entry id, then starts the store purchase for that
    /// entry's package. Entries 17 and 18 log a fixed package name and price. Other IAP entries log
    /// the shop list's package and price_buy, and VIP entries log the VIP list's package and price.
    /// </summary>
    public void BuyShopItem(int id)
    {
        if(id == 17)
        {
            GameManager.Instance.LogAddedToCartEvent("cw_advance", 4.99);
        }else if(id == 18)
        {
            GameManager.Instance.LogAddedToCartEvent("cw_pack_blitz", 29.99);
        }
        else
        {
            if (TowerMain.Instance.type_shop == TYPE_SHOP.IAP)
                GameManager.Instance.LogAddedToCartEvent(TowerMain.Instance.list_item_shop[id].package, TowerMain.Instance.list_item_shop[id].price_buy);
            else
                GameManager.Instance.LogAddedToCartEvent(NetWorkManager.Instance.list_model_vip[id].package, NetWorkManager.Instance.list_model_vip[id].price);
        }
            

        // The purchase looks up the package by id in the list for the current shop type, including
        // for 17 and 18; any other shop type buys nothing. Rewards are granted later by
        // id_item_shop, not by this id, so the two must match for the reward to fit the product.
        if(TowerMain.Instance.type_shop == TYPE_SHOP.IAP)
            BuyProductID(TowerMain.Instance.list_item_shop[id].package);
        else if (TowerMain.Instance.type_shop == TYPE_SHOP.VIP)
            BuyProductID(NetWorkManager.Instance.list_model_vip[id].package);
    }

    /// <summary>
    /// Looks the ID up among the products registered in InitializePurchasing and starts the store
    /// flow. An unknown or unavailable product and an uninitialized store both only log a message,
    /// so the caller gets no signal of failure.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // N?u nhu IAP ã kh?i t?O
        if (IsInitialized())
        {
            // L?y ra ?Í m?t hàng trên t?t c? các store
            Product product = m_StoreController.products.WithID(productId);



            // N?u m?t hàng tìm th?y ?Ñ s?n sàng ?? mua
            if (product != null && product.availableToPurchase)
            {
                // Mua m?t hàng
                m_StoreController.InitiatePurchase(product);
            }
            // Có l?i khi có s?n ph?m ho?c s?n ph?m không t?n t?i trên t?t c? các store

            else
            {
                Debug.Log("Loi: khong co san phan hoac san pham khong ton tai tren store");
            }
        }
        // áu ra giao d?ch th?t në?c là ch?m ?Ít qua New UnityIAP
        else
        {
            Debug.Log("Loi: chua khoi tao Unity Purchasing day du");
        }

    }

    /// <summary>
    /// Unity IAP calls this after a successful Initialize; storing both handles is what makes
    /// IsInitialized true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Có 2 bi?n s? form Unity IAP
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Only logs the reason. The store stays uninitialized, so IsInitialized refuses every later
    /// purchase and restore call.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Called by Unity IAP for each completed store transaction. It picks the package name from
    /// id_item_shop and the current shop type, forwards the receipt to the GameSparks 'verifyIap'
    /// event, and grants rewards only from that event's reply. It always returns Pending, so the
    /// transaction stays open until ConfirmPendingPurchase runs inside the reply callback.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (TowerMain.Instance.type_shop == TYPE_SHOP.VIP)
        {
            package = NetWorkManager.Instance.list_model_vip[id_item_shop].package;
        }
        else if(TowerMain.Instance.type_shop == TYPE_SHOP.IAP)
        {
            // Entries 17 and 18 use fixed package names, the same names BuyShopItem logs for them;
            // every other IAP entry takes its package from the shop list.
            if (id_item_shop == 17)
            {
                package = "cw_advance";
            }
            else if(id_item_shop == 18)
            {
                package = "cw_pack_blitz";
            }
            else
            {
                package = TowerMain.Instance.list_item_shop[id_item_shop].package;
            }
        }

        // The receipt is a JSON envelope whose Payload holds the store-specific data. With no
        // receipt or an empty Payload, nothing is verified or granted, and the result is still
        // Pending.
        UnifiedReceipt receipt = JsonUtility.FromJson<UnifiedReceipt>(args.purchasedProduct.receipt);
        if (receipt != null && !string.IsNullOrEmpty(receipt.Payload))
        {
            // The payload's inner json is what the server checks. It is tagged with the resolved
            // package name and the ANDROID platform.
            UnityChannelPurchaseReceipt purchase = JsonUtility.FromJson<UnityChannelPurchaseReceipt>(receipt.Payload);
            Debug.Log("receipt:");
            var verifyIapRequest = new LogEventRequest().SetEventKey("verifyIap")
            .SetEventAttribute("receipt", purchase.json).SetEventAttribute("productId", package).SetEventAttribute("platform", "ANDROID");
            verifyIapRequest.Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Vertify Gamesparks IOS thanh cong");
                    // The transaction is confirmed with the store only when the server returns a
                    // non-empty orderId; otherwise it stays pending.
                    if (response.ScriptData.GetString("orderId") != string.Empty)
                    {
                        m_StoreController.ConfirmPendingPurchase(args.purchasedProduct);
                    }
                    // Stored before the status check, so the EventLog calls made by later effects
                    // use this purchase's flag.
                    check_iap = (int)response.ScriptData.GetInt("sanbox");
                    // Rewards are granted only when status is 0, and only for the shop type that
                    // is active when the reply arrives, not when the purchase began.
                    if (response.ScriptData.GetInt("status") == 0)
                    {
                        if (TowerMain.Instance.type_shop == TYPE_SHOP.IAP)
                        {
                            // Entries below 15 multiply their gold by gold_replay as a long. For
                            // example, gold 1000 with gold_replay 3 grants 3000. price_buy is
                            // rounded to a whole number for the last argument.
                            if (id_item_shop < 15)
                            {
                                NetWorkManager.Instance.BuyGoldGemIAP((long)NetWorkManager.Instance.gold_replay * TowerMain.Instance.list_item_shop[id_item_shop].gold, TowerMain.Instance.list_item_shop[id_item_shop].gem,
                                    Mathf.RoundToInt(TowerMain.Instance.list_item_shop[id_item_shop].price_buy));
                            }                                
                            else if(id_item_shop == 17)
                            {
                                // Entry 17 adds 1500 gold per player level; base gold 20000 at
                                // level 10 grants 35000.
                                NetWorkManager.Instance.BuyGoldGemIAP(TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level*1500, TowerMain.Instance.list_item_shop[id_item_shop].gem,
                                    Mathf.RoundToInt(TowerMain.Instance.list_item_shop[id_item_shop].price_buy));
                            }
                            else if(id_item_shop == 18)
                            {
                                // Entry 18 adds 380 gold per level; base gold 10000 at level 5
                                // grants 11900.
                                NetWorkManager.Instance.BuyGoldGemIAP(TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level*380, TowerMain.Instance.list_item_shop[id_item_shop].gem,
                                    Mathf.RoundToInt(TowerMain.Instance.list_item_shop[id_item_shop].price_buy));
                            }
                            else
                            {
                                // Entries 15, 16 and 19 onward grant their listed gold and gems
                                // unscaled.
                                NetWorkManager.Instance.BuyGoldGemIAP(TowerMain.Instance.list_item_shop[id_item_shop].gold, TowerMain.Instance.list_item_shop[id_item_shop].gem,
                                    Mathf.RoundToInt(TowerMain.Instance.list_item_shop[id_item_shop].price_buy));
                            }
                            
                        }                            
                        else if (TowerMain.Instance.type_shop == TYPE_SHOP.VIP)
                            NetWorkManager.Instance.Event_Actived_Vip(NetWorkManager.Instance.list_model_vip[id_item_shop].name, Mathf.RoundToInt(NetWorkManager.Instance.list_model_vip[id_item_shop].price));
                    }
                }
                else
                {
                    // A verification error is only logged; the transaction is neither confirmed
                    // nor rewarded.
                    Debug.Log("Loi Vertify Android");
                    Debug.Log(response.Errors.JSON);
                }
            });

            // Logged as soon as the request is sent, before the server has answered.
            Debug.Log("MuaThanhCong");
        }
        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Plays the reward presentation for the entry in id_item_shop, placed 10 units ahead of the
    /// camera along z. Entries 3–14 show a single gem or gold burst. Entries 0–2, 15, 17 and 18
    /// show gold, then gems, then pack heroes. Entries 16, 19, 20 and 21 show hyperloop, auto-wave
    /// or background effects. Every path ends by logging the purchase with the entry's package.
    /// </summary>
    IEnumerator SetEffect()
    {
        Vector3 vec = Camera.main.gameObject.transform.position + new Vector3(0, 0, 10);
        // Entries 3–8 are gem packs using animations gem1 to gem6 (id minus 2); entries 9–14 are
        // gold packs using gold1 to gold6 (id minus 8).
        if (id_item_shop > 2 && id_item_shop < 15)
        {
            GameObject go;
            if (id_item_shop < 9)
            {
                anim_buy_gem.state.SetAnimation(0, ("gem" + (id_item_shop - 2)), false);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
                obj_effect_buy_gem.SetActive(true);
                obj_effect_buy_gem.transform.position = vec;
                go = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gem);
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            }
            else
            {
                anim_buy_gold.state.SetAnimation(0, ("gold" + (id_item_shop - 8)), false);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
                obj_effect_buy.SetActive(true);
                obj_effect_buy.transform.position = vec;
                go = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
                // Displayed gold is scaled by gold_replay, the same amount ProcessPurchase grants
                // for entries below 15.
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((long)TowerMain.Instance.list_item_shop[id_item_shop].gold * NetWorkManager.Instance.gold_replay);
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            }

            // When the entry also carries auto waves, the same text object is reused after a
            // second to show the auto-wave count.
            if (TowerMain.Instance.list_item_shop[id_item_shop].auto > 0)
            {
                yield return new WaitForSeconds(1.0f);
                GameObject effect_auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), vec, Quaternion.identity);
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.list_item_shop[id_item_shop].auto + " Auto Wave";
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                Destroy(effect_auto, 1.5f);
            }
            yield return new WaitForSeconds(1.5f);
            Destroy(go);
            obj_effect_buy_gem.SetActive(false);
            obj_effect_buy.SetActive(false);
            // Logged as 'gem' for both gem and gold entries, after the effects are hidden.
            EventLog("gem", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy, (long)TowerMain.Instance.list_item_shop[id_item_shop].gold * NetWorkManager.Instance.gold_replay,
                TowerMain.Instance.list_item_shop[id_item_shop].gem, TowerMain.Instance.list_item_shop[id_item_shop].auto, 0);

            
        }
        else if (id_item_shop < 3 || id_item_shop == 15 || id_item_shop == 17 || id_item_shop == 18)
        {
            // Gold plays first and gems follow 1.5 seconds later. Entries 0–2 use animations gold1
            // to gold3 (id plus 1); entries 15, 17 and 18 always use gold3.
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");       
            if(id_item_shop == 15)
            {
                anim_buy_gold.state.SetAnimation(0, ("gold3"), false);
            }
            else if(id_item_shop == 17 || id_item_shop == 18)
            {
                anim_buy_gold.state.SetAnimation(0, ("gold3"), false);
            }
            else
            {
                anim_buy_gold.state.SetAnimation(0, ("gold" + (id_item_shop + 1)), false);
            }
            
            obj_effect_buy.SetActive(true);
            obj_effect_buy.transform.position = vec;
            GameObject go = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            // The gold text follows the grant rules: entries 0–2 scale by gold_replay, entry 15
            // shows raw gold, and entries 17 and 18 add 1500 or 380 per level.
            if (id_item_shop < 3)
            {
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((long)TowerMain.Instance.list_item_shop[id_item_shop].gold * NetWorkManager.Instance.gold_replay);
            }
            else if (id_item_shop == 15)
            {
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gold);
            }else if(id_item_shop == 17)
            {
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level * 1500);
            }
            else if(id_item_shop == 18)
            {
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level * 380);
            }
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.5f);
            Destroy(go);
            obj_effect_buy.SetActive(false);
            if(id_item_shop == 15)
            {
                anim_buy_gem.state.SetAnimation(0, ("gem3"), false);
            }
            else if(id_item_shop == 17 || id_item_shop == 18)
            {
                anim_buy_gem.state.SetAnimation(0, ("gem3"), false);
            }
            else
            {
                anim_buy_gem.state.SetAnimation(0, ("gem" + (id_item_shop + 1)), false);
            }            
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            obj_effect_buy_gem.SetActive(true);
            obj_effect_buy_gem.transform.position = vec;
            GameObject go1 = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            go1.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gem);
            go1.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.5f);
            Destroy(go1);
            obj_effect_buy_gem.SetActive(false);
            // Only entry 18 adds an auto-wave burst and then a 'vip2' animation. Both appear at
            // the world origin rather than at the camera-based position.
            if (id_item_shop == 18)
            {
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
                GameObject effect_auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
                GameObject txt_auto = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
                txt_auto.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].auto) + " Auto Waves";
                txt_auto.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                Destroy(effect_auto, 1.2f);
                Destroy(txt_auto, 1.2f);
                yield return new WaitForSeconds(1.2f);

                SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
                GameObject vip = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectBuyVip"), Vector3.zero, Quaternion.identity);
                vip.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, ("vip2"), false);
                yield return new WaitForSeconds(1.5f);
                Destroy(vip);
            }
            // Entries 0–2 draw heroes at random from those still locked; entries 15, 17 and 18
            // each unlock one fixed hero.
            if (id_item_shop != 15 && id_item_shop != 17 && id_item_shop != 18)
            {
                list_locked_hero.Clear();
                #region spawn

                for (int i = 0; i < NetWorkManager.Instance.list_model_item.Count; i++)
                {
                    // A hero counts as locked when its item type is 1 and its state is -2. Index
                    // 18 is left out; it is the hero that entry 15 grants.
                    if (NetWorkManager.Instance.list_model_item[i].type == 1 && i != 18 && NetWorkManager.Instance.list_model_state[i].state == -2)
                    {
                        list_locked_hero.Add(i);
                    }
                }

                // With no locked heroes left, no panel opens and no 'pack' event is logged.
                if (list_locked_hero.Count > 0)
                {
                    obj_panel_pack = Instantiate(prb_panel_pack, TowerMain.Instance.main_canvas);
                    effect_pack = Instantiate(obj_effect_pack, TowerMain.Instance.main_canvas);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                    yield return new WaitForSeconds(2.0f);
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                    int index = 0;
                    // The count is taken before the loop because RemoveAt shrinks the list on
                    // every pass.
                    int count_locked_hero = list_locked_hero.Count;
                    for (int i = 0; i < count_locked_hero; i++)
                    {
                        // index counts the heroes granted. The breaks cap entry 0 at 1 hero, entry
                        // 1 at 3 and entry 2 at 5, and the locked count caps all three. For
                        // example, entry 2 with 2 locked heroes grants both and logs hero = 2.
                        index++;

                        // Picks uniformly among the heroes left and removes the pick afterwards,
                        // so no hero is granted twice. Its state changes from -2 to -1 before
                        // EventBuyHero is sent.
                        int rand = UnityEngine.Random.Range(0, list_locked_hero.Count);
                        NetWorkManager.Instance.list_model_state[list_locked_hero[rand]].state = -1;
                        NetWorkManager.Instance.EventBuyHero();
                        InitHeroBuyPack(list_locked_hero[rand], i);
                        list_locked_hero.RemoveAt(rand);
                        if (id_item_shop == 1)
                        {
                            if (index > 2)
                                break;
                        }
                        else if (id_item_shop == 2)
                        {
                            if (index > 4)
                                break;
                        }
                        else if (id_item_shop == 0)
                        {
                            if (index > 0)
                                break;
                        }
                    }
                    EventLog("pack", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy,
                        TowerMain.Instance.list_item_shop[id_item_shop].gold, TowerMain.Instance.list_item_shop[id_item_shop].gem, 0, index);
                    // Lets Update close the panel on the next click.
                    isPack = true;
                }
                #endregion
            }
            else if (id_item_shop == 15)
            {
                EventLog("first_pack", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy,
                    TowerMain.Instance.list_item_shop[id_item_shop].gold, TowerMain.Instance.list_item_shop[id_item_shop].gem, 0, 1);
                #region first-pack
                obj_panel_pack = Instantiate(prb_panel_pack, TowerMain.Instance.main_canvas);
                effect_pack = Instantiate(obj_effect_pack, TowerMain.Instance.main_canvas);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                yield return new WaitForSeconds(2.0f);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                // Entry 15 unlocks hero 18 and then removes the first row of the shop content.
                NetWorkManager.Instance.list_model_state[18].state = -1;
                NetWorkManager.Instance.EventBuyHero();
                InitHeroBuyPack(18, 0);
                isPack = true;
                Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(0).gameObject);
                #endregion
            }
            else if(id_item_shop == 17)
            {
                EventLog("advance_pack", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy, TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level * 1500,
                    TowerMain.Instance.list_item_shop[id_item_shop].gem, 0, 1);
                obj_panel_pack = Instantiate(prb_panel_pack, TowerMain.Instance.main_canvas);
                effect_pack = Instantiate(obj_effect_pack, TowerMain.Instance.main_canvas);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                yield return new WaitForSeconds(2.0f);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                NetWorkManager.Instance.list_model_state[29].state = -1;
                NetWorkManager.Instance.EventBuyHero();
                InitHeroBuyPack(29, 0);
                isPack = true;
                // Entry 17 unlocks hero 29. While the shop object exists, it removes row 0 when
                // starter_pack is 1 and row 1 otherwise.
                if(TowerMain.Instance.go != null)
                {
                    if(NetWorkManager.Instance.starter_pack == 1)
                    {
                        Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(0).gameObject);
                    }
                    else
                    {
                        Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(1).gameObject);
                    }
                }
            }else if(id_item_shop == 18)
            {
                // Logged with a fixed auto count of 250 and gold raised by 380 per level.
                EventLog("blitz_pack", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy, TowerMain.Instance.list_item_shop[id_item_shop].gold + (int)NetWorkManager.Instance.level * 380,
                   TowerMain.Instance.list_item_shop[id_item_shop].gem, 250, 1);
                obj_panel_pack = Instantiate(prb_panel_pack, TowerMain.Instance.main_canvas);
                effect_pack = Instantiate(obj_effect_pack, TowerMain.Instance.main_canvas);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
                yield return new WaitForSeconds(2.0f);
                SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
                NetWorkManager.Instance.list_model_state[30].state = -1;
                NetWorkManager.Instance.EventBuyHero();
                InitHeroBuyPack(30, 0);
                isPack = true;
                if (TowerMain.Instance.go != null)
                {
                    // Same row rule as entry 17, keyed on blitz_pack.
                    if (NetWorkManager.Instance.blitz_pack == 1)
                    {
                        Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(0).gameObject);
                    }
                    else
                    {
                        Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(1).gameObject);
                    }
                }
            }
        }
        else if(id_item_shop == 16)
        {
            // Entry 16 shows the hyperloop effect with text fixed at 100 rather than read from the
            // shop entry.
            EventLog("hyperloop", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy, 0, 0, 0, 0);
            GameObject go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), TowerMain.Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            GameObject txt = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            txt.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(100L);
            txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go);
            Destroy(txt);
        }else if(id_item_shop == 19)
        {
            // Entry 19 does not wait. Its effect and text destroy themselves after 1.5 seconds
            // while the coroutine goes straight on to log the purchase.
            GameObject auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), vec, Quaternion.identity);
            GameObject go = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.list_item_shop[id_item_shop].auto + " Auto Wave";
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            Destroy(auto, 1.5f);
            Destroy(go, 1.5f);
        }
        else if(id_item_shop == 20)
        {
            // Entry 20 shows its auto waves, then after 1.5 seconds shows its hyper amount from
            // the shop entry.
            GameObject auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), vec, Quaternion.identity);
            GameObject go = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.list_item_shop[id_item_shop].auto + " Auto Wave";
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            Destroy(auto, 1.5f);
            Destroy(go, 1.5f);
            yield return new WaitForSeconds(1.5f);
            GameObject effect = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), TowerMain.Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            GameObject go1 = Instantiate(obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
            go1.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].hyper);
            go1.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(effect);
            Destroy(go1);
        }else if(id_item_shop == 21)
        {
            // Entry 21 plays the background effect and, if the shop object exists, removes the
            // fourth row of the shop content.
            GameObject effect = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_BG"), TowerMain.Instance.main_canvas);
            SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
            Destroy(effect, 1.5f);
            if (TowerMain.Instance.go != null)
            {
                Destroy(TowerMain.Instance.go.GetComponent<ShopIAPController>().prb_content.transform.GetChild(3).gameObject);
            }
        }
        // Reached for every id, including ids that no branch above handles.
        GameManager.Instance.LogPurchased(TowerMain.Instance.list_item_shop[id_item_shop].package);
    }

    /// <summary>
    /// Adds a hero avatar under the current effect_pack and moves it to a slot at height 2.5.
    /// effect_pack must already exist, as SetEffect creates it before calling this.
    /// </summary>
    public void InitHeroBuyPack(int id, int index)
    {
        Vector3 vec = Camera.main.gameObject.transform.position + new Vector3(0, 0, 10);
        GameObject icon = Instantiate(img_hero_pack, effect_pack.transform);
        icon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Hero_Icon/" + NetWorkManager.Instance.list_model_item[id].avatar);
        // Remaps slot order 0, 1, 2, 3, 4 to 0, 1, -1, 2, -2, so at 1.7 units per step the icons
        // fan out alternately right and left of center: x offsets 0, 1.7, -1.7, 3.4, -3.4. Slots
        // above 4 keep their value.
        if (index == 2) index = -1;
        else if (index == 3) index = 2;
        else if (index == 4) index = -2;
        icon.transform.DOMove(new Vector3(vec.x + 1.7f * index, 2.5f), 0.25f);
        icon.transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.25f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Shows a gold burst using animation gold(id minus 8). The amount is multiplied by the current
    /// wave number: waveindex 0 gives 1x and waveindex 4 gives 5x. The same amount is logged as a
    /// 'gold' event.
    /// </summary>
    IEnumerator SetEffectGold()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
        anim_buy_gold.state.SetAnimation(0, ("gold" + (id_item_shop - 8)), false);
        obj_effect_buy.SetActive(true);
        GameObject go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(TowerMain.Instance.list_item_shop[id_item_shop].gold * (GameManager.Instance.wavecurrent.waveindex + 1));
        go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.2f);
        Destroy(go);
        obj_effect_buy.SetActive(false);
        EventLog("gold", TowerMain.Instance.list_item_shop[id_item_shop].name_item, TowerMain.Instance.list_item_shop[id_item_shop].price_buy, TowerMain.Instance.list_item_shop[id_item_shop].gold * (GameManager.Instance.wavecurrent.waveindex + 1),
            0, 0, 0);
    }

    /// <summary>
    /// Shows auto_daimyo plus auto_shogun as auto waves at the origin. This method is not a
    /// coroutine, so the timed Destroy calls remove both objects.
    /// </summary>
    public void SetEffectAutoVip()
    {
        GameObject go = null;
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
        GameObject auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
        go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((int)NetWorkManager.Instance.auto_daimyo + (int)NetWorkManager.Instance.auto_shogun) + " Auto Waves";
        go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        Destroy(auto, 1.2f);
        Destroy(go, 1.2f);
    }

    /// <summary>
    /// Plays the daily reward for index_day. The day is 1-based, so day 1 reads element 0. After
    /// 1.2 seconds it advances index_day and calls TowerMain.EventDayReward, so each run uses up
    /// one day.
    /// </summary>
    public IEnumerator SetEffectReward()
    {
        GameObject go = null;
        switch (NetWorkManager.Instance.list_model_reward[NetWorkManager.Instance.index_day-1].type)
        {
            case "gold":
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
                anim_buy_gold.state.SetAnimation(0, ("gold" + 2), false);
                obj_effect_buy.SetActive(true);
                go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.list_model_reward[NetWorkManager.Instance.index_day - 1].value_reward);
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                break;
            case "gem":
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
                anim_buy_gem.state.SetAnimation(0, ("gem" + 2), false);
                obj_effect_buy_gem.SetActive(true);
                go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.list_model_reward[NetWorkManager.Instance.index_day - 1].value_reward);
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                break;
            case "auto":
                SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
                GameObject auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
                go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
                go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(NetWorkManager.Instance.list_model_reward[NetWorkManager.Instance.index_day - 1].value_reward) + " Auto Waves";
                go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                Destroy(auto, 1.2f);
                break;
        }
        yield return new WaitForSeconds(1.2f);
        Destroy(go);
        obj_effect_buy.SetActive(false);
        obj_effect_buy_gem.SetActive(false);
        NetWorkManager.Instance.index_day++;
        TowerMain.Instance.EventDayReward();
    }

    public IEnumerator SetEffectWatchVideo(string ads)
    {
        // Logs the ad reward before the effect plays. gold_reward is cast to int for both the log
        // and the text.
        EventLogAds(ads, (int)GameManager.Instance.gold_reward);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
        anim_buy_gold.state.SetAnimation(0, ("gold" + 2), false);
        obj_effect_buy.SetActive(true);
        GameObject go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber((int)GameManager.Instance.gold_reward);
        go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.2f);
        Destroy(go);
        obj_effect_buy.SetActive(false);
    }

    public IEnumerator SetEffectVipGoldGem()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
        anim_buy_gold.state.SetAnimation(0, ("gold" + 2), false);
        obj_effect_buy.SetActive(true);
        GameObject go = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        // Display only; nothing is granted here. Level 4 shows 50000 + 4 × 250 = 51000.
        go.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(50000 + (int)NetWorkManager.Instance.level * 250);
        go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.2f);
        Destroy(go);
        obj_effect_buy.SetActive(false);

        SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
        anim_buy_gem.state.SetAnimation(0, ("gem" + 2), false);
        obj_effect_buy_gem.SetActive(true);
        GameObject go1 = Instantiate(obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        // A fixed message follows the gold, and its text object removes itself after 1.2 seconds.
        go1.GetComponent<TextMesh>().text = "Maximum gem limit +150";
        go1.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        Destroy(go1,1.2f);
        yield return new WaitForSeconds(1.2f);
        obj_effect_buy_gem.SetActive(false);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs the store-specific ID and the reason; no reward or state change follows.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    // Update is called once per frame
    void Update()
    {
        // The first left mouse press while a pack panel is shown destroys the panel and
        // effect_pack, and the hero icons go with it because InitHeroBuyPack creates them as
        // children of effect_pack.
        if (isPack)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isPack = false;
                Destroy(obj_panel_pack);
                Destroy(effect_pack);
            }
        }
    }


    /// <summary>
    /// Sends a purchase summary as a JSON string to the GameSparks 'EVENT_LOG_BUY' event, but only
    /// when check_iap is 0. check_iap keeps the value from the most recent verification, so effects
    /// logged later use that flag. Server errors are only logged.
    /// </summary>
    public void EventLog(string type, string name, float price, long gold = 0, int gem = 0, int auto = 0, int hero = 0)
    {
        if (check_iap == 0)
        {
            JSONObject json = new JSONObject();
            json.AddField("type", type);
            json.AddField("name", name);
            json.AddField("price", price);
            json.AddField("gold", gold);
            json.AddField("gem", gem);
            json.AddField("auto", auto);
            json.AddField("hero", hero);
            json.AddField("platform", "ANDROID");
            Debug.Log(json.ToString());
            var logEventRequest = new LogEventRequest().SetEventKey("EVENT_LOG_BUY").SetEventAttribute("LOG_BUY", json.ToString());
            logEventRequest.Send((response) =>
            {
                if (!response.HasErrors)
                {

                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
        }
    }

    /// <summary>
    /// Sends the ad name and gold amount to 'LOG_ADS' every time; unlike EventLog, it has no
    /// check_iap gate.
    /// </summary>
    public void EventLogAds(string ads, int gold = 0)
    {
        JSONObject json = new JSONObject();
        json.AddField("gold", gold);
        json.AddField("ads", ads);
        json.AddField("platform", "ANDROID");
        Debug.Log(json.ToString());
        var logEventRequest = new LogEventRequest().SetEventKey("LOG_ADS").SetEventAttribute("JSON_LOG", json.ToString());
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {

            }
            else
            {
                Debug.Log(response.Errors.JSON);
            }
        });
    }


    /// <summary>
    /// Restoring runs only on iPhone and macOS players, through the Apple extension. Elsewhere, or
    /// before initialization, it only logs. Restored transactions come back through ProcessPurchase
    /// like new purchases.
    /// </summary>
    public void RestorePurchase()
    {
        // N?u IAP không kh?i t?O FAIL
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // IOS v‡ OS X dãng t?i sao ph?i xay d?ng l?i RestotePurchases
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Truy xu?t ra Apple store v? Apple extension ?? thao tác tính n?ng Apple d?c thã
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // B?t ??u ti?n trị qu‡ tr?nh RestorePurchases, k?t qu? tr? qua nhi?u l?n
            // N?u không có vi?c mua hàng ph?c h?i (vd: mua l?i không xu?t hi?n)
            apple.RestoreTransactions((result) =>
            {
                // The callback reports only whether the restore request finished, not which items
                // were restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
}
