/*
 * Shows Unity Ads only when the placement is ready and the no_ads pref allows it; the rewarded
 * video also logs whether it finished, was skipped or failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
    public int per_day = 50;

    /// <summary>
    /// Ads are shown unless the "no_ads" pref is saved as something other than zero; a missing pref
    /// counts as zero.
    /// </summary>
    public bool ShouldShowAd () {
		return PlayerPrefsUtil.LoadSafe("no_ads", 0)  == 0 ? true : false;
	}

    public void ShowAd(string ad_name=null) {
        if (Advertisement.IsReady(ad_name) && ShouldShowAd())
        {
            Advertisement.Show(ad_name);
        }
    }

    public void ShowRewardedAd() {
        if (Advertisement.IsReady("rewardedVideo") && ShouldShowAd())
        {
            // The result callback only logs; no reward is granted here.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult (ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
