/*
 * Shows the second intro scene for 0.6 seconds, then starts the music on Mng_Game's AudioSource
 * and loads Playground, showing the ad banner first unless the pro flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mng_Scene_Intro2 : MonoBehaviour {

    public bool isReadyToMovePlayGround = true;

    float timeStart;

    static Mng_Scene_Intro2 instance = null;
    public static Mng_Scene_Intro2 Instance
    {
        get
        {
            return instance;
        }
    }
    // Use this for initialization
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
    void Start () {
        timeStart = Time.time;
    }
	
	// Update is called once per frame
	void Update () {
		// isReadyToMovePlayGround starts true, so only the 0.6-second wait gates the move, and
		// clearing it makes the load happen once.
		if (isReadyToMovePlayGround && Time.time > timeStart + 0.6f)
        {
            isReadyToMovePlayGround = false;
            MoveToNextScene();
        }
	}
    void MoveToNextScene()
    {
        if (!Mng_Game.Instance.isProVersion)
        {
            Mng_Admob.Instance.ShowBanner();
        }

        Mng_Game.Instance.GetComponent<AudioSource>().Play();
        SceneManager.LoadScene("Playground");
    }
}
