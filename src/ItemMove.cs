/*
 * Base behaviour for items that slide toward negative Z at a speed set when spawned and hide
 * themselves once they pass a fixed Z.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour
{
	
	public float speed_vertical;
	protected float posDestination_Z;

	/// <summary>
	/// Stays zero until OnAtivate runs, so an item that was never activated does not move.
	/// </summary>
	private float mySpeedFactor;
	
	// Use this for initialization
	protected void Start () {
		posDestination_Z = -25.0f;
	}

	public void OnAtivate()
	{
		mySpeedFactor = Mng_VehiclePool.Instance.SpeedFactor;
	}
	
	// Update is called once per frame
	protected void Update () {



		if(posDestination_Z >= transform.position.z)
		{
			InactivateTheItem();
			return;
		}

		// With speed_vertical 10, factor 1.5 and a 0.02 s frame, the item moves 0.3 units toward
		// negative Z.
		float newSetZ = transform.position.z - (mySpeedFactor) * speed_vertical * Time.deltaTime;
        transform.position = new Vector3(transform.position.x , transform.position.y, newSetZ);

	}

	public void InactivateTheItem()
	{
		gameObject.SetActive(false);
	}
}
