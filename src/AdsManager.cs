/*
 * Starts the ad service once per run, using a GameData flag, and shows interstitial and rewarded
 * video ads whose results arrive through callbacks.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    const string gameId = "1234567";

    void Awake()
    {
        if (!GameData.AdsInitialized)
        {
            Advertisement.Initialize(gameId);
            GameData.AdsInitialized = true;
        }
    }

    public void ShowInterstitial(System.Action callback)
    {
        if (GameData.AdFree)
        {
            // Ad-free players get the callback at once and see no ad.
            callback();
            return;
        }
        ShowOptions options = new ShowOptions();
        // The callback runs whatever the result is: finished, skipped or failed.
        options.resultCallback = result => callback();
        Advertisement.Show("video", options);
    }

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardedVideoResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void RewardedVideoResult(ShowResult result)
    {
        // Only a fully watched rewarded video gives the reward, through the MenuManager found in
        // the scene.
        if (result == ShowResult.Finished)
            FindObjectOfType<MenuManager>().WatchedRewardVideo();
    }
}
