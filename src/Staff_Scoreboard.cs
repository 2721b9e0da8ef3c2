/*
 * Shows the result screen. The last score is turned into whole km by integer division, so 12345
 * becomes 12. The label then counts up by one km per frame while the counting sound plays, and
 * finally shows the exact value, plays the arrow sound and fires the "Pop" animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Staff_Scoreboard : MonoBehaviour
{
	public Text txt_UserLicense;
	public Text txt_UserLastScore;
	public Image Img_UserLicense;

	private long userLastScoreByKM;
	private Animator anim;
	private bool isAllBtnPop;

	void Start()
	{
		anim = GetComponent<Animator>();
		userLastScoreByKM = UserProp_N_Mstone.Instance.userLastScore / 1000;
		StartCoroutine(CountingNumber());
		ShowUserLicense();
	}

	void Update()
	{
		// Escape restarts only after DeliverMsgForAnimCompleted has set isAllBtnPop; before that
		// the key is ignored.
		if(isAllBtnPop && Input.GetKeyDown("escape"))
		{
			Mng_Scene_Loading.Instance.OnPressed_BtnRestart();
		}
	}

	public IEnumerator CountingNumber()
	{
		yield return null;

		Mng_Scene_Loading.Instance.MakeSound(Mng_Scene_Loading.Instance.audio_Counting, true, false);

		// A score under 1000 gives 0, so the loop is skipped and "0 KM" is shown right away.
		for(int count = 0; count < userLastScoreByKM; count++)
		{
			txt_UserLastScore.text = count.ToString() + " KM";
			yield return null;
		}

		txt_UserLastScore.text = userLastScoreByKM.ToString() + " KM";

		Mng_Scene_Loading.Instance.MakeSound(Mng_Scene_Loading.Instance.audio_Counting, false, false);
		Mng_Scene_Loading.Instance.MakeSound(Mng_Scene_Loading.Instance.audio_Arrow, true, false);
		anim.SetTrigger("Pop");
	}

	public void RequestArrowSound()
	{
		Mng_Scene_Loading.Instance.MakeSound(Mng_Scene_Loading.Instance.audio_Arrow, true, false);
	}

	public void RequestStampSound()
	{
		Mng_Scene_Loading.Instance.MakeSound(Mng_Scene_Loading.Instance.audio_Stamp, true, false);
	}

	public void ShowUserLicense()
	{
		txt_UserLicense.text = UserProp_N_Mstone.Instance.userLicense + " License";
		Img_UserLicense.sprite = UserProp_N_Mstone.Instance.sprUserLicense;
	}

	public void DeliverMsgForAnimCompleted()
	{
		isAllBtnPop = true;
	}
}
