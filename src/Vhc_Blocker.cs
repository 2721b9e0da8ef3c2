/*
 * Moves a blocking vehicle into the player's lane when the player comes up behind it in a
 * neighbouring lane. The trigger callback decides the direction, and a coroutine slides the car
 * sideways while blinking the indicator on that side. The shared isLaneChange flag stops a second
 * lane change from starting while one is running. The car also matches the velocity of a vehicle
 * directly ahead of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vhc_Blocker : VehicleMove
{
    public MeshRenderer indicator_L;
    public MeshRenderer indicator_R;

    public Color lightColor = Color.white;
    public Color darkColor = new Color(89f / 255, 48f / 255, 0f);
    /// <summary>
    /// Time after which BlinkIndicator may toggle the light again; it is shared by both indicators.
    /// </summary>
    private float nextBlinkTime = 0f;

    public override void OnActivate()
    {
        base.OnActivate();
        // Cleared on activation so a reused vehicle can change lanes again.
        isLaneChange = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (isLaneChange == false)//If this vehicle is not change lanes, then Check player' position relative to this vehicle.
            {
                Vector3 playerOffset = PlayerMove.Instance.transform.position - this.transform.position;
                // The height difference is dropped so the direction test only uses the ground
                // plane.
                playerOffset = new Vector3(playerOffset.x, 0, playerOffset.z);

                if (playerOffset.z < 0)//In case player is behind this vehicle.
                {
                    playerOffset = playerOffset.normalized;

                    // The cosine against the right axis sorts the player into a side. Example: an
                    // offset of (1,0,-1) normalizes to (0.707,0,-0.707), the dot is 0.707 > 0.2,
                    // so the player is on the right. Players almost directly behind fall between
                    // ±0.2 and cause no move.
                    float angleCosine = Vector3.Dot(Vector3.right, playerOffset);
                    if (angleCosine > 0.2f)//player is in right side of this vehicle.
                    {
                        // Lanes are matched by exact x against spawn points 0, 1 and 2. A car in
                        // the rightmost lane has no lane to move right into, so nothing starts.
                        if (this.transform.position.x == BGMove.Instance.spawningPos_Car[0].position.x)
                        {
                            StartCoroutine(ChangeLane(BGMove.Instance.spawningPos_Car[1].position.x, indicator_R));
                        }
                        else if (this.transform.position.x == BGMove.Instance.spawningPos_Car[1].position.x)
                        {
                            StartCoroutine(ChangeLane(BGMove.Instance.spawningPos_Car[2].position.x, indicator_R));
                        }
                    }
                    else if (angleCosine < -0.2f)//player is in left side of this vehicle.
                    {
                        if (this.transform.position.x == BGMove.Instance.spawningPos_Car[1].position.x)
                        {
                            StartCoroutine(ChangeLane(BGMove.Instance.spawningPos_Car[0].position.x, indicator_L));
                        }
                        else if (this.transform.position.x == BGMove.Instance.spawningPos_Car[2].position.x)
                        {
                            StartCoroutine(ChangeLane(BGMove.Instance.spawningPos_Car[1].position.x, indicator_L));
                        }
                    }
                }
            }
        }
        else if (other.tag == "Vehicle")//In case of other vehicle from rear.
        {
            Vector3 otherOffset = other.transform.position - this.transform.position;
            otherOffset = new Vector3(otherOffset.x, 0, otherOffset.z);

            if (otherOffset.z > 0)
            {
                otherOffset = otherOffset.normalized;
                // A cosine above 0.95 means the other vehicle is within roughly 18 degrees of
                // straight ahead.
                float angleCosine = Vector3.Dot(Vector3.forward, otherOffset);
                if (angleCosine > 0.95f)
                {
                    SpeedDown(other.transform);
                }
            }
        }
    }


    void SpeedDown(Transform tf)
    {
        // Copies the other vehicle's velocity so this one keeps pace instead of running into it.
        rgdBody.velocity = tf.GetComponent<Rigidbody>().velocity;
    }


    IEnumerator ChangeLane(float destination_X, MeshRenderer indicatorToBlink)
    {
        Debug.Log("Blocker will change lane.");
        isLaneChange = true;

        while (true)
        {
            // MoveTowards never overshoots, so temp_X eventually equals the destination exactly
            // and the loop ends.
            float temp_X = Mathf.MoveTowards(this.transform.position.x, destination_X, Time.deltaTime * speed_horizontal);
            this.transform.position = new Vector3(temp_X, this.transform.position.y, this.transform.position.z);
            BlinkIndicator(indicatorToBlink);

            if (temp_X == destination_X)
            {
                // The indicator is left dark when the move ends, whatever state the blink was in.
                indicatorToBlink.material.color = darkColor;
                break;
            }
            yield return null;
        }

        Debug.Log("Blocker will Boost and Velocity : " + rgdBody.velocity);
        // After the move the car gets a fixed velocity of -1 on z, and isLaneChange stays set for
        // one more second.
        rgdBody.velocity = new Vector3(0, 0, -1);
        Debug.Log("Blocker's velocity is : " + rgdBody.velocity);

        yield return new WaitForSeconds(1);

        isLaneChange = false;
        Debug.Log("Blocker's velocity2 is : " + rgdBody.velocity);

        yield break;
    }

    void BlinkIndicator(MeshRenderer indicatorToBlink)
    {
        if (nextBlinkTime < Time.time)
        {
            // The light stays on for 0.3 s and off for 0.2 s, so the indicator blinks in a 0.5 s
            // cycle.
            if (indicatorToBlink.material.color == darkColor)
            {
                nextBlinkTime = Time.time + 0.3f;
                indicatorToBlink.material.color = lightColor;
            }
            else
            {
                indicatorToBlink.material.color = darkColor;
                nextBlinkTime = Time.time + 0.2f;
            }
        }
    }
    
    public override void HandleCollision()
    {
        base.HandleCollision();
        Debug.Log("Hit by Blocker.");
    }
}
