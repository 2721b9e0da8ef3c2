using UnityEngine;
using System.IO;

/// <summary>
/// Keeps the player's data as JSON in persistentDataPath/save.json. Survives scene loads; a later
/// copy destroys itself so only the first instance keeps data.
/// </summary>
public class Save_Load : MonoBehaviour
{
    private const string saveFileName = "save.json";
    private static Save_Load instance;

    #region singleton methods
    public static Save_Load Instance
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
            Debug.Log("Second Save_Load created!!! i will delete it.");
            Destroy(gameObject);
        }
    }

    #endregion

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, saveFileName); }
    }

    public void SaveLocal()
    {
        WriteSaveInfo(new ContainerForSaveInfo());
        Debug.Log("Local data saved : " + SavePath);
    }

    /// <summary>
    /// Copies a saved file back into Mng_Game and UserProp_N_Mstone; without one the defaults stay.
    /// UserRecord's setter keeps only a higher value, so a loaded record never lowers the current one.
    /// </summary>
    public void LoadLocal()
    {
        if (!File.Exists(SavePath))
        {
            Debug.Log("No local save data. Defaults are kept.");
            return;
        }

        ContainerForSaveInfo saveInfo = JsonUtility.FromJson<ContainerForSaveInfo>(File.ReadAllText(SavePath));

        Mng_Game.Instance.versioninfo = saveInfo.versionInfo;
        UserProp_N_Mstone.Instance.UserRecord = saveInfo.userRecord;
        UserProp_N_Mstone.Instance.WorldRecord = saveInfo.worldRecord;
        UserProp_N_Mstone.Instance.NumCoin = saveInfo.numCoin;
        Mng_Game.Instance.thisUserNeedTut = saveInfo.isTutorialRequired;
        Mng_Game.Instance.isRateUsClicked = saveInfo.isRateUsClicked;
        Mng_Game.Instance.isRecordable = saveInfo.isRecordable;
        UserProp_N_Mstone.Instance.isNoAdPurchased = saveInfo.isNoAdPurchased;
        Mng_Game.Instance.isFBClicked = saveInfo.isFBClicked;

        Debug.Log("Local data loaded : " + SavePath);
    }

    /// <summary>
    /// Debug button: writes a new player's data (no record, no coins, tutorial required, no flags).
    /// Only the file changes; the values in play stay until the next launch loads it, and a
    /// SaveLocal before then writes them over it.
    /// </summary>
    public void SaveEmptyData()
    {
        ContainerForSaveInfo saveInfo = new ContainerForSaveInfo();
        saveInfo.userRecord = 0;
        saveInfo.worldRecord = 0;
        saveInfo.numCoin = 0;
        saveInfo.isTutorialRequired = true;
        saveInfo.isRateUsClicked = false;
        saveInfo.isRecordable = true;
        saveInfo.isNoAdPurchased = false;
        saveInfo.isFBClicked = false;

        WriteSaveInfo(saveInfo);
        Debug.Log("Empty data saved : " + SavePath);
    }

    private void WriteSaveInfo(ContainerForSaveInfo saveInfo)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonUtility.ToJson(saveInfo));
    }
}
