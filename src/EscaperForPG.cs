using UnityEngine;

public class EscaperForPG : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// GetKeyDown fires once a press, so a held key acts only once.
		if (Input.GetKeyDown("escape")){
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
