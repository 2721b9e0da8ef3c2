/*
 * When a collider tagged Player enters its trigger, it sets its velocity to speed_speedUp along -Z
 * for duration_speedUp seconds, then to speed_vertical. isAvenged is not cleared in this class, so
 * the speed-up happens once per instance. A collider tagged Vehicle makes it copy that vehicle's
 * velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vhc_Avenger : VehicleMove {
    public float duration_speedUp;
    public float speed_speedUp;

    private bool isAvenged;

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player" && !isAvenged) {
            StartCoroutine(SpeedUp());
        } else if(other.tag == "Vehicle") {
            SpeedDown(other.transform);
        }
    }

    private void SpeedDown(Transform tf) {
        rgdBody.velocity = tf.GetComponent<Rigidbody>().velocity;
    }

    IEnumerator SpeedUp() {
        Debug.Log("Avenge!!!!");
        isAvenged = true;

        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed_speedUp * -1);
        yield return new WaitForSeconds(duration_speedUp);
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed_vertical * -1);
    }

    public override void HandleCollision() {
        base.HandleCollision();
        Debug.Log("Hit by Avenger.");
    }
}
