/*
 * Tracks the car's damage level and its visible effects. Each hit moves the car one step up a
 * four-level ladder from BrandNew to Dmg3, growing the rear smoke and turning on the bonnet smoke,
 * and repairs step it back down or reset it outright. The class also ends the run when the car
 * leaves the road's x range, and can make the car invincible for a while by disabling its collider
 * and blinking its meshes. Mng_Scene_Playground calls RepairCar and FlashMyCar when resetting or
 * resuming, and both DamageMyCar and RepairCar store the current distance in lastRecoveryLoc.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    static PlayerHealth instance = null;
    public static PlayerHealth Instance
    {
        get
        {
            return instance;
        }
    }

    public bool isFirstCrashSound = true;
    MyCarStatus myCarStatus = MyCarStatus.BrandNew;
    public float lastRecoveryLoc;

    public ParticleSystem rearSmoke;
    public ParticleSystem bonnetSmoke;
    public ParticleSystem ptcs_SuperRepair;
    public ParticleSystem ptc_NorRepair;
    /// <summary>
    /// Rear smoke size read once in Start. Damage levels scale it by 4 and 16, and repairs restore
    /// sizes from it.
    /// </summary>
    float rearSmokeStartSize;
    public Transform warningMark;
    /// <summary>
    /// True while BlinkMyCar runs, and Update does not end the run while it is set.
    /// </summary>
    public bool isInvincible = false;
    public MeshRenderer[] meshesToInvincible;
    public Animator anim;

    // Use this for initialization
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
    void Start () {
        rearSmokeStartSize = rearSmoke.startSize;
        anim = GetComponentInChildren<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        //Check whether this car is deviate from the ground and then die
        if (transform.position.x > 17.0f || transform.position.x < -6.0f)
        {
            // Only an InPlay run ends here, so leaving the x range of -6 to 17 while invincible,
            // paused or already over changes nothing.
            if (!isInvincible && Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay)
            {
                Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.AfterPlay;
            }
        }        
	}

    public void FlashMyCar(float invincibleDuration)
    {
        StartCoroutine(BlinkMyCar(invincibleDuration));
    }
    IEnumerator BlinkMyCar(float invincibleDuration)
    {
        isInvincible = true;
        // With the collider disabled, nothing can hit the car during the blink.
        GetComponent<BoxCollider>().enabled = false;    
        float endTime = Time.time + invincibleDuration;
        

        // Each cycle hides the meshes for 0.15 and shows them for 0.2 scaled seconds. The end time
        // is checked only at the start of a cycle, so a 2.5-second duration runs eight cycles and
        // ends near 2.8 seconds.
        while (Time.time < endTime)
        {
            foreach (MeshRenderer myMeshRndr in meshesToInvincible)
            {
                myMeshRndr.enabled = false;
            }
            yield return new WaitForSeconds(0.15f);
            foreach (MeshRenderer myMeshRndr in meshesToInvincible)
            {
                myMeshRndr.enabled = true;
            }
            yield return new WaitForSeconds(0.2f);            
                     
        }        
        
        GetComponent<BoxCollider>().enabled = true;       
        isInvincible = false;
    }

    public void DamageMyCar()
    {
        Debug.Log("Damage My Car.");
        switch (myCarStatus)
        {
            case MyCarStatus.BrandNew:
                EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_damage);
                // First hit: the rear smoke grows to four times its start size.
                rearSmoke.startSize = rearSmokeStartSize * 4;
                anim.SetTrigger("DmgTrigger");
                myCarStatus = MyCarStatus.Dmg1;
                Debug.Log("Damaged to Dmg1");
                break;
            case MyCarStatus.Dmg1:
                EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_damage);
                bonnetSmoke.gameObject.SetActive(true);
                anim.SetTrigger("DmgTrigger");
                myCarStatus = MyCarStatus.Dmg2;
                Debug.Log("Damaged to Dmg2");
                break;
            case MyCarStatus.Dmg2:
                EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_damage);
                // Third hit: the rear smoke grows to sixteen times its start size, and the bonnet
                // smoke stays on from the second hit.
                rearSmoke.startSize = rearSmokeStartSize * 16;
                anim.SetTrigger("DmgTrigger");
                myCarStatus = MyCarStatus.Dmg3;
                Debug.Log("Damaged to Dmg3");
                break;
            // At the top level a hit changes the car no further, but the notice and warning mark
            // below still appear.
            case MyCarStatus.Dmg3:
                break;
            default:
                break;
        }
        
        Staff_Instruction.Instance.GetComponent<Text>().text = Staff_Instruction.Instance.txt_Damaged;
        Staff_Instruction.Instance.IsWorking = true;

        lastRecoveryLoc = Mng_UI.Instance.m_curDistance;
        warningMark.gameObject.SetActive(true);
        warningMark.GetComponent<AutoDeactivator>().OnActivated();
    }
    /// <summary>
    /// isSuper jumps straight to BrandNew; otherwise the car moves back one level, undoing exactly
    /// what that level's damage added.
    /// </summary>
    public void RepairCar(bool isSuper = false)
    {
        if (isSuper)
        {
            bonnetSmoke.gameObject.SetActive(false);
            rearSmoke.startSize = rearSmokeStartSize;            
            // Playground's reset and resume paths call this while the status is still QuickRdy or
            // AfterPlay, so only repairs made during play show the super-repair effect.
            if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay)
            {
                // Stopping before Play restarts an effect that is still playing.
                ptcs_SuperRepair.Stop();
                ptcs_SuperRepair.Play();
            }
            
            myCarStatus = MyCarStatus.BrandNew;
            Debug.Log("Repaired to Brand new");

        }
        else
        {
            switch (myCarStatus)
            {
                case MyCarStatus.BrandNew:
                    Debug.Log("No Repair required. It is Still Brand new");
                    break;
                case MyCarStatus.Dmg1:
                    rearSmoke.startSize = rearSmokeStartSize;
                    myCarStatus = MyCarStatus.BrandNew;
                    Debug.Log("Repaired to Brand new");
                    break;
                case MyCarStatus.Dmg2:
                    bonnetSmoke.gameObject.SetActive(false);                    
                    myCarStatus = MyCarStatus.Dmg1;
                    Debug.Log("Repaired to Dmg1");
                    break;
                case MyCarStatus.Dmg3:
                    rearSmoke.startSize = rearSmokeStartSize * 4;
                    myCarStatus = MyCarStatus.Dmg2;
                    Debug.Log("Repaired to Dmg2");
                    break;
                default:
                    break;
            }
            ptc_NorRepair.Stop();
            ptc_NorRepair.Play();
        }

        warningMark.gameObject.SetActive(false);        
        lastRecoveryLoc = Mng_UI.Instance.m_curDistance;
    }
}
