using UnityEngine;


/// <summary>
/// Rate-us pop-up on the results screen. Rate marks isRateUsClicked, so the prompt is not offered
/// again, and opens the store page; Later only hides the panel.
/// </summary>
public class Staff_RateUs : MonoBehaviour
{
	private static Staff_RateUs instance;


	public GameObject rateUsPanel;
	public string storeURL;



	public static Staff_RateUs Instance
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

	public void ShowNHide_RateUsPopUp(bool isShown)
	{
		rateUsPanel.SetActive(isShown);
	}

	public void OnPressed_BtnRate()
	{
		Mng_Game.Instance.isRateUsClicked = true;
		Application.OpenURL(storeURL);
		ShowNHide_RateUsPopUp(false);
	}

	public void OnPressed_BtnLater()
	{
		ShowNHide_RateUsPopUp(false);
	}
}
