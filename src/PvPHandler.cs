/*
 * PvP league screen. On Start it requests leagueInfo from GameSparks, stores the results on
 * NetWorkManager and fills the texts, the rank icon and the avatar. The avatar is downloaded when
 * a Facebook id is present; otherwise a bundled icon is used. Update then counts down the shared
 * pvp_nextTime every frame and shows it as minutes and seconds.
 */
using DG.Tweening;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPHandler : MonoBehaviour
{
    public RawImage img_avatar;
    public Text txt_name;
    public Text txt_score;
    public Text txt_rank;
    public Text txt_league;
    public Text txt_medal;
    public Text txt_streaks;
    public Text txt_remainTime;
    public Image img_rank;
    public GameObject prb_info;
    public GameObject prb_item_league;
    /// <summary>
    /// Indexed by the league level from the server, so a level outside 0 to 15 would throw.
    /// </summary>
    public string[] list_league = new string[16]
    { 
        "Private",
        "Superior Private",
        "Junior Corporal",
        "Corporal",
        "Sergeant",
        "Sergeant Major",
        "Warrant Officer",
        "Lieutenant",
        "Captain",
        "Major",
        "Colonel",
        "Major General",
        "Lieutenant General",
        "General",
        "Marshal",
        "Grand Marshal"
    };
    public Text txt_count;
    public Text txt_nextAdd;
    public Text txt_nextTime;
    int minutes;
    int seconds;

    /// <summary>
    /// Cached in Start, so InitLeague's callback and Update can use the singletons without looking
    /// them up each time.
    /// </summary>
    NetWorkManager network;
    TowerMain towerMain;
    void Start()
    {
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        network = NetWorkManager.Instance;
        towerMain = TowerMain.Instance;
        InitLeague();
        
    }
    public void Btn_StartPvP_Click()
    {
        
    }

    public void Btn_Exchange_Click()
    {
        
    }

    public void Btn_Formation_Click()
    {
        
    }
    public void Btn_Info_Click()
    {
        GameObject go =  Instantiate(prb_info, towerMain.main_canvas);
        InfoLeagueHandler infoLeague = go.GetComponent<InfoLeagueHandler>();
        // The info popup gets a reference back to this screen.
        infoLeague.pvpHandler = this;
    }

    public void Btn_Exit_Click()
    {
        Destroy(gameObject);
    }

 
    public void InitLeague()
    {
        new LogEventRequest().SetEventKey("leagueInfo")
            .Send((response) =>
            {
                if(!response.HasErrors)
                {
                    GSData data = response.ScriptData;
                    network.pvp_score = data.GetInt("score").Value;
                    network.pvp_count = data.GetInt("time").Value;
                    network.pvp_medal = data.GetInt("medal").Value;
                    // The server sends milliseconds, so these are converted to whole seconds.
                    network.pvp_remainTime = data.GetLong("remainTime").Value / 1000;
                    network.league = data.GetInt("level").Value;
                    network.pvp_streaks = data.GetInt("win").Value;
                    network.pvp_rank = data.GetInt("rank").Value;
                    network.pvp_nextTime = data.GetLong("nextAdd").Value / 1000;

                    // Falls back to the user id when no Facebook name is stored.
                    if (network.name_fb != "")
                    {
                        txt_name.text = network.name_fb;
                    }
                    else txt_name.text = network.UserID;

                    if(network.externalIds_FB != "undefined")
                    {
                        StartCoroutine(DownloadImage(network.urlAvatar, img_avatar));
                    }
                    else
                    {
                        img_avatar.texture = Resources.Load<Texture2D>("Hero_Icon/ava");
                    }
                   
                    txt_score.text = towerMain.SubstringNumber(network.pvp_score);
                    txt_rank.text = towerMain.SubstringNumber(network.pvp_rank);
                    txt_medal.text = towerMain.SubstringNumber(network.pvp_medal);
                    txt_streaks.text = towerMain.SubstringNumber(network.pvp_streaks);
                    txt_league.text = list_league[network.league];
                    // Example: 200000 s remaining gives 2 days and 200000 / 3600 = 55, and 55 % 24
                    // = 7 hrs.
                    txt_remainTime.text = "Current league end in " + (network.pvp_remainTime / 86400) + " days " + (network.pvp_remainTime / 3600 % 24) + " hrs";
                    img_rank.sprite = Resources.Load<Sprite>("PvP/" + network.league);
                    txt_count.text = network.pvp_count.ToString();

                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }
   
     IEnumerator DownloadImage(string downloadUrl, RawImage img)
    {

        yield return new WaitForEndOfFrame();
        // A 4x4 placeholder that LoadImageIntoTexture resizes and overwrites. It is assigned to
        // the image only when the download reports no error.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(downloadUrl);
        yield return www;
        www.LoadImageIntoTexture(tex);
        if (string.IsNullOrEmpty(www.error)) img.texture = tex;
        www.Dispose();


    }

    void Update()
    {
        // The decrement writes to NetWorkManager, so the remaining time is kept after this screen
        // closes. Example: 125.7 s shows "02:05".
        if(network.pvp_nextTime >0)
        {
            network.pvp_nextTime -= Time.deltaTime;
            seconds = (int)network.pvp_nextTime % 60;
            minutes = (int)(network.pvp_nextTime / 60f) % 60;
            txt_nextAdd.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }
}
