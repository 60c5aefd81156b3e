// Stand-in for Facebook Audience Network (AudienceNetwork): a rewarded video ad loads on a later
// frame, and showing it logs its impression and closes on later frames. The delegates are read
// when they fire, so one set after Show still runs.
namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public class RewardedVideoAd
    {
        public RewardedVideoAd(string placementId) { }

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }

        public void LoadAd()
        {
            UnityEngine.Engine.NextFrame(() => RewardedVideoAdDidLoad?.Invoke());
        }

        public bool Show()
        {
            UnityEngine.Engine.NextFrame(() =>
            {
                RewardedVideoAdWillLogImpression?.Invoke();
                UnityEngine.Engine.NextFrame(() => RewardedVideoAdDidClose?.Invoke());
            });
            return true;
        }
    }
}
