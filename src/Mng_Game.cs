/*
 * Holds game-wide flags and counters on one object that lasts across scene loads. The first copy
 * to run Awake becomes Instance and is marked DontDestroyOnLoad.
 */
using UnityEngine;

public class Mng_Game : MonoBehaviour
{
    // Manager for the all game's persistent datas
    private static Mng_Game instance;


    // 1. Basic Game play data;
    public bool thisUserNeedTut = true;
    public bool isRecordable = true;
    public bool isRateUsClicked;
    public bool isFBClicked;
    public string versioninfo;
    public bool isFirstAdMovie;
    public int adCounter;

    public bool isProVersion;

    #region singleton methods
    public static Mng_Game Instance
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
            Debug.Log("Second GameManger created!!! i will delete it.");
            // A later copy, for example from reloading a scene that contains this object, destroys
            // itself, so the first copy's field values stay in use.
            Destroy(gameObject);
        }
    }

    #endregion

}
