using UnityEngine;

public class EscaperForPG : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// GetKey fires on every frame the key is held, so the setting toggle can flip back and
		// forth while held.
		if (Input.GetKey("escape")){
			if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.ReadyForPlay)
			{
				Debug.Log("I will quit this game.");
				Application.Quit();
			}
			else if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.Setting)
			{
				Mng_UI.Instance.OnPressed_BtnSetting();
			}
			else if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.AfterPlay)
			{
				Mng_GameOverMenu.Instance.OnPressed_BtnRestart();
			}
		}
	}
}
