/*
 * Defines small JSON models for mine state, mine entries and replay rewards, plus a popup that
 * shows what one mine has gathered (books when id is 20, ore otherwise) and lets the player
 * collect it. The popup keeps no counts of its own. Counts, limits, timers and the random material
 * indices all live on the NetWorkManager singleton. EventMining rebuilds the icon grid from them;
 * it runs on Start and whenever TowerMain raises UpdateBook while the popup is enabled. Collecting
 * sends COLLECT_MINE to GameSparks. On success it stores the returned material totals, plays one
 * effect per item, takes the new count and raises OnUpdateBar.
 */
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;
using Spine.Unity;
using Spine;

[System.Serializable]
public class ModelStateMine
{
    public int state;
    public ModelStateMine()
    {

    }
    public void ParseData(JSONObject json)
    {
        state = (int)json.GetField("state").i;
    }
}
public class ModelMine
{
    public int id;
    public string name;
    public int price;
    public string des;
    public ModelMine()
    {

    }
    public void ParseData(JSONObject json)
    {
        id = (int)json.GetField("id").i;
        name = json.GetField("name").str;
        price = (int)json.GetField("price").i;
        des = json.GetField("des").str;
    }
}
/// <summary>
/// Reward amounts granted for a replay, with each field read from the JSON key of the same name.
/// </summary>
[System.Serializable]
public class ModelRewardReplay
{
    public string textreward;
    public int addgold;
    public int addgem;
    public int addbook;
    public int addore;
    public int addhyper;
    public ModelRewardReplay()
    {

    }
    public void ParseData(JSONObject json)
    {
        textreward = json.GetField("textreward").str;
        addgold = (int)json.GetField("addgold").i;
        addgem = (int)json.GetField("addgem").i;
        addbook = (int)json.GetField("addbook").i;
        addore = (int)json.GetField("addore").i;
        addhyper = (int)json.GetField("addhyper").i;
    }
}
public class PopupMiningHandler : MonoBehaviour
{
    public delegate void SetBar();
    /// <summary>
    /// Static, so listeners can subscribe without holding a popup instance. It is raised only after
    /// a successful collect.
    /// </summary>
    public static event SetBar OnUpdateBar;

    public Button btn_collect;
    public Transform grid;
    public Text txt_time;
    public GameObject prb_item;

    public int minutes;
    public int seconds;
    public float total_time;

    /// <summary>
    /// 20 selects the book mine. EventMining and Update treat any other value as ore, but
    /// EventCollect updates local state only for 20 and 21.
    /// </summary>
    public int id;
    public int count_mat;
    bool isReset = false;
    /// <summary>
    /// True once the grid holds the mine's maximum. While set, Update shows 00:00 instead of the
    /// countdown.
    /// </summary>
    public  bool isfull = false;
    /// <summary>
    /// Set while the COLLECT_MINE request is pending, so Btn_Exit_Click keeps the popup alive until
    /// the callback has run.
    /// </summary>
    bool isCollect = false;

    public int index_book = 0;
    public int index_ore = 0;

    /// <summary>
    /// Copy of the random material indices, kept so the collect effects can still be named after
    /// the grid is cleared. It has room for five entries, so a longer server list would throw in
    /// EventMining.
    /// </summary>
    private int[] arr_rand = new int[5];



    public List<GameObject> list_slot;

    private void UpdateBar()
    {
        // An event with no subscribers is null, so it is only invoked when someone is listening.
        if(OnUpdateBar != null)
        {
            OnUpdateBar();
        }
    }

    void Start()
    {
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        EventMining();
        // EventMining has already run, so any icons it spawned count here. Example: 2 stored books
        // give a child count of 2, which enables collect.
        if(grid.childCount >0)
        {
        btn_collect.interactable = true;
        }
        
    }
    /// <summary>
    /// Shows 5 - max slots and leaves only the last shown slot clickable. Example: maxBook 2 shows
    /// slots 0 to 2; slots 0 and 1 stay non-interactable and slot 2 is clickable. The id parameter
    /// hides the field of the same name.
    /// </summary>
    public void LoadData(int id)
    {
        if (id == 20)
        {
            Debug.Log("LoadData");
            for (int i = 0; i < 5 - NetWorkManager.Instance.maxBook; i++)
            {
                list_slot[i].SetActive(true);
                if (i < 4 - NetWorkManager.Instance.maxBook)
                {
                    list_slot[i].GetComponent<Button>().interactable = false;
                }
                else list_slot[i].GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            Debug.Log("LoadData");
            for (int i = 0; i < 5 - NetWorkManager.Instance.maxOre; i++)
            {
                list_slot[i].SetActive(true);
                if (i < 4 - NetWorkManager.Instance.maxOre)
                {
                    list_slot[i].GetComponent<Button>().interactable = false;
                }
                else list_slot[i].GetComponent<Button>().interactable = true;
            }
        }
    }
    void Update()
    {

        if (!isfull)
        {
            if (id == 20)
            {
                // The cast happens before the modulo, and minutes wrap at 60, so hours are
                // dropped. Example: 754.9 s gives 12 minutes and 34 seconds, shown as "12:34".
                seconds = (int)NetWorkManager.Instance.timeBook % 60;
                minutes = (int)(NetWorkManager.Instance.timeBook / 60f) % 60;
               
            }
            else
            {
                seconds = (int)NetWorkManager.Instance.timeOre % 60;
                minutes = (int)(NetWorkManager.Instance.timeOre / 60f) % 60;

            }
            txt_time.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else
        {
            
            txt_time.text = "00:00";
        }
       
        
    } 
    public void Btn_Exit_Click()
    {
        if (isCollect) return;
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(gameObject);
    }
    public void Btn_Collect_Click()
    {
        EventCollect();
    }
    /// <summary>
    /// Restarts the icon counters, rebuilds the grid from NetWorkManager and sets isfull once the
    /// count reaches the mine's maximum.
    /// </summary>
    public void EventMining()
    {
        isReset = true;
        index_book = 0;
        index_ore = 0;
        Destroy(TowerMain.Instance.icon_loading);
        isfull = false;
        if (id == 20)
        {
            // A full mine has nothing left to wait for, so its countdown is zeroed.
            if ((int)NetWorkManager.Instance.countBook == (int)NetWorkManager.Instance.maxBook)
            {
                NetWorkManager.Instance.timeBook = 0;
            }
            // This only enables the button. It is disabled again only by a successful collect.
            if ((int)NetWorkManager.Instance.countBook > 0)
            {
                btn_collect.interactable = true;
            }
            for (int i = 0; i < NetWorkManager.Instance.arr_rand_book.Count; i++)
            {
                arr_rand[i] = NetWorkManager.Instance.arr_rand_book[i];
            }
            // Children are destroyed back to front. Destroy takes effect at end of frame, so
            // childCount still counts them until then.
            for (int i = grid.childCount - 1; i > -1; i--)
            {
                Destroy(grid.GetChild(i).gameObject);
            }
            // One icon per stored material. The sprite is named after the inventory entry at that
            // random index, so arr_rand_book needs at least countBook entries.
            for (int i = 0; i < (int)NetWorkManager.Instance.countBook; i++)
            {
                index_book++;
                GameObject obj = Instantiate(prb_item, grid);
                obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Upgrade_Skill/" + NetWorkManager.Instance.list_model_inv[NetWorkManager.Instance.arr_rand_book[i]].name);

            }
            isReset = false;
            if (index_book == (int)NetWorkManager.Instance.maxBook)
            {
                Debug.Log("Childcount: " + grid.childCount);

                isfull = true;
            }
        }
        else
        {
            // Ore mirror of the book branch above, using the ore count, limit, timer and random
            // list.
            if ((int)NetWorkManager.Instance.countOre == (int)NetWorkManager.Instance.maxOre)
            {
                NetWorkManager.Instance.timeOre = 0;
            }
            if ((int)NetWorkManager.Instance.countOre > 0)
            {
                btn_collect.interactable = true;
            }
            for (int i = 0; i < NetWorkManager.Instance.arr_rand_ore.Count; i++)
            {
                arr_rand[i] = NetWorkManager.Instance.arr_rand_ore[i];
            }
            for (int i = grid.childCount - 1; i > -1; i--)
            {
                Destroy(grid.GetChild(i).gameObject);
            }
            for (int i = 0; i < (int)NetWorkManager.Instance.countOre; i++)
            {
                index_ore++;
                GameObject obj = Instantiate(prb_item, grid);
                obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Upgrade_Skill/" + NetWorkManager.Instance.list_model_inv[NetWorkManager.Instance.arr_rand_ore[i]].name);

            }
            isReset = false;

            if (index_ore == (int)NetWorkManager.Instance.maxOre)
            {
                Debug.Log("Childcount: " + grid.childCount);

                isfull = true;
            }
        }

    }
    void EventCollect()
    {

        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        isCollect = true;
        // COUNT_MAT is the number of icons currently in the grid, and TYPE_MAT is the mine id.
        new LogEventRequest().SetEventKey("COLLECT_MINE")
            .SetEventAttribute("COUNT_MAT", grid.childCount)
            .SetEventAttribute("TYPE_MAT", id)
            .Send((response) =>
        {
            // Cleared before the error check, so a failed request also unblocks the exit button.
            isCollect = false;
            if (!response.HasErrors)
            {
                btn_collect.interactable = false;
                GSData data = response.ScriptData;
                GSData materials = data.GetGSData("list_material");
                List<GSData> books = materials.GetGSDataList("book");
                // Each entry overwrites the same five totals, so the last entry in the list wins.
                for (int j = 0; j < books.Count; j++)
                {

                    JSONObject j_model = new JSONObject(books[j].JSON);
                    NetWorkManager.Instance.ancient_book_1 = (int)j_model.GetField("ancient").i;
                    NetWorkManager.Instance.archery_book_1 = (int)j_model.GetField("archery").i;
                    NetWorkManager.Instance.control_book_1 = (int)j_model.GetField("control").i;
                    NetWorkManager.Instance.guardian_book_1 = (int)j_model.GetField("guardian").i;
                    NetWorkManager.Instance.sealed_book_1 = (int)j_model.GetField("sealed").i;

                }
                List<GSData> ores = materials.GetGSDataList("ore");
                for (int j = 0; j < ores.Count; j++)
                {
                    JSONObject j_model = new JSONObject(ores[j].JSON);

                    NetWorkManager.Instance.opal_ore_1 = (int)j_model.GetField("opal").i;
                    NetWorkManager.Instance.emerald_ore_1 = (int)j_model.GetField("emerald").i;
                    NetWorkManager.Instance.garnet_ore_1 = (int)j_model.GetField("garnet").i;
                    NetWorkManager.Instance.saphire_ore_1 = (int)j_model.GetField("saphire").i;
                    NetWorkManager.Instance.topaz_ore_1 = (int)j_model.GetField("topaz").i;
                }

                if (id == 20)
                {
                    GameManager.Instance.LogCollect_mineEvent((int)NetWorkManager.Instance.countBook, 1);
                    index_book = 0;
                    TowerMain.Instance.isFullBook = false;
                    // Runs only when the grid was full, and restarts the hour-long countdown from
                    // the server's elapsed time. Example: total_time_book 600000 gives 3600 - 600
                    // = 3000 s.
                    if (grid.childCount == (int)NetWorkManager.Instance.maxBook)
                    {
                        NetWorkManager.Instance.timeBook = 3600 - data.GetInt("total_time_book").Value / 1000f;
                    }
                    for (int i = grid.childCount - 1; i > -1; i--)
                    {
                        Destroy(grid.GetChild(i).gameObject);
                    }
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/orge_build");

                    // countBook still holds the collected amount here, because it is overwritten
                    // only after this loop. The animation name is the random index as text; for
                    // example, 3 plays animation "3".
                    for (int i = 0; i < (int)NetWorkManager.Instance.countBook; i++)
                    {
                        Debug.Log("Spawn Effect");
                        GameObject obj = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), grid);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "" + arr_rand[i], false);

                    }
                    NetWorkManager.Instance.countBook = data.GetInt("count_mat_book").Value;
                    isfull = false;
                    // The effects are removed 1.2 s later by DestroyGrid, which is called by name
                    // through Invoke.
                    Invoke("DestroyGrid", 1.2f);
                    UpdateBar();
                    GameManager.Instance.CollectBook((int)NetWorkManager.Instance.countBook);
                }
                // Ore mirror of the book branch above. An id other than 20 or 21 gets no local
                // update.
                if (id == 21)
                {
                    GameManager.Instance.LogCollect_mineEvent((int)NetWorkManager.Instance.countOre, 1);
                    index_ore = 0;
                    TowerMain.Instance.isFullOre = false;
                    if (grid.childCount == (int)NetWorkManager.Instance.maxOre)
                    {
                        NetWorkManager.Instance.timeOre = 3600 - data.GetInt("total_time_ore").Value / 1000f;
                    }
                    for (int i = grid.childCount - 1; i > -1; i--)
                    {
                        Destroy(grid.GetChild(i).gameObject);
                    }
                    SoundManager.Instance.PlaySound("Event", "SoundEvent/orge_build");

                    for (int i = 0; i < (int)NetWorkManager.Instance.countOre; i++)
                    {
                        Debug.Log("Spawn Effect");
                        GameObject obj = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), grid);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "" + arr_rand[i], false);

                    }
                    NetWorkManager.Instance.countOre = data.GetInt("count_mat_ore").Value;
                    isfull = false;
                    Invoke("DestroyGrid", 1.2f);
                    UpdateBar();
                    GameManager.Instance.CollectOre((int)NetWorkManager.Instance.countOre);
                }
            }
            else
            {
                Debug.Log(response.Errors.JSON);

            }


        });
    }
    
    void DestroyGrid()
    {
        for (int i = grid.childCount - 1; i > -1; i--)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
    }
    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable stops the static event from
        // calling a disabled or destroyed popup.
        TowerMain.UpdateBook += EventMining;
    }
    private void OnDisable()
    {
        TowerMain.UpdateBook -= EventMining;
    }
    public void Buy_Slot()
    {

    }
}
