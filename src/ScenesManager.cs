/*
 * Runs the loading screen. Start spawns the loading panel, tweens its bar toward 95% over five
 * seconds, loads MainGame additively, makes it the active scene, unloads SceneLoading and then
 * begins server authentication. SetScaleTimeStart moves the bar fill, a marker and percentCurrent
 * together, and Update writes percentCurrent into the panel's text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    public static ScenesManager Instance;

    public GameObject ObjLoading;
    public GameObject PanelReytry;
    public GameObject PanelLoading;

    public GameObject PopupGiftGold;

    public GameObject btn_fb;

    private float percentCurrent = 0;
    private void Awake()
    {
        Screen.sleepTimeout =  SleepTimeout.NeverSleep;
        // A later instance leaves Instance pointing at the first one.
        if (Instance != null)
            return;

        Instance = this;
    }
    IEnumerator Start()
    {
        PanelLoading = Instantiate(ObjLoading, transform);
          
        PanelLoading.GetComponent<Canvas>().worldCamera = Camera.main;
        // Yielding a plain object waits one frame before the panel's third child is hidden.
        yield return PanelLoading;
        PanelLoading.transform.GetChild(2).gameObject.SetActive(false);
        SetScaleTimeStart(95, 5);

        //load scenes root game
        AsyncOperation loading = SceneManager.LoadSceneAsync("MainGame", LoadSceneMode.Additive);
        yield return loading;

        Scene scene = SceneManager.GetSceneByName("MainGame");
        SceneManager.SetActiveScene(scene);

        //Unload screen loading
        SceneManager.UnloadSceneAsync("SceneLoading");

        LoadDataToServer();
    }

    public void SetScaleTimeStart(float addpercent, float timeadd)
    {
        DOTween.To(() => PanelLoading.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount, x => PanelLoading.transform.GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = x, addpercent / 100f, timeadd);
        // The marker spans local x from -305 to 305, so for 95 percent it ends at -305 + 0.95 *
        // 610 = 274.5.
        PanelLoading.transform.GetChild(1).GetChild(1).transform.DOLocalMoveX(-305 + (addpercent / 100f) * 610, timeadd, true);
        DOTween.To(() => percentCurrent, x => percentCurrent = x, addpercent, timeadd);
    }

    public void LoadDataToServer()
    {
        // Authentication is called on NetWorkManager after 0.5 seconds, while the connection
        // handler below is subscribed at once.
        NetWorkManager.Instance.Invoke("AuthenticationDevice", 0.5f);
        GS.GameSparksAvailable += NetWorkManager.Instance.OnGameSparksConnected;
    }

    public void Update()
    {
        if (transform.childCount <= 1) return;
        PanelLoading.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = string.Format("Loading... {0:0}%", percentCurrent);
    }
}
