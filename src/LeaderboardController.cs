/*
 * Shows a ranked leaderboard panel. The data comes from GameSparks "GET_TOP" log events, each sent
 * with a different TYPE_TOP attribute. Start asks the server which boards exist and turns on the
 * matching tabs, hides the panel, then requests the default board. Each tab method stores a
 * numeric board code, highlights its tab and sends a request. The reply callback rebuilds the
 * shared TowerMain.Instance.list_item and reloads the EnhancedScroller. The scroller then pulls
 * row count and row views back through the delegate methods, and those views start avatar
 * downloads that are matched to their image through url_avatars.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works as the scroller's delegate, so the scroller asks it for row count, row height and row
/// views. The row data itself is kept on TowerMain, not in this class.
/// </summary>
public class LeaderboardController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller scrollLeaderboard;
    public EnhancedScrollerCellView prb_itemLeaderboard;

    public GameObject TabAllTime;
    public GameObject TabFammer;
    public GameObject TabLevel;

    public GameObject TabWave;
    public GameObject TabGoldIap;
    public GameObject TabGemIap;

    /// <summary>
    /// Code of the board on screen, passed to every row so it picks its label: 0 wave_all, 1
    /// gemiap, 2 wave, 3 level, 4 gold, 5 goldiap. Each reply callback compares it with its own
    /// code and drops the reply if the player has switched tabs since.
    /// </summary>
    int type_top = 0;
    /// <summary>
    /// Latest avatar URL asked for each RawImage. Rows are recycled, so one image can be handed
    /// several URLs in turn, and DownloadImage only applies a texture whose URL still matches the
    /// entry here.
    /// </summary>
    Dictionary<RawImage, string> url_avatars = new Dictionary<RawImage, string>();

    // Use this for initialization
    void Start()
    {
        // Asks the server, with TYPE_TOP "check", which boards exist. Each name in the reply's
        // list_top turns its tab on. Tabs not named keep their state from the scene, and an error
        // reply changes none of them.
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "check")
            .Send(response => {
                if (!response.HasErrors)
                {
                    List<string> listTop = response.ScriptData.GetStringList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        if (listTop[i] == "wave")
                        {
                            TabWave.SetActive(true);
                        }

                        if (listTop[i] == "level")
                        {
                            TabLevel.SetActive(true);
                        }

                        if (listTop[i] == "gold")
                        {
                            // The "gold" board is shown on the TabFammer tab, the one
                            // GetLeaderboardFammer requests.
                            TabFammer.SetActive(true);
                        }

                        if (listTop[i] == "goldiap")
                        {
                            TabGoldIap.SetActive(true);
                        }

                        if (listTop[i] == "gemiap")
                        {
                            TabGemIap.SetActive(true);
                        }
                    }
                }

            });

        // Hides the panel right after sending the check. It stays hidden until the scroller asks
        // for its first row, which turns it back on in GetCellView. Then the default wave_all
        // board is requested.
        gameObject.SetActive(false);
        GetLeaderboardwaveAll();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // The count is read live from the shared list, so it matches the rows only after a
        // callback has refilled the list and called ReloadData.
        return TowerMain.Instance.list_item.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed height of 81.
        return 81;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Turns the panel hidden in Start back on. This has to come before StartCoroutine below,
        // because Unity cannot start a coroutine on an inactive object.
        this.gameObject.SetActive(true);

        // Takes a recycled or new view from the scroller's pool. The prefab must carry a
        // LeaderboardHandler, or the cast yields null.
        LeaderboardHandler handler = scroller.GetCellView(prb_itemLeaderboard) as LeaderboardHandler;
        // Records this row's URL for the image before any download starts, so an older download
        // still running for the same recycled image is ignored when it ends.
        url_avatars[handler.avatar] = TowerMain.Instance.list_item[dataIndex].url_avatar;

        // Sets the placeholder first so a reused row does not keep the previous player's picture
        // while the new one loads.
        handler.avatar.texture = Resources.Load<Texture2D>("Hero_Icon/ava");

        // "0" marks a player with no avatar, so the placeholder stays.
        if (TowerMain.Instance.list_item[dataIndex].url_avatar != "0")
        {
            StartCoroutine(DownloadImage(TowerMain.Instance.list_item[dataIndex].url_avatar, handler.avatar));
        }        
        else
        {
            handler.avatar.texture = Resources.Load<Texture2D>("Hero_Icon/ava");
        }

        // Fills the text and rank art. type_top decides which label the value gets.
        handler.LoadData(TowerMain.Instance.list_item[dataIndex], type_top);
        return handler;
    }

    /// <summary>
    /// Coroutine that fetches an avatar over HTTP and puts it on the image, but only if that image
    /// still wants this URL.
    /// </summary>
    public IEnumerator DownloadImage(string downloadUrl, RawImage img)
    {
        yield return new WaitForEndOfFrame();
        // Small 4x4 starting texture. LoadImageIntoTexture resizes it to the downloaded image.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(downloadUrl);
        yield return www;
        www.LoadImageIntoTexture(tex);
        // Applies the texture only when the request had no error and the image still maps to this
        // URL. Example: an image reused for row 7 and then row 12 before row 7's download ends now
        // maps to row 12's URL, so row 7's texture is dropped.
        if (string.IsNullOrEmpty(www.error) && url_avatars[img] == downloadUrl) img.texture = tex;
        www.Dispose();
    }

    public void Btn_Exit_Click()
    {
        // Plays the click sound, then destroys the whole panel.
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(gameObject);
    }

    /// <summary>
    /// Default board: type_top 0, TYPE_TOP "wave_all". Every tab method follows the same steps: set
    /// the code, paint its own tab white (255) and the other five grey (128), send the request, and
    /// rebuild the list in the reply.
    /// </summary>
    public void GetLeaderboardwaveAll()
    {
        type_top = 0;
        TabAllTime.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TabFammer.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabWave.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabLevel.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);

        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "wave_all")
            .Send(response => {
                // A late reply for a board that is no longer selected leaves the list as it is.
                if (type_top != 0) return;
                if (!response.HasErrors)
                {
                    // Removes the loading icon held on TowerMain once real data has arrived.
                    Destroy(TowerMain.Instance.icon_loading);
                    // Clears the list before parsing so rows from the previous board do not mix
                    // with these.
                    TowerMain.Instance.list_item.Clear();
                    List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        // Each list_top entry is turned into JSON text and parsed into one
                        // ItemLeaderboard. The server's order is kept, and it is the order the
                        // rows show.
                        JSONObject item = new JSONObject(listTop[i].JSON);
                        ItemLeaderboard model = new ItemLeaderboard();
                        model.ParseData(item);
                        TowerMain.Instance.list_item.Add(model);
                    }

                    // Scales the panel's first child up to full size over 0.25 s with an OutBack
                    // ease.
                    transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);

                    // The delegate is set before ReloadData so the scroller reads this
                    // controller's count and views.
                    scrollLeaderboard.Delegate = this;
                    scrollLeaderboard.ReloadData();

                    // An empty board closes the panel and shows a hint. The reload above has
                    // already run with zero rows.
                    if (listTop.Count == 0)
                    {
                        Destroy(gameObject);
                        NetWorkManager.Instance.ShowTextHint("No event available now.");
                        return;
                    }
                }
                else
                {
                    // On error the current list and panel stay as they are. Only a hint is shown
                    // and the error JSON is logged.
                    NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Wave board: type_top 2, TYPE_TOP "wave". Rows are labelled "Wave(s)".
    /// </summary>
    public void GetLeaderboardwave()
    {
        type_top = 2;
        TabWave.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TabFammer.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabAllTime.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabLevel.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);

        new GameSparks.Api.Requests.LogEventRequest()
        .SetEventKey("GET_TOP")
        .SetEventAttribute("TYPE_TOP", "wave")
             .Send(response => {
                 // Drops the reply if another tab was chosen while this one was in flight.
                 if (type_top != 2) return;
                 if (!response.HasErrors)
                 {
                     Destroy(TowerMain.Instance.icon_loading);
                     TowerMain.Instance.list_item.Clear();
                     List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                     for (int i = 0; i < listTop.Count; i++)
                     {
                         JSONObject item = new JSONObject(listTop[i].JSON);
                         ItemLeaderboard model = new ItemLeaderboard();
                         model.ParseData(item);
                         TowerMain.Instance.list_item.Add(model);
                     }

                     // Same scale-in tween as the default board.
                     transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);

                     scrollLeaderboard.Delegate = this;
                     scrollLeaderboard.ReloadData();

                     if (listTop.Count == 0)
                     {
                         Destroy(gameObject);
                         NetWorkManager.Instance.ShowTextHint("No event available now.");
                         return;
                     }
                 }
                 else
                 {
                     NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                     Debug.Log(response.Errors.JSON);
                 }
             });
    }

    /// <summary>
    /// Level board: type_top 3, TYPE_TOP "level", with rows labelled "Level(s)". The reply handling
    /// matches the default board except that there is no scale-in tween.
    /// </summary>
    public void GetLeaderboardLevel()
    {
        type_top = 3;
        TabAllTime.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabFammer.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabWave.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabLevel.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);

        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "level")
            .Send(response => {
                // A stale reply from this request is ignored once the code has changed.
                if (type_top != 3) return;
                if (!response.HasErrors)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    // Refills the shared list that the scroller reads.
                    TowerMain.Instance.list_item.Clear();
                    List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        JSONObject item = new JSONObject(listTop[i].JSON);
                        ItemLeaderboard model = new ItemLeaderboard();
                        model.ParseData(item);
                        TowerMain.Instance.list_item.Add(model);
                    }


                    scrollLeaderboard.Delegate = this;
                    scrollLeaderboard.ReloadData();

                    // No entries closes the panel, as on the other boards.
                    if (listTop.Count == 0)
                    {
                        Destroy(gameObject);
                        NetWorkManager.Instance.ShowTextHint("No event available now.");
                        return;
                    }
                }
                else
                {
                    NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// TabFammer board: type_top 4, TYPE_TOP "gold". Values are shortened by SubstringNumber and
    /// labelled "Gold(s)".
    /// </summary>
    public void GetLeaderboardFammer()
    {
        type_top = 4;
        TabAllTime.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabWave.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabFammer.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TabLevel.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);

        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "gold")
            .Send(response => {
                // Ignored if the player has moved to another tab.
                if (type_top != 4) return;
                if (!response.HasErrors)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.list_item.Clear();
                    List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        JSONObject item = new JSONObject(listTop[i].JSON);
                        ItemLeaderboard model = new ItemLeaderboard();
                        model.ParseData(item);
                        TowerMain.Instance.list_item.Add(model);
                    }


                    scrollLeaderboard.Delegate = this;
                    scrollLeaderboard.ReloadData();

                    if (listTop.Count == 0)
                    {
                        Destroy(gameObject);
                        NetWorkManager.Instance.ShowTextHint("No event available now.");
                        return;
                    }
                }
                else
                {
                    NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// TabGoldIap board: type_top 5, TYPE_TOP "goldiap". It uses the same "Gold(s)" label and
    /// number shortening as code 4.
    /// </summary>
    public void GetLeaderboardGoldIap()
    {
        type_top = 5;

        TabAllTime.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabWave.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabLevel.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabFammer.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);

        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "goldiap")
            .Send(response => {
                // Only the reply for code 5 goes on to rebuild the list.
                if (type_top != 5) return;
                if (!response.HasErrors)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.list_item.Clear();
                    List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        JSONObject item = new JSONObject(listTop[i].JSON);
                        ItemLeaderboard model = new ItemLeaderboard();
                        model.ParseData(item);
                        TowerMain.Instance.list_item.Add(model);
                    }


                    scrollLeaderboard.Delegate = this;
                    scrollLeaderboard.ReloadData();

                    if (listTop.Count == 0)
                    {
                        Destroy(gameObject);
                        NetWorkManager.Instance.ShowTextHint("No event available now.");
                        return;
                    }
                }
                else
                {
                    NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// TabGemIap uses type_top 1, not 6. The row treats code 1 as the "Total" label and gives ranks
    /// 1 to 3 the "Cash in" art.
    /// </summary>
    public void GetLeaderboardGemIap()
    {
        type_top = 1;
        TabAllTime.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabWave.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabLevel.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabFammer.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGoldIap.GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        TabGemIap.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("GET_TOP")
            .SetEventAttribute("TYPE_TOP", "gemiap")
            .Send(response => {
                // Drops the reply unless code 1 is still selected.
                if (type_top != 1) return;
                if (!response.HasErrors)
                {
                    Destroy(TowerMain.Instance.icon_loading);
                    TowerMain.Instance.list_item.Clear();
                    List<GSData> listTop = response.ScriptData.GetGSDataList("list_top");

                    for (int i = 0; i < listTop.Count; i++)
                    {
                        JSONObject item = new JSONObject(listTop[i].JSON);
                        ItemLeaderboard model = new ItemLeaderboard();
                        model.ParseData(item);
                        TowerMain.Instance.list_item.Add(model);
                    }


                    scrollLeaderboard.Delegate = this;
                    scrollLeaderboard.ReloadData();

                    // Empty reply closes the panel with a hint.
                    if (listTop.Count == 0)
                    {
                        Destroy(gameObject);
                        NetWorkManager.Instance.ShowTextHint("No event available now.");
                        return;
                    }
                }
                else
                {
                    // Error reply keeps whatever board was shown before.
                    NetWorkManager.Instance.ShowTextHint("Network connection error, please check and try again!");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }
}
