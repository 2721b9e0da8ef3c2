using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys or restores the NoAds product. When the store answers it paid, NoAds is set and saved;
/// whatever the answer, the preloader shown by the pressed button is hidden. Survives scene
/// loads; a later copy destroys itself.
/// </summary>
public class Mng_Billing : MonoBehaviour
{
    private static Mng_Billing instance;

    public string productID_NoAds;

    #region singleton methods
    public static Mng_Billing Instance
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
            Debug.Log("Second Mng_Billing created!!! i will delete it.");
            Destroy(gameObject);
        }
    }

    #endregion

    public void Request_N_Purchase_Products()
    {
        Debug.Log("Purchase requested : " + productID_NoAds);
        Store.Buy(productID_NoAds, OnPurchaseAnswered);
    }

    public void Request_N_RestorePurchases()
    {
        Debug.Log("Restore purchases requested.");
        Store.Restore(OnRestoreAnswered);
    }

    void OnPurchaseAnswered(bool isPaid)
    {
        if (isPaid)
        {
            GiveNoAds();
        }
        else
        {
            Debug.Log("Purchase failed : " + productID_NoAds);
        }
        HidePreLoader();
    }

    void OnRestoreAnswered(string[] paidProductIDs)
    {
        if (System.Array.IndexOf(paidProductIDs, productID_NoAds) >= 0)
        {
            GiveNoAds();
        }
        else
        {
            Debug.Log("Nothing to restore : " + productID_NoAds);
        }
        HidePreLoader();
    }

    void GiveNoAds()
    {
        Debug.Log("NoAds is purchased.");
        UserProp_N_Mstone.Instance.isNoAdPurchased = true;
        Save_Load.Instance.SaveLocal();
    }

    // The results screen (purchase) or the settings panel (restore) showed it; only the loaded
    // scene's one is alive.
    void HidePreLoader()
    {
        if (Mng_Scene_Loading.Instance != null)
        {
            Mng_Scene_Loading.Instance.preLoader.SetActive(false);
        }
        if (Mng_Setting.Instance != null)
        {
            Mng_Setting.Instance.preLoader.SetActive(false);
        }
    }
}
