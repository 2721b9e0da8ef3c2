/*
 * Holds the play state of the Playground scene and routes every change through the
 * MyPlaySceneStatus setter, which accepts only certain moves and ignores the rest. Starting or
 * resuming goes through EnterInPlaySlowly, which reads the old status to choose its setup and then
 * ramps Time.timeScale from 0.5 back to 1. Ending goes through MakeDelayForGameOverMenu, which
 * records the score, slows time to the target and opens Mng_GameOverMenu. QuickRdy is a soft reset
 * that clears the road and freezes time until the player starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mng_Scene_Playground : MonoBehaviour {

    static Mng_Scene_Playground instance = null;
    public static Mng_Scene_Playground Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Time.time at the moment play last started or resumed.
    /// </summary>
    public float timeEnteringInPlay;

    PlaySceneStatus myPlaySceneStatus = PlaySceneStatus.Start;
    public PlaySceneStatus MyPlaySceneStatus
    {
        get
        {
            return myPlaySceneStatus;
        }
        // Allowed moves are: Start or QuickRdy to InPlay or Setting; any other status to Start;
        // InPlay to AfterPlay or QuickRdy; AfterPlay to InPlay. Anything else is ignored, so
        // Setting to InPlay, for example, does nothing.
        set
        {
            if(myPlaySceneStatus == PlaySceneStatus.Start || myPlaySceneStatus == PlaySceneStatus.QuickRdy)
            {
                if (value == PlaySceneStatus.InPlay)
                {
                    // The status is not assigned here, because the coroutine first reads the old
                    // status and then sets InPlay itself.
                    StartCoroutine(EnterInPlaySlowly());                   

                }
                else if(value == PlaySceneStatus.Setting)
                {
                    Mng_UI.Instance.greyPanel.SetActive(true);
                    Mng_Setting.Instance.SwitchChildMenus(true);
                     myPlaySceneStatus = value;
                }
            }
            else if (value == PlaySceneStatus.Start)
            {
                Mng_UI.Instance.greyPanel.SetActive(false);
                Mng_Setting.Instance.SwitchChildMenus(false);
                Mng_GameOverMenu.Instance.gameOverMenus.gameObject.SetActive(false);
                myPlaySceneStatus = value;
            }
            else if (myPlaySceneStatus == PlaySceneStatus.InPlay)
            {
                if (value == PlaySceneStatus.AfterPlay)
                {
                    // Assigned before the coroutine starts, so later checks such as the game-over
                    // auto-restart see AfterPlay.
                    myPlaySceneStatus = value;
                    StartCoroutine(MakeDelayForGameOverMenu(0.5f));
                    Mng_UI.Instance.greyPanel.SetActive(true);
                }
                else if (value == PlaySceneStatus.QuickRdy)
                {
                    myPlaySceneStatus = value;
                    PlayerMove.Instance.Restart();
                    PlayerHealth.Instance.RepairCar(true);
                    Mng_Item.Instance.ClearRoad();
                    Mng_VehiclePool.Instance.ClearRoad();

                    Mng_UI.Instance.slider_Distance.value = 0f;
                    Mng_UI.Instance.m_curDistance = 0f;
                    // Time stays frozen until the next InPlay, whose coroutine sets the scale back
                    // to 1 before any wait.
                    Time.timeScale = 0f;
                    Mng_UI.Instance.ShowTutorial();
                    
                }
            }
            else if(myPlaySceneStatus == PlaySceneStatus.AfterPlay)
            {
                if (value == PlaySceneStatus.InPlay)
                {
                    Mng_UI.Instance.greyPanel.SetActive(false);
                    Mng_GameOverMenu.Instance.gameOverMenus.gameObject.SetActive(false);
                    StartCoroutine(EnterInPlaySlowly());
                }

            }
        }
    }
    private void Awake()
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
    private void Start()
    {
        // Cleared on each load so a record flag from an earlier run does not carry into this one.
        UserProp_N_Mstone.Instance.isUserRecordBroken = false;
    }

   IEnumerator EnterInPlaySlowly()
    {
        // Must come before the WaitForSeconds below, which runs on scaled time and would never
        // finish at the scale of 0 that QuickRdy leaves.
        Time.timeScale = 1.0f;
        Mng_UI.Instance.btn_Start.gameObject.SetActive(false);
        PlayerHealth.Instance.isFirstCrashSound = true;
        timeEnteringInPlay = Time.time;
        // myPlaySceneStatus still holds the previous status here, because the setter did not
        // assign InPlay.
        if (MyPlaySceneStatus == PlaySceneStatus.Start)
        {
            EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_btnStartClick);
            PlayerHealth.Instance.anim.SetBool("Start", true);
            yield return new WaitForSeconds(0.6f);
            Staff_Instruction.Instance.IsWorking = true;
            Staff_Instruction.Instance.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Hold To Turn Left");
            Mng_Item.Instance.StartMng_Item();
        }
        else if(MyPlaySceneStatus == PlaySceneStatus.QuickRdy)
        {
            EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_btnStartClick);
            PlayerHealth.Instance.anim.SetBool("Start", true);
            yield return new WaitForSeconds(0.6f);
            Staff_Instruction.Instance.IsWorking = true;
            Staff_Instruction.Instance.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Hold To Turn Left");
        }
        else if (MyPlaySceneStatus == PlaySceneStatus.AfterPlay)
        {
            // Resuming after a continue resets the car, repairs it fully and makes it invincible
            // for 2.5 seconds.
            PlayerMove.Instance.Restart();
            PlayerHealth.Instance.RepairCar(true);
            PlayerHealth.Instance.FlashMyCar(2.5f);
        }


        myPlaySceneStatus = PlaySceneStatus.InPlay;
        // Each step waits 0.3 scaled seconds and adds 0.1, so the scale climbs 0.5, 0.6 and onward
        // until it reaches 1. The assignment after the loop removes any float overshoot.
        Time.timeScale = 0.5f;
        while (Time.timeScale < 1.0f)
        {
            yield return new WaitForSeconds(0.3f);
            Time.timeScale += 0.1f;
        }
        Time.timeScale = 1.0f;
    }
    IEnumerator MakeDelayForGameOverMenu(float targetTimeScale)
    {
        yield return new WaitForSeconds(0.2f);
        Mng_NP_Android.Instance.retrievingScoreCase = RetrievingScoresCase.ForUpdatingUserScore;
        // The distance is rounded to a long. UserRecord's setter keeps it only when it beats the
        // best; this code only assigns it.
        UserProp_N_Mstone.Instance.userLastScore = System.Convert.ToInt64(Mng_UI.Instance.m_curDistance);
        // The distance is rounded to a long, and UserRecord's setter keeps it only when it beats
        // the best; this code only assigns it.
        UserProp_N_Mstone.Instance.UserRecord = UserProp_N_Mstone.Instance.userLastScore;


        yield return new WaitForSeconds(0.4f);
        // With the 0.5 target passed from the setter, the scale drops 1.0, 0.8, 0.6, 0.4 one frame
        // at a time, and the line after the loop sets exactly 0.5.
        while (Time.timeScale > targetTimeScale)
        {
             Time.timeScale -= 0.2f;
            Debug.Log("current time scale :" + Time.timeScale);
            yield return null;
        }

        Time.timeScale = targetTimeScale;
        Mng_GameOverMenu.Instance.SwitchGameOverMenu();
    }
}
