/*
 * Moves a Rigidbody car along x: during play, holding the left mouse button pushes it toward
 * negative x and plays its sound, otherwise the sound stops and it is pushed toward positive x.
 * Each push applies only while x speed is below velocityMax. Every physics step then turns the car
 * to face its x velocity blended with BGMove's scroll speed on z.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour
{
	public float velocityMax;
	public float fakeGravity;
	public float userForce;
	public float coef_Rotating;

	private Vector3 posLookAt;
	private Vector3 posStart;
	private Rigidbody rgdbody;
    private AudioSource audioSource;
    private static PlayerMove instance;
    public static PlayerMove Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Singleton pattern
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
		rgdbody = this.GetComponent<Rigidbody>();
		posStart = this.transform.position;
        audioSource = this.GetComponent<AudioSource>();
	}

    public void Restart()
    {
        Debug.Log("My car will be replaced.");
        rgdbody.velocity = Vector3.zero;
        rgdbody.angularVelocity = Vector3.zero;
        this.transform.position = posStart;
        this.transform.rotation = Quaternion.identity;
    }
	
	void FixedUpdate () 
	{
        if (Mng_Scene_Playground.Instance.MyPlaySceneStatus != PlaySceneStatus.InPlay)
        {
            return;
        }

		if (Input.GetMouseButton(0))
		{
			// Speed is capped on each side by adding force only while under the limit, so drag or
			// collisions can still exceed it.
			if (rgdbody.velocity.x > (-1) * velocityMax)
			{
				rgdbody.AddForce(-1 * userForce * Vector3.right);
                // Move Music
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
			}
		}
		else
		{
            audioSource.Stop();
			if (rgdbody.velocity.x < velocityMax)
			{
				rgdbody.AddForce(fakeGravity * Vector3.right);
			}
		}

		// Update La Position vers qui la voiture doit se rotationner en direction
		posLookAt = new Vector3(rgdbody.velocity.x * coef_Rotating, 0, BGMove.Instance.scrollSpeed);
		posLookAt += this.transform.position;
		// Adding then subtracting position leaves only the offset; with velocity.x 2,
		// coef_Rotating 0.5 and scrollSpeed 10 the car faces (1, 0, 10).
		rgdbody.rotation = Quaternion.LookRotation(posLookAt - this.transform.position);
	}
}
