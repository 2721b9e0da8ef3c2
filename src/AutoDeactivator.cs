using UnityEngine;

public class AutoDeactivator : MonoBehaviour
{
	public float lifeSpan;
	float birthTime;
	
	public void OnActivated() // this function should be called when the gameobject set to active = true;
	{
		birthTime = Time.time;
	}
	
	void Update()
	{
		// birthTime stays stale unless OnActivated runs, so a re-enabled object can hide on its
		// first frame.
		if(Time.time > birthTime + lifeSpan)
		{
			gameObject.SetActive(false);
		}
	}
}
