/*
 * Plays the rewarded placement only when the Advertisements service reports it ready; otherwise it
 * just logs. The outcome arrives later in HandleShowResult: Finished adds rewardCoins and has the
 * loading scene's manager show the reward notice, while Skipped and Failed only log and give
 * nothing. A later copy destroys itself, so Instance stays the first.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded videos; a video watched to the end gives rewardCoins and the notice on the
/// results screen. Survives scene loads; a later copy destroys itself.
/// </summary>
public class Mng_UnityAds : MonoBehaviour
{
    private static Mng_UnityAds instance;

    private const string rewardedPlacementId = "rewardedVideo";
    public int rewardCoins;

    #region singleton methods
    public static Mng_UnityAds Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.Log("Second Mng_UnityAds created!!! i will delete it.");
            Destroy(gameObject);
        }
    }

    #endregion

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(rewardedPlacementId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(rewardedPlacementId, options);
        }
        else
        {
            Debug.Log("Rewarded video is not ready.");
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The rewarded video was watched to the end. Reward : " + rewardCoins + " coins");
                // Going through the NumCoin property rather than the field makes its setter
                // refresh txt_NumCoin whenever a HUD exists; with rewardCoins 20, 35 coins become
                // 55.
                UserProp_N_Mstone.Instance.NumCoin = UserProp_N_Mstone.Instance.NumCoin + rewardCoins;
                Mng_Scene_Loading.Instance.Notify_RewardAd();
                break;
            case ShowResult.Skipped:
                Debug.Log("The rewarded video was skipped. No reward.");
                break;
            case ShowResult.Failed:
                Debug.Log("The rewarded video failed to be shown.");
                break;
        }
    }
}
