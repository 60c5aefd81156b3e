/*
 * Handles leaving a paused match for the game-over flow, a reward for installing another app, and
 * analytics logging. BackMainGame resets sound, pause UI, auto mode and time scale, then restarts
 * this component's coroutines with GameOver. A package name stored in PlayerPrefs under
 * "package_name" links the focus, install-check and reward steps: regaining focus checks whether
 * that package is installed, shows a gift popup, and its button calls GiftGem, which reports the
 * reward, clears the key and grants 20. The Log methods send matching Facebook App Events and, for
 * most of them, Firebase Analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Firebase.Analytics;
using DG.Tweening;

public partial class GameManager : MonoBehaviour
{
    public delegate void EventStartWave();

    /// <summary>
    /// Undoes the pause state before ending the match: unmutes music and every effect source,
    /// closes the pause panel and restores the pause icon.
    /// </summary>
    public void BackMainGame()
    {
        isBack = true;
        SoundManager.Instance.audioSourceMusic.mute = false;
        for (int i = 0; i < SoundManager.Instance.audioSourceSounds.Count; i++)
        {
            SoundManager.Instance.audioSourceSounds[i].audio.mute = false;
        }

        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");

        TowerMain.Instance.panelPause.SetActive(false);

        TowerMain.Instance.img_pause.sprite = TowerMain.Instance.spr_pause_on;

        // Turning auto mode off also re-enables the x2 speed button, which is presumably disabled
        // while auto runs.
        if (TowerMain.Instance.isAuto)
        {
            TowerMain.Instance.isAuto = false;
            TowerMain.Instance.btn_auto.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "not auto", true);
            TowerMain.Instance.btn_x2_speed.GetComponent<Button>().interactable = true;
        }

        // Sets normal speed so scaled time and scaled waits run again after leaving the pause.
        Time.timeScale = 1;

        // StopAllCoroutines cancels every coroutine on this component, from any part of the class,
        // so GameOver must be started after it or it would be stopped as well.
        StopAllCoroutines();

        StartCoroutine(GameOver());
    }

    public void ShowPanelInfo()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // While the hero shop list is open, the click sound plays but no hint appears.
        if (TowerMain.Instance.ShopListHero.activeSelf) return;
        NetWorkManager.Instance.ShowTextHint("Coming Soon");
    }
    /// <summary>
    /// Rewards for a wave: each enemy type's gold, truncated to int, times that type's count in
    /// wavecurrent. Indices 0 to 4 map to minion, major, fly, miniboss and boss in that order.
    /// Example: gold 2.7 with 10 minions gives 2 × 10 = 20 for that term.
    /// </summary>
    public int GetMoneyWave()
    {
        return (int)NetWorkManager.Instance.list_model_enemy[0].gold * wavecurrent.minion +
           (int)NetWorkManager.Instance.list_model_enemy[1].gold * wavecurrent.major +
           (int)NetWorkManager.Instance.list_model_enemy[2].gold * wavecurrent.fly +
           (int)NetWorkManager.Instance.list_model_enemy[3].gold * wavecurrent.miniboss +
           (int)NetWorkManager.Instance.list_model_enemy[4].gold * wavecurrent.boss;
    }
    /// <summary>
    /// Asks Android's PackageManager, through the current Unity activity, for the package's launch
    /// intent. A null intent, or a UnityException from the call, counts as not installed.
    /// </summary>
    bool isAppInstalled(string bundleID)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (UnityException e)
        {
            Debug.Log("exception" + e.Message);
        }
        if (launchIntent == null)
            return false;
        else
            return true;
    }
    /// <summary>
    /// Unity sends this on focus changes. The check runs only when focus returns and a package name
    /// has been stored.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus || PlayerPrefs.GetString("package_name") == string.Empty) return;
        StartCoroutine(CheckAppInstalled());

    }
    /// <summary>
    /// If the stored package is installed, waits one second, then adds the gift popup to the main
    /// canvas. Its button is child 2 of the popup's first child, so that layout must stay fixed.
    /// </summary>
    IEnumerator CheckAppInstalled()
    {
        if (isAppInstalled(PlayerPrefs.GetString("package_name")))
        {
            yield return new WaitForSeconds(1f);
            GameObject go = Instantiate(popup_GiftGem, TowerMain.Instance.main_canvas);
            go.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() => {
                StartCoroutine(GiftGem(go));
            });
        }
        yield return null;
    }
    /// <summary>
    /// The popup is destroyed first. An already cleared package name then stops the coroutine,
    /// which keeps a second claim from granting another reward.
    /// </summary>
    IEnumerator GiftGem(GameObject panel)
    {

        Destroy(panel);
        if (PlayerPrefs.GetString("package_name") == string.Empty) yield break;

        // Reports the reward to GameSparks with the package name as the URL attribute. Only errors
        // are acted on, and they are just logged.
        new LogEventRequest().SetEventKey("GAME_REWARD").SetEventAttribute("URL", PlayerPrefs.GetString("package_name")).Send((response) =>
        {
            if (!response.HasErrors)
            {

            }
            else
            {
                Debug.Log(response.Errors);
            }
        });
        // The key is cleared right after the request is sent, without waiting for the reply, so
        // later focus events no longer offer the gift.
        PlayerPrefs.SetString("package_name", string.Empty);
        
        IAPManager.Instance.obj_effect_buy_gem.SetActive(true);

        // Shows a floating "+ 20" text that scales up with an overshoot over 0.25 s. After 1.5 s
        // the 20 is sent to the server, and the effect and text are removed.
        GameObject go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "+" + " " + 20;
        go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(1.5f);

        NetWorkManager.Instance.AddGoldToSever(0, 20);

        IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
        Destroy(go);
    }
    /// <summary>
    /// Every Log method sends valToSum to Facebook narrowed to float, so very large or very precise
    /// values lose accuracy.
    /// </summary>
    public void LogWinEvent(int count, double valToSum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic["count"] = count;

        Facebook.Unity.FB.LogAppEvent("win", (float)valToSum, dic);

        // The Firebase win event records the current wave, truncated to int, not count or
        // valToSum.
        FirebaseAnalytics.LogEvent("Win", "wave", (int)NetWorkManager.Instance.wave);
    }
    public void LogAddedToCartEvent(string contentId, double price)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic[Facebook.Unity.AppEventParameterName.ContentID] = contentId;

        Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.AddedToCart, (float)price, dic);

        FirebaseAnalytics.LogEvent("LogAddedToCartEvent", "id", contentId);
    }
    public void LogPurchased(string contentId)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic[Facebook.Unity.AppEventParameterName.ContentID] = contentId;

        // Facebook logs a fixed purchase amount of 1 with no currency. The content id goes only
        // into the parameter dictionary.
        Facebook.Unity.FB.LogPurchase(1f, null, dic);

        FirebaseAnalytics.LogEvent("Purchased", "wave", contentId);
    }
    public void LogTo_kingdomEvent(int count, double valToSum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic["count"] = count;

        Facebook.Unity.FB.LogAppEvent("to_kingdom", (float)valToSum, dic);

        // Firebase gets a constant 1 here. The passed count and valToSum reach only Facebook.
        FirebaseAnalytics.LogEvent("To Kingdom", "count", 1);
    }
    public void LogCollect_mineEvent(int count, double valToSum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic["count"] = count;

        Facebook.Unity.FB.LogAppEvent("collect_mine", (float)valToSum, dic);

        FirebaseAnalytics.LogEvent("Collect Mine", "Mine", 1);
    }
    public void LogLoseEvent(int count, double valToSum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic["count"] = count;

        Facebook.Unity.FB.LogAppEvent("lose", (float)valToSum, dic);

        FirebaseAnalytics.LogEvent("Losed", "wave", (int)NetWorkManager.Instance.wave);
    }
    /// <summary>
    /// This event and click_shop are sent only to Facebook, not to Firebase.
    /// </summary>
    public void LogClick_vipEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("click_vip", (float)valToSum, null);
    }
    public void LogClick_shopEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("click_shop", (float)valToSum, null);
    }
    public void LogUpgrade_castleEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("upgrade_castle", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("upgrade_castle", "level", 1);
    }
    public void LogUpgrade_archerEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("upgrade_archer", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("upgrade_archer", "level", 1);
    }
    public void LogUpgrade_heroEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("upgrade_hero", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("upgrade_hero", "level", 1);
    }
    public void LogUpgrade_skillEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("upgrade_skill", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("upgrade_skill", "level", 1);
    }

    public void LogUpgrade_skill_pointEvent(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("upgrade_skill_point", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("upgrade_skill_point", "level", 1);
    }
    public void Log_WatchVideo(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("watchVideo", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("watchVideo", "money", valToSum);
    }
    public void CollectOre(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("collectOre", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("collectOre", "countOre", valToSum);
    }
    public void CollectBook(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("collectBook", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("collectBook", "countBook", valToSum);
    }
    public void AutoWave(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("autoWave", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("autoWave", "count", valToSum);
    }
    public void Event_Hyperloop(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("hyperloop", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("hyperloop", "count", valToSum);
    }
    public void Event_News_Click(double valToSum)
    {
        Facebook.Unity.FB.LogAppEvent("clickNews", (float)valToSum, null);
        FirebaseAnalytics.LogEvent("clickNews", "count", valToSum);
    }
}
