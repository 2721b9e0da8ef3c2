/*
 * Shows the game-over panel with the coin price of continuing, lets the player pay that price to
 * resume, and otherwise restarts through the Loading scene. Mng_Scene_Playground calls
 * SwitchGameOverMenu after a run ends, and a coroutine then waits and restarts on its own if the
 * scene is still in AfterPlay. A Continue press therefore has to move the scene status to InPlay
 * within that wait. The price and the count of continues come from UserProp_N_Mstone, and both
 * buttons save through Save_Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mng_GameOverMenu : MonoBehaviour {

    static Mng_GameOverMenu instance = null;
    public static Mng_GameOverMenu Instance
    {
        get
        {
            return instance;
        }
    }
    public GameObject gameOverMenus;
    public Button continueBtn;
    public Text QtyCoinForCntn;
    private int baseQtyForCntn = 10;
    public bool isContinueable = false;
    /// <summary>
    /// Doubles the base price once for each continue already used this run: with continuedTime 3,
    /// the price goes 10, 20, 40, 80.
    /// </summary>
    public int CoinRequiredForCntn
    {
        get
        {
            int temp = baseQtyForCntn;
            for (int i = 0; i < UserProp_N_Mstone.Instance.continuedTime; i++)
            {
                temp *= 2;
            }
            Debug.Log("Coin required : " + temp);
            return temp;
        }
    }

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
    
    public void SwitchGameOverMenu()
    {
        gameOverMenus.SetActive(true); 
        
        QtyCoinForCntn.text = "X " + CoinRequiredForCntn;
        if (UserProp_N_Mstone.Instance.NumCoin < CoinRequiredForCntn)
        {
            continueBtn.interactable = false;
        }

        // WaitForSeconds runs on scaled time, and Mng_Scene_Playground leaves Time.timeScale at
        // 0.5 before calling this, so 1.6 becomes about 3.2 real seconds.
        StartCoroutine(LoadNextSceneAutomatically(1.6f));
       
    }
    IEnumerator LoadNextSceneAutomatically(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Restarts only when no Continue has changed the status during the wait.
        if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.AfterPlay)
        {
            OnPressed_BtnRestart();
        }
    }

    #region OnPressed_Buttons
    public void OnPressed_BtnContinue()
    {
        if(UserProp_N_Mstone.Instance.NumCoin >= CoinRequiredForCntn)
        {
            UserProp_N_Mstone.Instance.NumCoin -= CoinRequiredForCntn;
            // Raising the count doubles the price of the next continue.
            UserProp_N_Mstone.Instance.continuedTime += 1;

            // Setting InPlay from AfterPlay hides this panel and starts the slow re-entry in
            // Mng_Scene_Playground.
            Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.InPlay;
        }
        // Saves after the coins are spent, so the deduction is in this save.
        Save_Load.Instance.SaveLocal();
    }
    public void OnPressed_BtnRestart()
    {
        Save_Load.Instance.SaveLocal();
        // Resetting the count brings the next run's continue price back to the base of 10, and the
        // time scale goes back to 1 because the game-over slowdown left it lower.
        UserProp_N_Mstone.Instance.continuedTime = 0;
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("Loading");

    }

    public void OnPressed_BtnLBoard()
    {
        Mng_NP_Android.Instance.ShowLeaderboardUIWithGlobalID(Mng_NP_Android.Instance.m_leaderboardGID);
    }
    public void OnPressed_BtnShareSheet()
    {
        Mng_NP_Android.Instance.ShareScreenShotUsingShareSheet();
    }
    public void OnPressed_BtnAchievement()
    {
        Mng_NP_Android.Instance.ShowAchievementUI();
    }
    

    #endregion
}
