/*
 * Runs the results screen between runs: it shows the best distance and the rank with an ordinal
 * suffix, plays a fanfare and confetti on a new record, and may open the rate-us popup. For
 * players without the pro flag, it counts visits in Mng_Game.adCounter and marks some visits to
 * show an interstitial when Restart is pressed. The other buttons play a click through MakeSound
 * and hand off to the leaderboard, share, achievement, billing, link and rewarded-ad managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using I2.Loc;

public class Mng_Scene_Loading : MonoBehaviour {

    static Mng_Scene_Loading instance = null;
    public static Mng_Scene_Loading Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject gameOverMenus;
    public GameObject preLoader;
    public GameObject info_AdReward;
    public Text txt_UserRank;
    public Text txt_UserRecord;
    public Text txt_MenuTitle;
    public Button btn_NoAd;
    public Button btn_FB;
    public Button btn_VideoNCoin;
    
    private AudioSource[] audSources;
    public AudioClip audio_Start;
    public AudioClip audio_Counting;
    public AudioClip audio_Arrow;
    public AudioClip audio_Stamp;
    public AudioClip audio_fanfar;
    public ParticleSystem ptc_Confetti;
    /// <summary>
    /// Set by Choose_N_PlayAd on this visit and used up once by OnPressed_BtnRestart.
    /// </summary>
    private bool willInterstitialBePlayed = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;            
        }
        else
        {
            Debug.Log("Something weird happens. second singleton created!!!");
        }
    }

    void Start () {
        // Puts this screen at normal speed whatever scale the previous scene left.
        Time.timeScale = 1.0f;
        if (Mng_Game.Instance.isFBClicked)
        {
            btn_FB.gameObject.SetActive(false);
        }
        // MakeSound indexes this array: element 0 for clicks and element 1 for added sounds such
        // as the fanfare. The object therefore needs at least two AudioSources.
        audSources = GetComponents<AudioSource>();
        if (!Mng_Game.Instance.isProVersion)
        {
            Choose_N_PlayAd();
        }
        ShowUserInfo();
        ShowRateUsPopup();        
    }
    
    void Choose_N_PlayAd()
    {
        if (UserProp_N_Mstone.Instance.isNoAdPurchased)
        {
            btn_NoAd.interactable = false;
            Debug.Log("You have NoADs item. No Ad will be played.");
        }
        else
        {
            // The counter cycles through ten visits. At 0 a coin flip sets isFirstAdMovie, and at
            // 4 and 9 this visit is marked to show an interstitial on Restart. For example,
            // counter 14 gives remainder 4.
            int remainder = Mng_Game.Instance.adCounter % 10;
            Debug.Log("AD Counter : " + remainder);
            

            if (remainder == 0)
            {
                // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1.
                int theFirstAdSelector = Random.Range(0, 2);
                if (theFirstAdSelector == 1)
                {
                    Mng_Game.Instance.isFirstAdMovie = true;
                }
                else
                {
                    Mng_Game.Instance.isFirstAdMovie = false;
                }

                Debug.Log("The first Ad will be Movie : " + Mng_Game.Instance.isFirstAdMovie);
            }
            else if (remainder == 4)
            {
                if (Mng_Game.Instance.isFirstAdMovie)
                {
                    willInterstitialBePlayed = true;
                }
                else
                {
                    willInterstitialBePlayed = true;
                }
            }
            else if (remainder == 9)
            {
                if (Mng_Game.Instance.isFirstAdMovie)
                {
                    willInterstitialBePlayed = true;
                }
                else
                {
                    willInterstitialBePlayed = true;
                }
            }
            // Counts only visits by players who have neither the no-ad item nor the pro flag.
            Mng_Game.Instance.adCounter++;
        }
    }

    public void ShowUserInfo()
    {
        if (UserProp_N_Mstone.Instance.isUserRecordBroken)
        {
            txt_MenuTitle.text = "New Record!!";
            MakeSound(audio_fanfar, true, true);
            ptc_Confetti.Play();
        }
        // UserRecord is a long, so dividing it by 1000 to show kilometres truncates: 12345 shows
        // as "12 KM".
        txt_UserRecord.text = "Best : " +(UserProp_N_Mstone.Instance.UserRecord/1000).ToString()+ " KM";

        // The suffix follows the last digit, except that 11, 12 and 13 in the last two digits take
        // "th": 22 gives 22nd, 112 gives 112th and 3 gives 3rd.
        int remainder = UserProp_N_Mstone.Instance.userRank % 10;

        if (remainder == 1 && UserProp_N_Mstone.Instance.userRank % 100 != 11)
        {
            txt_UserRank.text = "Ranking : " + UserProp_N_Mstone.Instance.userRank + "st";
        }
        else if(remainder == 2 && UserProp_N_Mstone.Instance.userRank % 100 != 12)
        {
            txt_UserRank.text = "Ranking : " + UserProp_N_Mstone.Instance.userRank + "nd";
        }
        else if(remainder == 3 && UserProp_N_Mstone.Instance.userRank % 100 != 13)
        {
            txt_UserRank.text = "Ranking : " + UserProp_N_Mstone.Instance.userRank + "rd";
        }
        else
        {
            txt_UserRank.text = "Ranking : " + UserProp_N_Mstone.Instance.userRank + "th";
        }
    }
    void ShowRateUsPopup()
    {
        Debug.Log("Check ShowRateUsPopup");
        // Needs a best over 10000 and no earlier rate-us click, then passes a one-in-ten roll,
        // since Random.Range(0,10) returns 0 to 9.
        if (UserProp_N_Mstone.Instance.UserRecord > 10000
            && !Mng_Game.Instance.isRateUsClicked
            && Random.Range(0,10) == 0)
        {
            Debug.Log("Show Rate us activated.");
            Staff_RateUs.Instance.ShowNHide_RateUsPopUp(true);
        }        
    }
    /// <summary>
    /// isAddSound picks the second source so an added sound can play over the first. willPlay false
    /// stops that source without changing its clip.
    /// </summary>
    public void MakeSound(AudioClip audClip, bool willPlay = true, bool isAddSound = false)
    {
        int audioSourceNum = 0;
        if (isAddSound)
        {
            audioSourceNum = 1;
        }
        if (willPlay)
        {
            audSources[audioSourceNum].clip = audClip;
            audSources[audioSourceNum].Play();
        }
        else
        {
            audSources[audioSourceNum].Stop();
        }
    }



    #region Button Pressed

    public void OnPressed_BtnRestart()
    {
        if (!Mng_Game.Instance.isProVersion && willInterstitialBePlayed)
        {
            // Cleared before the ad is shown, so a marked visit shows at most one interstitial.
            willInterstitialBePlayed = false;
            Mng_Admob.Instance.ShowInterstitial();
        }
        MakeSound(audio_Start);
        SceneLoader.Instance.ActivateLoadingScr("Playground");
    }
    
    public void OnPressed_BtnLBoard()
    {
        MakeSound(audio_Start);
        Mng_NP_Android.Instance.ShowLeaderboardUIWithGlobalID(Mng_NP_Android.Instance.m_leaderboardGID);
    }
    public void OnPressed_BtnShareSheet()
    {
        MakeSound(audio_Start);
        Mng_NP_Android.Instance.ShareScreenShotUsingShareSheet();
    }
    public void OnPressed_BtnAchievement()
    {
        MakeSound(audio_Start);
        Mng_NP_Android.Instance.ShowAchievementUI();
    }


    public void OnPressed_BtnRemoveAds()
    {
        MakeSound(audio_Start);
        preLoader.SetActive(true);
        Mng_Billing.Instance.Request_N_Purchase_Products();
    }
     public void OnPressed_BtnFB()
    {
        // isFBClicked lives on Mng_Game, so Start hides this button on later visits. The 30 coins
        // are granted on the press itself.
        Mng_Game.Instance.isFBClicked = true;
        Application.OpenURL("https://m.facebook.com/examplestudio");
        UserProp_N_Mstone.Instance.NumCoin = UserProp_N_Mstone.Instance.NumCoin + 30;
        btn_FB.gameObject.SetActive(false);
    }

    public void OnPressed_BtnReward() 
    {
        Mng_UnityAds.Instance.ShowRewardedAd();
    }

    public void Notify_RewardAd()
    {
        info_AdReward.SetActive(true);
    }
    #endregion
}
