using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's properties (coins, records, driving licence) and the distance milestones that the
/// HUD counts down to. Survives scene loads; a later copy destroys itself so only the first
/// instance keeps data.
/// </summary>
public class UserProp_N_Mstone : MonoBehaviour
{
    private static UserProp_N_Mstone instance;


    // Licence tiers in increasing distance (metres); one index per tier across the arrays.
    public string[] licenseNames;
    public long[] licenseDistances;
    public Sprite[] sprLicenses;
    public string[] licenseAchievementIDs;

    private int numCoin;
    private long userRecord;
    private long worldRecord;

    public bool isNoAdPurchased;
    public int continuedTime;
    public int userRank;
    public bool isUserRecordBroken;
    public long userLastScore;

    // Set whenever a record changes, so the HUD makes the milestones again.
    public bool isNewMsRequired = true;
    public LinkedList<Milestone> userMilestonesList;

    public string userLicense;
    public Sprite sprUserLicense;

    #region singleton methods
    public static UserProp_N_Mstone Instance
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
            Debug.Log("Second UserProp_N_Mstone created!!! i will delete it.");
            Destroy(gameObject);
        }
    }

    #endregion

    public int NumCoin
    {
        get { return numCoin; }
        set
        {
            numCoin = value;
            // Mng_UI writes the count only at its Start, so changes during a run are shown here.
            if (Mng_UI.Instance != null)
            {
                Mng_UI.Instance.txt_NumCoin.text = numCoin.ToString();
            }
        }
    }

    /// <summary>
    /// Best distance in metres. Every run's score is assigned here; only a higher value is kept,
    /// reported to the leaderboard, and may earn a licence.
    /// </summary>
    public long UserRecord
    {
        get { return userRecord; }
        set
        {
            if (value > userRecord)
            {
                userRecord = value;
                isNewMsRequired = true;
                Mng_NP_Android.Instance.ReportScoreWithGlobalID(Mng_NP_Android.Instance.m_leaderboardGID);
                SetUserLicense_N_SyncAchievement();
            }
        }
    }

    /// <summary>
    /// The leaderboard's top score.
    /// </summary>
    public long WorldRecord
    {
        get { return worldRecord; }
        set
        {
            worldRecord = value;
            isNewMsRequired = true;
        }
    }

    /// <summary>
    /// Milestones in order of distance: the licence tiers, then "Hi Score" and the world record
    /// where they are above 0. Equal distances keep that order.
    /// </summary>
    public void CreateUserMilestonesList()
    {
        var milestones = new List<Milestone>();
        for (int i = 0; i < licenseNames.Length; i++)
        {
            milestones.Add(new Milestone(licenseNames[i], licenseDistances[i], sprLicenses[i]));
        }
        if (UserRecord > 0)
        {
            milestones.Add(new Milestone("Hi Score", UserRecord, null));
        }
        if (WorldRecord > 0)
        {
            milestones.Add(new Milestone("World Record", WorldRecord, null));
        }

        userMilestonesList = new LinkedList<Milestone>(milestones.OrderBy(ms => ms.distance));
        isNewMsRequired = false;
    }

    /// <summary>
    /// The licence becomes the highest tier the record has reached (unchanged when none is), and
    /// every reached tier's achievement not known as completed is reported.
    /// </summary>
    public void SetUserLicense_N_SyncAchievement()
    {
        for (int i = 0; i < licenseNames.Length; i++)
        {
            if (UserRecord >= licenseDistances[i])
            {
                userLicense = licenseNames[i];
                sprUserLicense = sprLicenses[i];

                if (!Mng_NP_Android.Instance.CheckAchievementCmptedBefore(licenseAchievementIDs[i]))
                {
                    Mng_NP_Android.Instance.ReportProgressWithGlobalID(licenseAchievementIDs[i]);
                }
            }
        }
        Debug.Log("User License : " + userLicense);
    }
}
