using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Decides how OnLoadScoresFinished treats the loaded scores.
/// </summary>
public enum RetrievingScoresCase {
	ForInitialSync,
	ForUpdatingUserScore,
	FromLBUI

}

public class Mng_NP_Android : MonoBehaviour {

	public RetrievingScoresCase retrievingScoreCase;

	// meta instance
	Leaderboard m_curLeaderboard;
	[HideInInspector]
	public string m_leaderboardGID; 

	[HideInInspector]
	public List< string > achievementsReportedBefore;



    private int m_maxScoreResults = 20;
    public bool isTodayFirstGame = true;


	public string myShareMsg;

	#region singleton methods
	private static Mng_NP_Android instance;
	public static Mng_NP_Android Instance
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
			Debug.Log("Second GameManager created!!! I am delieting it.");
			Destroy(gameObject);
		}
	}
	#endregion

	
    #region GameService Related Methods.   
    public void InitGameService()
    {
        bool available = NPBinding.GameServices.IsAvailable(); // returns true if service is available to use. Eg., If local user has not logged into Game Center, then GC will not be available to use.
        Debug.Log("Game Service is Available : " + available);

        // Only the first leaderboard in the plugin settings is used.
        m_leaderboardGID = VoxelBusters.NativePlugins.NPSettings.GameServicesSettings.LeaderboardMetadataCollection[0].GlobalID;

		//Calls Authenticate to complete the sign-in process in GameCenter. This process will automatically load local user achievements and high score from GC server.
		if (!NPBinding.GameServices.LocalUser.IsAuthenticated)
		{
			// Authenticate user to make him sign-in.
			NPBinding.GameServices.LocalUser.Authenticate((_success, _error)=>{
				// If local user gets signed-in successfully, then authentication status will be Authenticated and IsAuthenticated flag will be true else it will be Unknown.
				if (_success)
				{
					Debug.Log("Sign-In Successfully");
					Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
					
					LoadAchievements();
					InitLeaderboardinfo(true);
				}
				else
				{
					Debug.Log("Sign-In Failed with error " + _error);
					// Without sign-in the intro is still released, so the game goes on offline.
					InitLeaderboardinfo(false);
				}
			});
		}
		else
		{
			LoadAchievements();
			InitLeaderboardinfo(true);
			
		}
    }


	private void InitLeaderboardinfo(bool isConnected)
	{
		if(isConnected)
		{
			//Gets leaderboard from GlobalID
        	m_curLeaderboard	= NPBinding.GameServices.CreateLeaderboardWithGlobalID(m_leaderboardGID);
			Debug.Log("m_curLeaderboard object is " + m_curLeaderboard.ToString());
     
			// Limits the top scores load to m_maxScoreResults entries.
			m_curLeaderboard.MaxResults	= m_maxScoreResults;
			
			m_curLeaderboard.LoadTopScores(OnLoadScoresFinished);			
		}


		else
		{
			Debug.Log("Failed to connect leaderboard.");
			Mng_Scene_Intro.Instance.isReadyToMoveIntro2 = true;
		}

	}

    public void ReportScoreWithGlobalID(string _leaderboardGID )
    {
        Debug.Log("ReportScoreWithGlobalID is called");
        //Report score 
        NPBinding.GameServices.ReportScoreWithGlobalID(_leaderboardGID, UserProp_N_Mstone.Instance.UserRecord, 
        (_success, _error)=>{
            // If game sdk failed to report score, then service is unavilabe or network is unreachable.
            if (_success)
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", _leaderboardGID));
                Debug.Log(string.Format("New score= {0}.", UserProp_N_Mstone.Instance.UserRecord));

				// Reloading leaderboard to update other users rank.
				if(retrievingScoreCase == RetrievingScoresCase.ForUpdatingUserScore){
                m_curLeaderboard.LoadTopScores(OnLoadScoresFinished);
				}
            }
            else
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", _leaderboardGID));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        });
    }

    //Display leaderboard UI with score sorted by specified time scope
    public void ShowLeaderboardUIWithGlobalID(string _leaderboadGID)
    {
		retrievingScoreCase = RetrievingScoresCase.FromLBUI;
        Debug.Log("Show Leaderboard UI with Global ID called");
        // m_curLeaderboard only exists after a successful sign-in; without it the board is asked for all time.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(_leaderboadGID, m_curLeaderboard == null ? eLeaderboardTimeScope.AllTime : m_curLeaderboard.TimeScope,
        (_error)=>{
            Debug.Log("Leaderboard view dismissed.");
            Debug.Log(string.Format("Error= {0}.", _error));

        });
    }




    //Called when load score is finished. Display them in one of the labels. Note: In case of iOS, this callback is also called once whenever we call authenticate after login is completed.
    private void OnLoadScoresFinished(Score[] _scores, Score _localUserScore, string _error)
    {

		Debug.Log("Call back for Load Score is called");
		Debug.Log(string.Format("Error= {0}.", _error));

		switch(retrievingScoreCase){
			case RetrievingScoresCase.ForInitialSync:
			case RetrievingScoresCase.FromLBUI:

				if(_scores != null)
				{
					int _totalLoadedScores = _scores.Length;
					Debug.Log(string.Format("Totally {0} score entries were loaded.", _totalLoadedScores));
					Debug.Log(string.Format("Local user score= {0}.", _localUserScore == null ? "NULL" : _localUserScore.ToString()));

					for(int _iter = 0; _iter < _totalLoadedScores; _iter++)
					{
						Debug.Log(string.Format("[Index {0}]: {1}.", _iter, _scores[_iter]));

					}

					// Server and device keep the higher score: a higher server value replaces the
					// local record, a higher local one gets reported.
					if(_localUserScore != null )
					{
						if( UserProp_N_Mstone.Instance.UserRecord <= _localUserScore.Value )
						{
							UserProp_N_Mstone.Instance.UserRecord = _localUserScore.Value;
						}
						else
						{
							Debug.Log("I am syncing in-device user's high score with Leaderboard. ");
							ReportScoreWithGlobalID(m_leaderboardGID);
						}
						
						UserProp_N_Mstone.Instance.userRank = _localUserScore.Rank;
					}
					else
					{
						// With no score on the board for this user, the device record is posted as
						// the first one.
						Debug.Log("I am updating user's first high score on the board. ");

						ReportScoreWithGlobalID(m_leaderboardGID);
					}

					// The top board score becomes the world record only if it is not below the
					// user's own record.
					if(_totalLoadedScores > 0 && _scores[0].Value != UserProp_N_Mstone.Instance.WorldRecord  )
					{
						if( _scores[0].Value >= UserProp_N_Mstone.Instance.UserRecord )
						{
							UserProp_N_Mstone.Instance.WorldRecord = _scores[0].Value;
						}
						else{
							Debug.Log("Something Wrong. ");
						}
					}
				}				
				break;

			case RetrievingScoresCase.ForUpdatingUserScore:

				// Here the top score replaces the world record only when it is above the user's
				// record.
				if(_scores != null && _scores.Length > 0 && _scores[0].Value > UserProp_N_Mstone.Instance.UserRecord )
				{
					UserProp_N_Mstone.Instance.WorldRecord = _scores[0].Value;
				}

				if(_localUserScore != null)
				{
					UserProp_N_Mstone.Instance.userRank = _localUserScore.Rank;
				}
				break;
		}
	

		// Only the initial sync releases the intro scene; the other cases do not.
		if(retrievingScoreCase == RetrievingScoresCase.ForInitialSync )
		{
			Mng_Scene_Intro.Instance.isReadyToMoveIntro2 = true;
		}

    }


    // Load Achievements.This function loads achievements from GameCenter server and updates the cache that is already initialised on device.
    public void LoadAchievements()
    {
        Debug.Log("Load Achievement is called.");
        NPBinding.GameServices.LoadAchievements((_achievements, _error) =>
        {
            // The error is read before the null check, so this line runs even when loading
            // succeeds.
            Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));

            if (_achievements != null) // Check if any new achievement list has been returned
            {
                int     _totalLoadedAchievements = _achievements.Length; // Get count of total achievements
                Debug.Log(string.Format("Total loaded achievements= {0}.", _totalLoadedAchievements));
                for (int _iter = 0; _iter < _totalLoadedAchievements; _iter++)
                {
				 	Debug.Log(string.Format("[Index {0}] is added at completed achievement list: {1}", _iter, _achievements[_iter]));
					// The list is appended without clearing, so loading twice adds duplicates; the
					// lookup still works because it only tests for presence.
					achievementsReportedBefore.Add(_achievements[_iter].GlobalIdentifier); 

                }
            }
        });


    }

    // Get Achievement descriptions
    public void GetAchievementDescList()
    {
        Debug.Log("Get achievement desc List called.");
        NPBinding.GameServices.LoadAchievementDescriptions((_descriptions, _error) =>
        {
            Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));

            if (_descriptions != null)
            {
                int _totalLoadedDescriptions = _descriptions.Length;
                Debug.Log(string.Format("Total loaded descriptions= {0}.", _totalLoadedDescriptions));

                for (int _iter = 0; _iter < _totalLoadedDescriptions; _iter++)
                {
                    Debug.Log(string.Format("[Index {0}]: {1}", _iter, _descriptions[_iter]));
                }
            }
        });
    }
	

    // Display achievements UI
    public void ShowAchievementUI()
    {
        NPBinding.GameServices.ShowAchievementsUI((_error) =>
        {
            Debug.Log("Achievements view dismissed.");
            if (!string.IsNullOrEmpty(_error))
            {
                Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));

            }

        });
    }
	
	
	/// <summary>
	/// Linear search over the recorded achievement IDs, so a repeated report can be skipped.
	/// </summary>
	public bool CheckAchievementCmptedBefore(string achievementGID )
	{
        Debug.Log("Check Achievement Cmpted Before");
 
		foreach ( var cmptedAchievement in achievementsReportedBefore ){
			if(  cmptedAchievement == achievementGID){
				return true;
			}
			
		}
		return false;

	}


    // Reports 100% completion on the given achievement
    public void ReportProgressWithGlobalID(string _achievementGID)
    {

        Debug.Log("Report Progress with Global Id is called.");

        // Progress is always reported as 100 percent, meaning the achievement is complete.
        double _progress = 100f;
        NPBinding.GameServices.ReportProgressWithGlobalID(_achievementGID, _progress, (_status, _error) =>
        {
            if (_status)
            {

				// Added only on success, so a failed report can be tried again later.
				achievementsReportedBefore.Add(_achievementGID); 

                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", _achievementGID));
                Debug.Log(string.Format("Percentage completed= {0}.", _progress));
            }
            else
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} failed.", _achievementGID));
                Debug.Log(string.Format("Error= {0}.", _error.GetPrintableString()));
            }
        });
    }

    public void ShareScreenShotUsingShareSheet()
    {
        Debug.Log("Share screen shot Using share sheet called.");

        //## feature-info : Object-Initialisation : Screen-Capture
        ShareSheet    _shareSheet   = new ShareSheet(); ;
        _shareSheet.Text = myShareMsg;
        _shareSheet.AttachScreenShot();

        //## feature-info : Action : Show Sharesheet; 
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
    }


    private void FinishedSharing(eShareResult _result)
    {
        Debug.Log("Finished sharingShare Result = " + _result);
    }


    #endregion



}
