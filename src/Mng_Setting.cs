/*
 * Opens and closes the settings panel for Mng_Scene_Playground and toggles the music by muting the
 * AudioSource on Mng_Game and swapping the button sprite. It also starts a purchase restore with
 * the preloader shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mng_Setting : MonoBehaviour {

    static Mng_Setting instance = null;
    public static Mng_Setting Instance
    {
        get
        {
            return instance;
        }
    }
    public GameObject settingMenus;
    public GameObject preLoader;
    public Image img_soundBtn;
    public Sprite sprt_soundOn;
    public Sprite sprt_soundOff;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.Log("Something weird happens. second singleton created!!!");
        }
    }
    public void SwitchChildMenus(bool willBeActivated)
    {
        settingMenus.SetActive(willBeActivated);
    }
    public void OnPressed_BtnMusic()
    {
        AudioSource audSrc = Mng_Game.Instance.GetComponent<AudioSource>();
        if (audSrc.mute)
        {
            audSrc.mute = false;
            img_soundBtn.sprite = sprt_soundOn;
        }
        else 
        {
            audSrc.mute = true;
            img_soundBtn.sprite = sprt_soundOff;
        }
    }
    public void OnPressed_BtnRestore()
    {
        // The preloader is shown before the request, and this class never hides it.
        preLoader.SetActive(true);
        Mng_Billing.Instance.Request_N_RestorePurchases();
    }
  }
