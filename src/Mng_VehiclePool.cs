/*
 * Drives the traffic of the play scene. Once play has begun and Mng_UI's distance passes 1200,
 * Update asks CallByPattern for a spawn coroutine, unless one is still running. CallByPattern
 * picks one of three things: a scripted lane pattern chosen by distance band, a hard pattern at
 * random past 26000, or a run of random vehicles, with scripted and random runs alternating. Each
 * coroutine takes an idle vehicle from one of three RandomChildSelector pools and stores it in
 * vehicleToSpawn. It then calls SpawnSelectedVehicle to place that vehicle at a BGMove spawn point
 * and start it. Every wait between spawns is divided by SpeedFactor, so traffic grows denser as
 * play time passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public struct Milestone {
    public string name;
    public long distance;
    public Sprite sprLicense;

    public Milestone(string name, long distance, Sprite sprLicense) {
        this.name = name;
        this.distance = distance;
        this.sprLicense = sprLicense;
    }
}

public class Mng_VehiclePool : MonoBehaviour {
    /// <summary>
    /// Seconds of play that add 1 to SpeedFactor.
    /// </summary>
    private int speedUpDelay = 200;

    [Range(3f, 5f)]
    private float delayFactorForEasy = 3f;

    /// <summary>
    /// Base gap in seconds between spawns; each pattern scales it by its own multiplier and divides
    /// it by SpeedFactor.
    /// </summary>
    public float delaySpawn;

    public float additionalDelaySpawn;

    /// <summary>
    /// Pools of pre-made vehicles; Select hands out the first inactive one, or null when every one
    /// is on the road.
    /// </summary>
    public RandomChildSelector carNormal;
    public RandomChildSelector carMrsKim;
    public RandomChildSelector bus;

    private int lengthEnum;
    private int laneLastSpawned;
    /// <summary>
    /// Each spawn coroutine sets this true before its first wait and false after its last.
    /// StartCoroutine runs the body up to the first yield at once, so the flag is already true when
    /// CallByPattern returns, and Update starts no second run on top of it.
    /// </summary>
    private bool isUnderSpawningCoroutine;

    /// <summary>
    /// Handoff slot: a coroutine writes the chosen vehicle here just before SpawnSelectedVehicle
    /// reads it, and null means the pool was empty.
    /// </summary>
    private Transform vehicleToSpawn;

    //--------------------------

    private int count;

    

    static private Mng_VehiclePool instance;

    public static Mng_VehiclePool Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The first instance becomes Instance; a later one only logs and stays alive, while Instance
    /// keeps pointing to the first.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            Debug.Log("Something weird happens. second singleton created!!!");
        }
    }

    /// <summary>
    /// The setter clamps to at least 1, so the easy-pattern multiplier set through it never
    /// shortens gaps below delaySpawn / SpeedFactor.
    /// </summary>
    public float DelayFactorForEasy {
        get {
            return delayFactorForEasy;
        }
        set {
            if (value < 1f) value = 1f;
            delayFactorForEasy = value;
        }
    }

    /// <summary>
    /// Grows by 1 for every speedUpDelay seconds since play began and stops at 2.2. After 100 s it
    /// is 1 + 100 / 200 = 1.5, and it reaches the cap at 240 s. Vehicles read it on activation for
    /// their speed, and patterns divide their waits by it.
    /// </summary>
    public float SpeedFactor {
        get {
            float res = 1f + (Time.time - Mng_Scene_Playground.Instance.timeEnteringInPlay) / speedUpDelay;
            if (res > 2.2f) res = 2.2f;

            return res;
        }
    }


    void Start() {
        lengthEnum = System.Enum.GetNames(typeof(KindOfVehicle)).Length;
    }

    void Update() {
        // The status test compares enum values, so any status whose value is at least InPlay's
        // passes. Below distance 1200 nothing spawns, and the flag blocks overlapping runs.
        if(Mng_Scene_Playground.Instance.MyPlaySceneStatus >= PlaySceneStatus.InPlay && Mng_UI.Instance.m_curDistance > 1200 && !isUnderSpawningCoroutine) {
            CallByPattern();
        }
    }

    /// <summary>
    /// Sends every vehicle currently on the road, in all three pools, back to its pool through
    /// InactivateTheCar, which also zeroes its velocities.
    /// </summary>
    public void ClearRoad() {
        foreach (Transform tf in carNormal.arrayChild) {
            if (tf.gameObject.activeInHierarchy) {
                tf.GetComponent<VehicleMove>().InactivateTheCar();
            }
        }

        foreach (Transform tf in carMrsKim.arrayChild) {
            if (tf.gameObject.activeInHierarchy) {
                tf.GetComponent<VehicleMove>().InactivateTheCar();
            }
        }

        foreach (Transform tf in bus.arrayChild) {
            if (tf.gameObject.activeInHierarchy) {
                tf.GetComponent<VehicleMove>().InactivateTheCar();
            }
        }
    }

    void CallByPattern() {

        // Random.Range with int bounds excludes the top, so the roll is 0 to 4 and the hard
        // pattern has a one-in-five chance past 26000.
        int diceRoll_Pattern = Random.Range(0, 5);
        
        if (Mng_UI.Instance.m_curDistance > 26000 && diceRoll_Pattern == 0) {
            StartCoroutine(SpawnPattern_Hard());
        } else if ((count++ & 1) == 0) {
            if (Mng_UI.Instance.m_curDistance < 13000) {
                // Uses count after its increment, so with the default factor of 3 the first easy
                // run gets 3 - 0.2 = 2.8 and the next 3 - 0.6 = 2.4. From the sixth easy run
                // (count 11, 3 - 2.2 = 0.8) Max holds it at 1.
                StartCoroutine(SpawnPattern_Easy(Mathf.Max(1f, DelayFactorForEasy - count * 0.2f)));
            } else if (Mng_UI.Instance.m_curDistance < 21000) {
                // Each distance band has its own pattern, and past 52000 the last one repeats for
                // good.
                StartCoroutine(SpawnPattern_00());
            } else if (Mng_UI.Instance.m_curDistance < 28000) {
                StartCoroutine(SpawnPattern_01());
            } else if (Mng_UI.Instance.m_curDistance < 37000) {
                StartCoroutine(SpawnPattern_02());
            } else if (Mng_UI.Instance.m_curDistance < 46000) {
                StartCoroutine(SpawnPattern_03());
            } else if (Mng_UI.Instance.m_curDistance < 52000) {
                StartCoroutine(SpawnPattern_04());
            } else {
                StartCoroutine(SpawnPattern_05());
            }
            
        } else {
            StartCoroutine(SpawnRandomVehicles());
        }
    }

    /// <summary>
    /// Three normal cars in lanes 0, 1 and 2, each a full gap apart.
    /// </summary>
    IEnumerator SpawnPattern_00() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        // Coin flip for mirroring: SpawnSelectedVehicle turns an explicit lane i into the spawn
        // point count minus 1 minus i.
        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        for(int i = 0; i < 3; ++i) {
            vehicleToSpawn = carNormal.Select();
            SpawnSelectedVehicle(KindOfVehicle.Normal, i, isReversedPattern);
            
            yield return new WaitForSeconds(delaySpawn / SpeedFactor);
        }

        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Sweeps up lanes 0, 1, 2 with short 0.4 gaps, pauses 0.9, sweeps down lanes 3, 2, 1, then
    /// waits a 0.8 tail before clearing the flag so the next run does not start at once.
    /// </summary>
    IEnumerator SpawnPattern_01() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        for (int i = 0; i < 3; ++i) {
            vehicleToSpawn = carNormal.Select();
            SpawnSelectedVehicle(KindOfVehicle.Normal, i, isReversedPattern);

            yield return new WaitForSeconds(0.4f * delaySpawn / SpeedFactor);
        }

        yield return new WaitForSeconds(0.9f * delaySpawn / SpeedFactor);

        for (int i = 3; i > 0; --i) {
            vehicleToSpawn = carNormal.Select();
            SpawnSelectedVehicle(KindOfVehicle.Normal, i, isReversedPattern);

            yield return new WaitForSeconds(0.4f * delaySpawn / SpeedFactor);
        }

        yield return new WaitForSeconds(0.8f * delaySpawn / SpeedFactor);

        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Four pairs of lanes (0 and 3, 1 and 2, 2 and 1, 0 and 3); the two cars of a pair are 0.3
    /// gaps apart and the pairs a full gap apart.
    /// </summary>
    IEnumerator SpawnPattern_02() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        yield return new WaitForSeconds(0.3f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(0.3f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(0.3f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        yield return new WaitForSeconds(0.3f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Six cars zigzag through lanes 0, 1, 0, 2, 1, 2 with gaps between 0.4 and 1 times the base
    /// gap.
    /// </summary>
    IEnumerator SpawnPattern_03() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        yield return new WaitForSeconds(0.5f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(0.5f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        yield return new WaitForSeconds(0.5f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(0.4f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(0.6f * delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Cars between two waits are placed in the same frame, so each group forms a wall with
    /// openings: lanes 0 and 2, then 0, 2 and 3, then 0 and 1, then 1 and 2.
    /// </summary>
    IEnumerator SpawnPattern_04() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);
        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Same-frame groups as in SpawnPattern_04 but denser: lanes 0, 1, 3; then 1, 2; then 0, 1, 3;
    /// then 0, 2, 3; then a lone car in lane 1.
    /// </summary>
    IEnumerator SpawnPattern_05() {
        isUnderSpawningCoroutine = true;
        bool isReversedPattern = false;

        int diceResult = Random.Range(0, 2);
        if (diceResult == 1) isReversedPattern = true;

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);

        yield return new WaitForSeconds(delaySpawn / SpeedFactor);
        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Three vehicles of random kind; each one's own carType decides how SpawnSelectedVehicle
    /// places it.
    /// </summary>
    IEnumerator SpawnRandomVehicles() {
        Debug.Log("Spawn Randorm Pattern");

        isUnderSpawningCoroutine = true;

        for (int i = 0; i < 3; ++i) {

            // Roll 0 to 99: below 20 gives a normal car (20%), 20 to 64 the carMrsKim pool (45%),
            // 65 to 99 a bus (35%).
            int diceResult_Vehicle = Random.Range(0, 100);

            if (diceResult_Vehicle < 20) {
                vehicleToSpawn = carNormal.Select();
            } else if (diceResult_Vehicle < 65) {
                vehicleToSpawn = carMrsKim.Select();
            } else if (diceResult_Vehicle < 100) {
                vehicleToSpawn = bus.Select();
            }

            // An empty pool skips this slot and its wait, so the run can end early with fewer than
            // three vehicles.
            if (vehicleToSpawn == null) {
                continue;
            }

            // No lane is passed, so the default 99 makes SpawnSelectedVehicle pick a random lane
            // for a car, or possibly add a second car beside a bus.
            SpawnSelectedVehicle(vehicleToSpawn.GetComponent<VehicleMove>().carType);

            yield return new WaitForSeconds(delaySpawn / SpeedFactor);
        }
        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Five vehicles, 90% normal and 10% from carMrsKim, with each gap stretched by delayForEasy;
    /// the caller keeps that at 1 or more.
    /// </summary>
    IEnumerator SpawnPattern_Easy(float delayForEasy) {
        Debug.Log("Sapwn Easy Pattern, and Additional DelayFactor is " + delayForEasy);

        isUnderSpawningCoroutine = true;

        for (int i = 0; i < 5; ++i) {

            // Roll 0 to 99, so values below 90 give the normal pool.
            int diceResult_Vehicle = Random.Range(0, 100);

            if (diceResult_Vehicle < 90) {
                vehicleToSpawn = carNormal.Select();
            } else {
                vehicleToSpawn = carMrsKim.Select();
            }

            if (vehicleToSpawn == null) {
                continue;
            }

            SpawnSelectedVehicle(vehicleToSpawn.GetComponent<VehicleMove>().carType);

            yield return new WaitForSeconds(delayForEasy * delaySpawn / SpeedFactor);
        }

        isUnderSpawningCoroutine = false;
        Debug.Log("Easy Pattern End");
    }

    /// <summary>
    /// A fixed sequence that is never mirrored: cars in lanes 0 and 1, then a bus and a carMrsKim
    /// vehicle together, then a wall in lanes 0, 2 and 3.
    /// </summary>
    IEnumerator SpawnPattern_Hard() {

        isUnderSpawningCoroutine = true;

        bool isReversedPattern = false;

        //Lane0
        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);
        yield return new WaitForSeconds(0.3f * delaySpawn / SpeedFactor);

        //Lane1
        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);
        yield return new WaitForSeconds(1f * delaySpawn / SpeedFactor);

        //Bus On Lane3, MrsKim On Lane1
        vehicleToSpawn = bus.Select();
        // Any lane other than 99 skips the bus's random extra car; the bus still goes to the last
        // spawn point whatever lane is given.
        SpawnSelectedVehicle(KindOfVehicle.Bus, 3, isReversedPattern);

        vehicleToSpawn = carMrsKim.Select();
        // Passed as Normal although it comes from the carMrsKim pool; the kind argument, not the
        // vehicle's carType, picks the placement branch, so it goes to lane 1.
        SpawnSelectedVehicle(KindOfVehicle.Normal, 1, isReversedPattern);
        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        //Lane0, Lane2, Lane3
        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 0, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 2, isReversedPattern);

        vehicleToSpawn = carNormal.Select();
        SpawnSelectedVehicle(KindOfVehicle.Normal, 3, isReversedPattern);
        yield return new WaitForSeconds(delaySpawn / SpeedFactor);

        

        isUnderSpawningCoroutine = false;
    }

    /// <summary>
    /// Places and starts whatever vehicleToSpawn holds, so callers must set that field first; a
    /// null there (empty pool) ends the call with nothing spawned. Lane 99 means choose at random,
    /// and isReversedPattern mirrors only explicitly given lanes of non-bus vehicles.
    /// </summary>
    void SpawnSelectedVehicle(KindOfVehicle carTypeToSpawn, int laneToSpawn = 99, bool isReversedPattern = false) {
        if (vehicleToSpawn == null) return;

        switch (carTypeToSpawn) {
            case KindOfVehicle.Bus: {
                // Buses always use the last spawn point.
                vehicleToSpawn.position = BGMove.Instance.spawningPos_Car[BGMove.Instance.spawningPos_Car.Length - 1].position;
                vehicleToSpawn.gameObject.SetActive(true);

                if (laneToSpawn == 99) {
                    // Roll 0 to 2: on 0 or 1 (two in three) a normal car also starts at spawn
                    // point 0 or 1.
                    int diceResult_DoubleBus = Random.Range(0, 3);
                    if (diceResult_DoubleBus < 2) {
                        Transform secondNormalCarTf = carNormal.Select();
                        if (secondNormalCarTf != null) {
                            int diceResult_BusChangeLane = Random.Range(0, 2);
                            secondNormalCarTf.position = BGMove.Instance.spawningPos_Car[diceResult_BusChangeLane].position;
                            secondNormalCarTf.gameObject.SetActive(true);
                            // Started directly here because the closing OnActivate call only
                            // reaches vehicleToSpawn, not this extra car.
                            secondNormalCarTf.GetComponent < VehicleMove>().OnActivate();
                        }
                    }
                }
                break;
            }
            default: {
                if (laneToSpawn == 99) {
                    // The upper bound is exclusive, so the last spawn point, used by buses, is
                    // never chosen here: with 4 points the lane is 0, 1 or 2.
                    laneToSpawn = Random.Range(0, BGMove.Instance.spawningPos_Car.Length - 1);
                } else if (isReversedPattern) {
                    // Mirror: with 4 spawn points, lane 0 becomes 3 and lane 1 becomes 2.
                    laneToSpawn = BGMove.Instance.spawningPos_Car.Length - 1 - laneToSpawn;
                }

                vehicleToSpawn.position = BGMove.Instance.spawningPos_Car[laneToSpawn].position;
                vehicleToSpawn.gameObject.SetActive(true);

                break;
            }
        }

        laneLastSpawned = laneToSpawn;

        // Sets the vehicle's starting velocity from SpeedFactor as it stands at this moment.
        vehicleToSpawn.GetComponent<VehicleMove>().OnActivate();
    }
}
