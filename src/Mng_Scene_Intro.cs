/*
 * Runs the first scene: it caps the frame rate, loads the local save and starts the game service.
 * It moves to Intro_2 once isReadyToMoveIntro2 has been set true and three seconds have passed
 * since Start. Unless the pro flag is set, it requests the ad banner and interstitial before
 * leaving and hides the banner at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mng_Scene_Intro : MonoBehaviour {

    public bool isReadyToMoveIntro2 = false;
    private float timeStart;

    static Mng_Scene_Intro instance = null;
    public static Mng_Scene_Intro Instance
    {
        get
        {
            return instance;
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
            Debug.Log("Second SceneManager created!!! Something wrong happened.");
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        Application.targetFrameRate = 50;
        timeStart = Time.time;        
        Save_Load.Instance.LoadLocal();
        Mng_NP_Android.Instance.InitGameService();
    }
	
	// Update is called once per frame
	void Update () {
		// Both conditions must hold, and clearing the flag first keeps the scene load from
		// repeating on later frames.
		if (isReadyToMoveIntro2 && Time.time > timeStart + 3.0f)
        {
            isReadyToMoveIntro2 = false;
            UserProp_N_Mstone.Instance.SetUserLicense_N_SyncAchievement();
            MoveToNextScene();
        }
	}
    void MoveToNextScene()
    {
        if (!Mng_Game.Instance.isProVersion)
        {
            Mng_Admob.Instance.RequestBanner();
            Mng_Admob.Instance.HideBanner();
            Mng_Admob.Instance.RequestInterstitial();
        }
       

        SceneManager.LoadScene("Intro_2");        
    }
}
