// Stand-in for the AdMob plug-in: the game's AdMob manager, showing no ads, keeps and logs the banner's and the interstitial's state.
using UnityEngine;

public class Mng_Admob : MonoBehaviour
{
    private static Mng_Admob instance;

    private enum BannerState { NotRequested, Shown, Hidden }
    private BannerState bannerState = BannerState.NotRequested;
    private bool isInterstitialLoaded;

    #region singleton methods
    public static Mng_Admob Instance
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
            Debug.Log("Second Mng_Admob created!!! i will delete it.");
            Destroy(gameObject);
        }
    }

    #endregion

    // A banner shows as soon as it is loaded.
    public void RequestBanner()
    {
        bannerState = BannerState.Shown;
        Debug.Log("[AdMob] banner requested: " + bannerState);
    }

    public void HideBanner()
    {
        if (bannerState != BannerState.NotRequested)
        {
            bannerState = BannerState.Hidden;
        }
        Debug.Log("[AdMob] banner: " + bannerState);
    }

    public void ShowBanner()
    {
        if (bannerState != BannerState.NotRequested)
        {
            bannerState = BannerState.Shown;
        }
        Debug.Log("[AdMob] banner: " + bannerState);
    }

    public void RequestInterstitial()
    {
        isInterstitialLoaded = true;
        Debug.Log("[AdMob] interstitial requested");
    }

    // Once shown and closed, the next interstitial is loaded, as the game's ad manager does.
    public void ShowInterstitial()
    {
        if (isInterstitialLoaded)
        {
            Debug.Log("[AdMob] interstitial shown");
            RequestInterstitial();
        }
        else
        {
            Debug.Log("[AdMob] no interstitial is loaded");
        }
    }
}
