/// <summary>
/// Serializable record of save data whose fields are filled from the live game state when
/// constructed, so saving means building a new instance.
/// </summary>
[System.Serializable]
public class ContainerForSaveInfo
{
	public string versionInfo;
	public long userRecord;
	public long worldRecord;
	public int numCoin;
	public bool isTutorialRequired;
	public bool isRateUsClicked;
	public bool isRecordable;
	public bool isNoAdPurchased;
	public bool isFBClicked;

	/// <summary>
	/// Copies the values as they stand at this moment from the Mng_Game and UserProp_N_Mstone
	/// singletons, so both must already exist; later changes need a new instance.
	/// </summary>
	public ContainerForSaveInfo()
	{
		this.versionInfo = Mng_Game.Instance.versioninfo;
		this.userRecord = UserProp_N_Mstone.Instance.UserRecord;
		this.worldRecord = UserProp_N_Mstone.Instance.WorldRecord;
		this.numCoin = UserProp_N_Mstone.Instance.NumCoin;
		this.isTutorialRequired = Mng_Game.Instance.thisUserNeedTut;
		this.isRateUsClicked = Mng_Game.Instance.isRateUsClicked;
		this.isRecordable = Mng_Game.Instance.isRecordable;
		this.isNoAdPurchased = UserProp_N_Mstone.Instance.isNoAdPurchased;
		this.isFBClicked = Mng_Game.Instance.isFBClicked;
	}
}
