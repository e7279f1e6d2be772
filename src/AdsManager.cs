/*
 * Plays Unity Ads videos: a plain interstitial when one is ready, and a rewarded video for revive
 * whose result callback either revives the player or shows the death screen through GameManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public void ShowGeneralAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
    }

    #region Ad Revive
    public void ShowAdRevive()
    {
        GameManager.instance.ResetVignetteInTime();
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleAdResultRevive };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    /// <summary>
    /// Only a fully watched ad revives; a skipped or failed ad goes straight to the death screen.
    /// </summary>
    private void HandleAdResultRevive(ShowResult result)
    {
        if (result == ShowResult.Finished)
            GameManager.instance.RevivePlayer();
        else
            GameManager.instance.ShowDeathScreen();
    }
    #endregion
}
