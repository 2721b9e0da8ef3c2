/*
 * Runs the in-play HUD. UpdateDistance adds each distance step to the slider and the running total
 * and shows the total in km. It also arms and then fires a "not far from" hint before the next
 * milestone, damages the car after long stretches without recovery, and hands off to
 * Staff_DistanceHUD when the slider fills. The button handlers move Mng_Scene_Playground's status
 * between ReadyForPlay, Setting and InPlay. Instance is set in Awake but not kept across scene
 * loads, and Start reads UserProp_N_Mstone.Instance, so that object must already exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mng_UI : MonoBehaviour
{
	
	private static Mng_UI instance;

	
	public GameObject greyPanel;

	
	public GameObject tutPanel;

	
	public Button btn_Start;

	
	public Slider slider_Distance;	public Text txt_Distance;


	
	public Text txt_Alarm;

	
	public Text txt_NumCoin;


	
	public RectTransform Indicator_HiScoreLocal;

	public Staff_DistanceHUD staff_DistanceHUD;

	/// <summary>
	/// Running distance for this run, in the units that are shown as km after dividing by 1000; it
	/// grows only while the status is InPlay.
	/// </summary>
	public float m_curDistance;
	/// <summary>
	/// Armed once the distance left enters the first 1000 m of a 5000 m band, and cleared when the
	/// hint fires, so each band shows the hint at most once.
	/// </summary>
	private bool isRdyForDistAlarm;

	public static Mng_UI Instance
	{
		get { return instance; }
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
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {

		staff_DistanceHUD.InitHUD();
		txt_NumCoin.text = UserProp_N_Mstone.Instance.NumCoin.ToString();
	}

	public void UpdateDistance(float deltaDistance)
	{
        // Returning here also skips the damage check and the milestone check below, so neither
        // runs outside InPlay.
        if(Mng_Scene_Playground.Instance.MyPlaySceneStatus != PlaySceneStatus.InPlay)
        {
            return;
        }
        else
        {
            slider_Distance.value += deltaDistance;
            m_curDistance += deltaDistance;

            // Distance is shown as km with two truncated digits, e.g. 12345.6 m gives 12 km, 345
            // m, then 34, so "12.34km"; 12050 m gives 05, so "12.05km".
            long m_curDistLong = (long)m_curDistance;
            long km = m_curDistLong / 1000;
            long m = m_curDistLong % 1000;
            m = m / 10;

            // The "00" format keeps the leading zero, so 12050 m reads "12.05km" and not "12.5km".
            txt_Distance.text = km.ToString() + "." + m.ToString("00") + "km";

            // Metres left to the next milestone; distModulo is the position within the current
            // 5000 m band. Past the last milestone nodeToGo is null and distToGo is 0, which
            // neither arms nor fires the hint below.
            long distToGo = staff_DistanceHUD.nodeToGo == null ? 0 : staff_DistanceHUD.nodeToGo.Value.distance - m_curDistLong;
            long distModulo = distToGo % 5000;
            // Example with the next milestone at 23000: at 17800 distToGo is 5200 and distModulo
            // is 200, so the hint is armed. At 18300 distToGo is 4700, which is above 1000, so the
            // hint fires just after the remaining distance drops below 5000.
            if (!isRdyForDistAlarm && distModulo < 1000 && distToGo > 5000)
            {
                isRdyForDistAlarm = true;
            }
            else if (isRdyForDistAlarm && distModulo > 1000)
            {
                // The message is built from localized pieces after the bubble has started.
                Staff_Instruction.Instance.IsWorking = true;
                Staff_Instruction.Instance.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Cheer up!") + "\n" 
                    + I2.Loc.ScriptLocalization.Get("Not Far From") + " " + staff_DistanceHUD.nodeToGo.Value.name + "!";
                isRdyForDistAlarm = false;
            }

        }

        // Checked on every in-play call. It needs more than 4000 m in total and more than 3000 m
        // since PlayerHealth's lastRecoveryLoc.
        if (m_curDistance > 4000 && m_curDistance - PlayerHealth.Instance.lastRecoveryLoc > 3000f)
        {
            PlayerHealth.Instance.DamageMyCar();
        }

        // Slider clamps its value at maxValue, so a step that overshoots still makes the two equal
        // and advances the milestone.
        if (slider_Distance.value == slider_Distance.maxValue)
        {
            staff_DistanceHUD.UpdateHUD();
        }
		
	}

	public void ShowAlarmText(string msg)
	{
		txt_Alarm.text = msg;
		txt_Alarm.GetComponent<Animator>().SetTrigger("PopIt");		
	}

	public void ShowTutorial()
	{
		tutPanel.SetActive(true);
		tutPanel.GetComponent<Animator>().SetBool("ShowTut", true);
	}

	public void MakeClickSound()
	{
		EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_btnClick);
	}

	#region Button Actions

	public void OnPressed_BtnStart()
	{
		if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.ReadyForPlay)
		{
			Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.InPlay;
		}
		else if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.Setting)
		{
			Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.ReadyForPlay;
		}
	}

	/// <summary>
	/// Acts as a toggle between ReadyForPlay and Setting and leaves any other status unchanged.
	/// </summary>
	public void OnPressed_BtnSetting()
	{
		if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.ReadyForPlay)
		{
			Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.Setting;
		}
		else if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.Setting)
		{
			Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.ReadyForPlay;
		}
	}

	public void OnPressed_BtnSaveEmpty()
	{
		Save_Load.Instance.SaveEmptyData();
	}


	public void OnPressed_Tutorial()
	{
		// Restores normal time speed before play resumes from the tutorial.
		Time.timeScale = 1f;

		Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.InPlay;
		tutPanel.GetComponent<Animator>().SetBool("ShowTut", true);
		tutPanel.SetActive(false);
	}
	#endregion
}
