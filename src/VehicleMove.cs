/*
 * Moves a pooled vehicle along -Z. OnActivate resets it and sets a velocity scaled by the pool's
 * SpeedFactor, and OnUpdate returns it to its pool once its z reaches -25. A collision with the
 * player during play ends play, throws both apart, plays a crash sound and calls the
 * HandleCollision hook that subclasses override. Every collision also sets a flag that the next
 * OnUpdate turns into a coroutine pushing the vehicle along -Z until it is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleMove : MonoBehaviour {
    public KindOfVehicle carType;
    public float speed_vertical;
    public float speed_horizontal;

    protected float posDestination_Z;
    protected Rigidbody rgdBody;
    
    private bool isVehicleDmged;

    public bool isLaneChange;

    private void Start() {
        posDestination_Z = -25f;

        rgdBody = GetComponent<Rigidbody>();
    }

    //call this method every time this obj activates.
    public virtual void OnActivate() {
        isVehicleDmged = false;
        transform.rotation = Quaternion.identity;

        if (rgdBody == null) {
            // Start has not yet run when a vehicle is activated and started in the same frame, so
            // the body is fetched here as well.
            rgdBody = GetComponent<Rigidbody>();
        }

        rgdBody.velocity = new Vector3(0, 0, speed_vertical * Mng_VehiclePool.Instance.SpeedFactor * -1);
    }

    private void Update() {
        OnUpdate();
    }

    public virtual void OnUpdate() {
        // Once z is at or below -25 the vehicle goes back to its pool and skips the damage push.
        if (posDestination_Z >= transform.position.z) {
            isVehicleDmged = false;
            InactivateTheCar();
            return;
        }

        // Once a hit: the push starts and the flag is cleared until the next collision.
        if (isVehicleDmged) {
            isVehicleDmged = false;
            StartCoroutine(Delay_N_Force());
        }
    }

    public void InactivateTheCar() {
        isVehicleDmged = false;

        rgdBody.angularVelocity = Vector3.zero;
        rgdBody.velocity = Vector3.zero;

        this.gameObject.SetActive(false);
    }

    private void OnCollisionEnter(Collision collision) {
        if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay && collision.gameObject.tag == "Player") {
            Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.AfterPlay;

            // Both bodies get the same 2000-strength explosion from the first contact point, with
            // radius 2.
            rgdBody.AddExplosionForce(2000f, collision.contacts[0].point, 2f);
            PlayerMove.Instance.GetComponent<Rigidbody>().AddExplosionForce(2000f, collision.contacts[0].point, 2f);

            // The first-crash sounds play only while PlayerHealth's flag is true, and this branch
            // clears it.
            if (PlayerHealth.Instance.isFirstCrashSound) {
                EffectManager.Instance.PlayRandomAudio(EffectManager.Instance.audio_FirstCrash);
                PlayerHealth.Instance.isFirstCrashSound = false;
            } else {
                EffectManager.Instance.PlayRandomAudio(EffectManager.Instance.audios_hit);
            }
            
            HandleCollision();
        } else {
            EffectManager.Instance.PlayRandomAudio(EffectManager.Instance.audios_hit);
        }
        
        // Set for every collision, including car-to-car bumps; OnUpdate clears it as it starts the push.
        isVehicleDmged = true;
    }

    public virtual void HandleCollision() {}

    //next 2 fixedUpdate's velocity goes corrupted, so we wait 2 fixedUpdate much like there are nothing to do.
    IEnumerator Delay_N_Force() {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        // Pushes on every physics step for as long as the vehicle stays active.
        while (this.gameObject.activeInHierarchy) {
            rgdBody.AddForce(Vector3.forward * -100000f);
            yield return new WaitForFixedUpdate();
        }
    }
}
