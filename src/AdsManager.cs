/*
 * Shows rewarded video ads. An Audience Network video is used once one has loaded; otherwise the
 * Unity Ads "rewardedVideo" placement is used. Both paths give the same reward: gold sent through
 * NetWorkManager, a watch log in GameManager, an effect coroutine, a reset wave index and the
 * watch flag. The isLoaded flag links the load callback to the show path. Audience Network loading
 * starts only through InitFAN, which runs after a failed Unity fallback or a closed video.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AudienceNetwork;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    private RewardedVideoAd rewardedVideoAd;

    public bool isLoaded;
    private void Awake()
    {
        // A later instance leaves Instance unchanged, and it is not destroyed.
        if (Instance != null)
            return;
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        InitUnityAds();
    }
    #region Init Unity Ads
    public void InitUnityAds()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
    }
    #endregion
    #region Show AD
    public void ShowAd()
    {
        ShowVideoFAN();
    }

    public void ShowVideoFAN() {
        // When isLoaded is true, InitFAN has already assigned rewardedVideoAd.
        if(isLoaded)
        {
            rewardedVideoAd.Show();
            // Cleared right after showing, so further calls use Unity Ads until another video
            // loads.
            isLoaded = false;
            GameManager.Instance.obj_reward_video.SetActive(false);
            // The close handler gives the reward and then calls InitFAN to load the next video.
            rewardedVideoAd.RewardedVideoAdDidClose = delegate () {
                Debug.Log("Close");
                NetWorkManager.Instance.AddGoldToSever((int)GameManager.Instance.gold_reward, 0);
                GameManager.Instance.Log_WatchVideo((int)GameManager.Instance.gold_reward);
                IAPManager.Instance.StartCoroutine(IAPManager.Instance.SetEffectWatchVideo("FB"));

                GameManager.Instance.index_play_wave = 0;
                GameManager.Instance.isWatchVideo = true;

                InitFAN();
            };

        }
        else
        {
            Debug.Log("Ad not loaded. Click load to request an ad.");

            ShowOptions showOptions = new ShowOptions();
            showOptions.resultCallback = AdCallbackhandler;

            // If Unity Ads isn't ready, nothing is shown on this call and an Audience Network load
            // starts for a later call.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", showOptions);
                GameManager.Instance.obj_reward_video.SetActive(false);
            }
            else
            {
                InitFAN();
            }
        }
    }
    #endregion
    public void InitFAN()
    {
        // Create the rewarded video unit instance
        rewardedVideoAd = new RewardedVideoAd("YOUR_FAN_PLACEMENT_ID");

        // Set Callbacks for the rewarded video unit
        rewardedVideoAd.RewardedVideoAdDidLoad = delegate () {
            Debug.Log("RewardedVideo ad loaded.");
            // Setting this flag sends the next ShowVideoFAN call to the Audience Network path.
            isLoaded = true;
        };

        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error) {
            Debug.Log("RewardedVideo ad failed to load with error: " + error);
        };

        rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate () {
            Debug.Log("RewardedVideo ad logged impression.");
        };

        rewardedVideoAd.RewardedVideoAdDidClick = delegate () {
            Debug.Log("RewardedVideo ad clicked.");
        };

        rewardedVideoAd.LoadAd();
    }
    #region Handler unity ads
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view gives the reward; skipped and failed results only log.
            case ShowResult.Finished:
                {
                    Debug.Log("Ad Finished. Rewarding player...");
                    NetWorkManager.Instance.AddGoldToSever((int)GameManager.Instance.gold_reward, 0);
                    GameManager.Instance.Log_WatchVideo((int)GameManager.Instance.gold_reward);
                    // The "Unity" tag here and the "FB" tag on the close path tell the effect
                    // coroutine which network paid out.
                    IAPManager.Instance.StartCoroutine(IAPManager.Instance.SetEffectWatchVideo("Unity"));

                    GameManager.Instance.index_play_wave = 0;
                    GameManager.Instance.isWatchVideo = true;
                }
                break;
            case ShowResult.Skipped:
                {
                    Debug.Log("Ad skipped. Son, I am dissapointed in you");
                }
                break;
            case ShowResult.Failed:
                {
                    Debug.Log("I swear this has never happened to me before");
                }
                break;
        }
    }
    #endregion
}
