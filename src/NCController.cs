using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameSparks.Core;

public class NCController : MonoBehaviour
{
    public Button tab_offer;
    public UnityEngine.UI.Button tab_news;
    public GameObject obj_news;
    public GameObject obj_offer;
    public UnityEngine.GameObject tab_news_select;
    public UnityEngine.GameObject tab_offer_select;
    public UnityEngine.GameObject prb_item_news;
    public UnityEngine.GameObject obj_scrollview;
    public UnityEngine.GameObject obj_detail;
    public UnityEngine.GameObject obj_content;
    public UnityEngine.GameObject obj_Cash_In;
    public UnityEngine.GameObject obj_Reward_Top;
    [Header("NEWS")]
    public Text titlenews;
    bool isnews;
    [Header("OFFER")]
    public ModelItemDetailNews modelCurrent;
    public Text title;
    public Text btnname;
    public Image imgBG;
    public string package_name;
    int id_item;
    private List<ModelTopItem> list_top;
    bool isClickNews;
    public GameObject obj_nonews;
    public List<ModelCashIn>list_cashin = new List<ModelCashIn>();
    public Text txt_total_dollar;
    public GameObject obj_dollar;
    public int type_news;
    public int total_dollar;
    public List<ModelDailyIap> list_daily_iap = new List<ModelDailyIap>();

    //Instance
    public static NCController Instance;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        EventGetDataNC();
        if (!PlayerPrefs.HasKey("package_name"))
        {
            PlayerPrefs.SetString("package_name", string.Empty);
        }
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
    }

    #region News || Offer tab

    private void InitItemNews()
    {

        if (!isClickNews)
        {
            for (int i = 0; i < TowerMain.Instance.list_model_nc.Count; i++)
            {
                if (TowerMain.Instance.list_model_nc[i].type != "game")
                {
                    GameObject item = Instantiate(prb_item_news, obj_content.transform);
                    ItemNCHandler itemHandler = item.GetComponent<ItemNCHandler>();
                    itemHandler.LoadData(TowerMain.Instance.list_model_nc[i]);
                    isnews = true;
                }
            }
            if (!isnews)
            {
                //no news
                obj_nonews.SetActive(true);
            }
            isClickNews = true;
        }
    }
    public Transform grid_cashin;

    private void InitItemOffer()
    {
        //random nc offer
        List<ModelItemDetailNews> list_nc = new List<ModelItemDetailNews>();
        for (int i = 0; i < TowerMain.Instance.list_model_nc.Count; i++)
        {
            if (TowerMain.Instance.list_model_nc[i].type == "game")
            {
                int j = 0;
                for (j = 0; j < 1; j++)
                {
                    if (!isAppInstalled(TowerMain.Instance.list_model_nc[i].url.Split(';')[j]))
                    {
                        list_nc.Add(TowerMain.Instance.list_model_nc[i]);
                    }
                }
            }
        }
        if (list_nc.Count > 0)
        {
            tab_offer.gameObject.SetActive(true);
            tab_news.gameObject.SetActive(true);
            tab_news_select.SetActive(false);
            tab_offer_select.SetActive(true);
            obj_news.SetActive(false);
            obj_offer.SetActive(true);
            int rd = Random.Range(0, list_nc.Count);
            modelCurrent = list_nc[rd];
            title.text = "Download game " + list_nc[rd].title + " Now";
            btnname.text = list_nc[rd].btn;
            string[] target = list_nc[rd].url.Split(';');
            package_name = target[0];

        }
        else
        {
            tab_offer.gameObject.SetActive(false);
            tab_news.gameObject.SetActive(true);
            tab_offer.gameObject.SetActive(false);
            tab_offer.interactable = false;
            obj_scrollview.SetActive(true);
            obj_detail.SetActive(false);
            titlenews.text = "News";
            tab_news_select .SetActive(true);
            InitItemNews();
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(false);
            tab_offer_select.SetActive(false);
            obj_news.SetActive(true);
            obj_offer.SetActive(false);
        }
    }
    bool isAppInstalled(string bundleID)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (UnityEngine.UnityException e)
        {
            Debug.Log("exception" + e.Message);
        }

        if (launchIntent == null)
            return false;
        return true;
    }

    public void Btn_Tab_Click(int id)
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (id == 1)
        {
            InitItemOffer();
        }
        else
        {
            obj_scrollview.SetActive(true);
            obj_detail.SetActive(false);
            titlenews.text = "News";
            tab_news_select.SetActive(true);
            InitItemNews();
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(false);
            tab_offer_select.SetActive(false);
            obj_news.SetActive(true);
            obj_offer.SetActive(false);

            list_daily_iap.Clear();
            list_cashin.Clear();

        }
    }

    public void DownloadAppOffer()
    {
        Application.OpenURL("market://details?id=" + package_name);
        PlayerPrefs.SetString("package_name", package_name);
        Destroy(gameObject);
    }
    #endregion

    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        NetWorkManager.Instance.CheckRewardsNews();
        Destroy(gameObject);
    }

    public void Btn_Item_Click(ModelItemDetailNews model, RawImage img)
    {
        if (model.target=="gold200"|| model.target=="gold300" || model.target == "gem" || model.target == "url" || model.target == "kingdom" ||
            model.target == "vip" || model.target == "pack" || model.target=="gift")
        {
            titlenews.gameObject.SetActive(true);
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(true);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(false);
            titlenews.text = model.title;
            obj_detail.GetComponent<ItemDetailNewsHandler>().LoadData(model, img);

        }else  if(model.target == "topwave")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(true);
            titlenews.gameObject.SetActive(false);
            EventTop("wave");
        }
        else if (model.target == "toplevel")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(true);
            titlenews.gameObject.SetActive(false);
            EventTop("level");
        }
        else if (model.target == "topgold")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(true);
            titlenews.gameObject.SetActive(false);
            EventTop("gold");
        }
        else if (model.target == "goldiap")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(true);
            titlenews.gameObject.SetActive(false);
            EventTop("goldiap");
        }
        else if (model.target == "gemiap")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(true);
            titlenews.gameObject.SetActive(false);
            EventTop("gemiap");
        }
        else if (model.target == "cashin")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(true);
            obj_Reward_Top.SetActive(false);
            titlenews.gameObject.SetActive(false);
            EventCashIn();
            type_news = 0;
        }
        else if (model.target == "daily")
        {
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(false);
            obj_Cash_In.SetActive(true);
            obj_Reward_Top.SetActive(false);
            titlenews.gameObject.SetActive(false);
            EventDailyIap();
            type_news = 1;
        }
        else if (model.target == "happyhour")
        {
            titlenews.gameObject.SetActive(true);
            obj_scrollview.SetActive(false);
            obj_detail.SetActive(true);
            obj_Cash_In.SetActive(false);
            obj_Reward_Top.SetActive(false);
            titlenews.text = model.title;
            obj_detail.GetComponent<ItemDetailNewsHandler>().LoadData(model, img);

        }


    }
    private void EventCashIn()
    {
        GameSparks.Api.Requests.LogEventRequest logEventRequest;
        logEventRequest = new GameSparks.Api.Requests.LogEventRequest();
        logEventRequest.SetEventKey("LOAD_CASHIN");
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {
                NetWorkManager.Instance.list_collected = response.ScriptData.GetIntList("list_collected");
                obj_dollar.gameObject.SetActive(true);
                total_dollar = (int)response.ScriptData.GetInt("total_dollar");
                txt_total_dollar.text = "TOTAL: "+ response.ScriptData.GetInt("total_dollar")+" $";
                List<GSData> list_cashin_gsdata = response.ScriptData.GetGSDataList("list_cashin");
                list_cashin.Clear();
                for (int i = 0; i < list_cashin_gsdata.Count; i++)
                {

                    JSONObject json = new JSONObject(list_cashin_gsdata[i].JSON);
                    ModelCashIn model = new ModelCashIn();
                    model.ParseData(json);
                    list_cashin.Add(model);
                    obj_Cash_In.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetComponent<CashInHandler>().LoadData(list_cashin[i]);
                }
            }
            else Debug.Log(response.Errors.JSON);
        });
    }

    
    private void EventDailyIap()
    {
        GameSparks.Api.Requests.LogEventRequest logEventRequest;
        logEventRequest = new GameSparks.Api.Requests.LogEventRequest();
        logEventRequest.SetEventKey("DAILY_IAP");
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {
                list_daily_iap.Clear();
                List<GSData> list_daily_iap_gsdata = response.ScriptData.GetGSDataList("list_daily_iap");
                NetWorkManager.Instance.list_reward_iap = response.ScriptData.GetIntList("list_reward_iap");
                obj_dollar.gameObject.SetActive(false);
                for (int i = 0; i < list_daily_iap_gsdata.Count; i++)
                {
                    
                    JSONObject json = new JSONObject(list_daily_iap_gsdata[i].JSON);
                    ModelDailyIap model = new ModelDailyIap();
                    model.ParseData(json);
                    list_daily_iap.Add(model);
                    obj_Cash_In.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetComponent<CashInHandler>().LoadDataDaily(list_daily_iap[i]);
                }

            }
            else Debug.Log(response.Errors.JSON);
        });
    }
    #region Do GetData NC
    public void EventGetDataNC()
    {
        GameSparks.Api.Requests.LogEventRequest logEventRequest;
        logEventRequest = new GameSparks.Api.Requests.LogEventRequest();
        logEventRequest.SetEventKey("NC_PUSH");
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {
                if (TowerMain.Instance.icon_loading != null)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.icon_loading = null;
                }
                List<GSData> list_nc = response.ScriptData.GetGSDataList("list_nc");
                TowerMain.Instance.list_model_nc.Clear();
                for (int i = list_nc.Count- 1; i > -1; i--)
                {
                    JSONObject json = new JSONObject(list_nc[i].JSON);
                    ModelItemDetailNews modelitem = new ModelItemDetailNews();
                    modelitem.ParseData(json);
                    TowerMain.Instance.list_model_nc.Add(modelitem);
                }
                InitItemOffer();
            }
            else
            {
                NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                Debug.Log(response.Errors.JSON);
            }
        });
    }

    #endregion
    #region Download Image

    public IEnumerator DownloadImage(string downloadUrl, Image img)
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false); 
        WWW www = new WWW(downloadUrl);
        yield return www;
        www.LoadImageIntoTexture(tex);
        img.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

    }

    #endregion
    #region Event Top
    public string ConvertDateTime(long datedata)
    {
        System.DateTime dateStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dateStart = dateStart.AddMilliseconds(datedata).ToLocalTime();
        return dateStart.ToString("dd/MM/yyyy HH:mm");
    }
    public void EventTop(string nametype)
    {
        GameSparks.Api.Requests.LogEventRequest logEventRequest;
        logEventRequest = new GameSparks.Api.Requests.LogEventRequest();
        logEventRequest.SetEventKey("EVENT_TOP")
            .SetEventAttribute("TYPE", nametype);
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {
                GSData data = response.ScriptData;
                ItemDetailRewardTopHandler itemrewardtopdetail = obj_Reward_Top.GetComponent<ItemDetailRewardTopHandler>();
                itemrewardtopdetail.txtRemaining.text = "EVENT TOP " + nametype.ToUpper();
                itemrewardtopdetail.txtdaystart.text = "+ Start : " + ConvertDateTime((long)data.GetLong("startday"));
                itemrewardtopdetail.txtdayend.text = "+ End : " + ConvertDateTime((long)data.GetLong("endday"));
                itemrewardtopdetail.btncollect.interactable = data.GetInt("checkselect") == 1;
                list_top = new List<ModelTopItem>();

                List<GSData> ls_top_json = data.GetGSDataList("listjson");
                for (int i = 0; i < ls_top_json.Count; i++)
                {
                    JSONObject json = new JSONObject(ls_top_json[i].JSON);
                    ModelTopItem top_item = new ModelTopItem();
                    top_item.ParseData(json);
                    list_top.Add(top_item);
                }

                //ranking score
                if (data.GetString("index") != "-1" && ls_top_json.Count > 0 && data.GetString("index") != string.Empty)
                {
                    itemrewardtopdetail.txtyourank.text = "Your Rank : " + data.GetString("index");
                    itemrewardtopdetail.highlight.gameObject.SetActive(true);
                }
                else
                {
                    itemrewardtopdetail.txtyourank.text = "Your Rank : ";
                    itemrewardtopdetail.highlight.gameObject.SetActive(false);
                }
                itemrewardtopdetail.btncollect.onClick.AddListener(() => AddReward(nametype));
                for (int i = 0; i < list_top.Count; i++)
                {
                    itemrewardtopdetail.listTop[i].arr_text[0].text = list_top[i].top;
                    itemrewardtopdetail.listTop[i].arr_text[1].text = list_top[i].gem + " Gem";
                    itemrewardtopdetail.listTop[i].arr_text[2].text = list_top[i].book + " Book";
                    itemrewardtopdetail.listTop[i].arr_text[3].text = list_top[i].ore + " Ore";
                }
                //highlight
                if (data.GetString("index") != "-1" && data.GetString("index") != null && ls_top_json.Count > 0)
                {
                    int index = int.Parse(data.GetString("index").Trim());
                    if (index == 1) //player top 1
                    {
                        itemrewardtopdetail.highlight.position = itemrewardtopdetail.TopList[0].position;
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(true);
                    }
                    else if (index > 1 && index <= 5) //player top 1->5
                    {
                        itemrewardtopdetail.highlight.position = itemrewardtopdetail.TopList[1].position;
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (index > 5 && index <= 10)//player top 5->10
                    {
                        itemrewardtopdetail.highlight.position = itemrewardtopdetail.TopList[2].position;
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (index > 10 && index <= 15)//player top 10->15
                    {
                        itemrewardtopdetail.highlight.position = itemrewardtopdetail.TopList[3].position;
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                    }
                    else if (index > 15 && index <= 20)//player top 15->20
                    {
                        itemrewardtopdetail.highlight.position = itemrewardtopdetail.TopList[4].position;
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(true);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                    }
                    else // no reward
                    {
                        itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(false);
                        itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                    }
                }
                else
                {
                    itemrewardtopdetail.highlight.GetChild(0).gameObject.SetActive(false);
                    itemrewardtopdetail.highlight.GetChild(1).gameObject.SetActive(false);
                    itemrewardtopdetail.highlight.GetChild(2).gameObject.SetActive(false);
                    itemrewardtopdetail.highlight.GetChild(3).gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.Log(response.Errors.JSON);
            }
        });
    }
    public void AddReward(string type)
    {
        obj_Reward_Top.GetComponent<ItemDetailRewardTopHandler>().btncollect.interactable = false;
        int indexbook = Random.Range(0, 5);
        int indexore = Random.Range(5, 10);
        GameSparks.Api.Requests.LogEventRequest logEventRequest;
        logEventRequest = new GameSparks.Api.Requests.LogEventRequest();
        logEventRequest.SetEventKey("ADDREWARDS")
            .SetEventAttribute("TYPE_BOOK", indexbook)
            .SetEventAttribute("TYPE_ORE", indexore)
            .SetEventAttribute("TYPE_TOP", type);
        logEventRequest.Send((response) =>
        {
            if (!response.HasErrors)
            {
                int gem = (int)response.ScriptData.GetInt("gem");
                int book = (int)response.ScriptData.GetInt("book");
                int ore = (int)response.ScriptData.GetInt("ore");

                StartCoroutine(GiftReward(gem, book, ore, indexbook, indexore));
                NetWorkManager.Instance.UpdataInfoPlayer();
                GSData list_material = response.ScriptData.GetGSData("list_material");
                List<GSData> book_json = list_material.GetGSDataList("book");
                for (int i = 0; i < book_json.Count; i++)
                {
                    JSONObject json = new JSONObject(book_json[i].JSON);
                    NetWorkManager.Instance.ancient_book_1 = (int)json.GetField("ancient").i;
                    NetWorkManager.Instance.archery_book_1 = (int)json.GetField("archery").i;
                    NetWorkManager.Instance.control_book_1 = (int)json.GetField("control").i;
                    NetWorkManager.Instance.guardian_book_1 = (int)json.GetField("guardian").i;
                    NetWorkManager.Instance.sealed_book_1 = (int)json.GetField("sealed").i;
                }
                // Update Ore
                List<GSData> ore_json = list_material.GetGSDataList("ore");
                for (int i = 0; i < ore_json.Count; i++)
                {
                    JSONObject json = new JSONObject(ore_json[i].JSON);
                    NetWorkManager.Instance.opal_ore_1 = (int)json.GetField("opal").i;
                    NetWorkManager.Instance.emerald_ore_1 = (int)json.GetField("emerald").i;
                    NetWorkManager.Instance.garnet_ore_1 = (int)json.GetField("garnet").i;
                    NetWorkManager.Instance.saphire_ore_1 = (int)json.GetField("saphire").i;
                    NetWorkManager.Instance.topaz_ore_1 = (int)json.GetField("topaz").i;
                }
                NetWorkManager.Instance.CheckRewardsNews();

            }
        });
    }
    IEnumerator GiftReward(int gem,int book, int ore,int type_book,int type_ore)
    {
        Vector3 vec = Camera.main.transform.position + new Vector3(0, 0, 10);
        if (gem > 0)
        {
            IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
            GameObject SpawnObject = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f, 0f) + vec, Quaternion.identity);
            IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem2", false);
            SpawnObject.GetComponent<TextMesh>().text = "+ " + gem;
            SpawnObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
            Destroy(SpawnObject);
        }
        if (book > 0)
        {
            GameObject SpawnObject = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), TowerMain.Instance.main_canvas);
            SpawnObject.transform.localPosition = Vector3.zero;
            SpawnObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "" + type_book, false);
            GameObject SpawnObject_txt = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f, 0f) + vec, Quaternion.identity);
            SpawnObject_txt.GetComponent<TextMesh>().text = "+ " + book;
            SpawnObject_txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            Destroy(SpawnObject);
            Destroy(SpawnObject_txt);
        }
        if (ore > 0)
        {
            GameObject SpawnObject = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), TowerMain.Instance.main_canvas);
            SpawnObject.transform.localPosition = Vector3.zero;
            SpawnObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "" + type_ore, false);
            GameObject SpawnObject_txt = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0f, -3f, 0f) + vec, Quaternion.identity);
            SpawnObject_txt.GetComponent<TextMesh>().text = "+ " + ore;
            SpawnObject_txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            Destroy(SpawnObject);
            Destroy(SpawnObject_txt);
        }
    }
    #endregion
    #region CashIn && Increement && Decrement


    public Button Btn_Increment;
    public Button Btn_Decrement;
    public ScrollRect Target;
    private float Step = 0.25f;

    public void Increment()
    {

        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (Target == null) return;
        if (Target.horizontalNormalizedPosition < -0.5f || Target.horizontalNormalizedPosition > 1.5f) return;
        Step = 0.5f;
        DOTween.To(() => Target.horizontalNormalizedPosition,
        (x) => Target.horizontalNormalizedPosition = x,
        Target.horizontalNormalizedPosition + Step + 0.01f, 0.25f);
        Target.horizontalNormalizedPosition = Mathf.Clamp(Target.horizontalNormalizedPosition, 0, 1);

        
    }

    public void Decrement()
    {

        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        if (Target == null) return;
        if (Target.horizontalNormalizedPosition < -0.5f || Target.horizontalNormalizedPosition > 1.5f) return;
        Step = 0.5f;
        DOTween.To(() => Target.horizontalNormalizedPosition,
        (x) => Target.horizontalNormalizedPosition = x,
        Target.horizontalNormalizedPosition - Step - 0.01f, 0.25f);
        Target.horizontalNormalizedPosition = Mathf.Clamp(Target.horizontalNormalizedPosition, 0, 1);
    }
    #endregion
    void Update()
    {

        if (obj_Cash_In.activeInHierarchy)
        {
            if (Target.horizontalNormalizedPosition <= 0)
            {
                Btn_Decrement.interactable = false;

            }
            else
            {
                Btn_Decrement.interactable = true;

            }
            if (Target.horizontalNormalizedPosition >= 1)
            {
                Btn_Increment.interactable = false;
            }

            else
            {
                Btn_Increment.interactable = true;

            }
        }
    }
}
