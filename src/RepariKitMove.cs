/*
 * Repair kit item that, on touching the player, plays the repair sound, hides itself and repairs
 * the player's car.
 */
using UnityEngine;

public class RepariKitMove : ItemMove {
	
	/// <summary>
	/// Passed to RepairCar to choose the super repair; set per pooled object, such as those in the
	/// super repair pool.
	/// </summary>
	public bool isSuperRepair;


	void OnTriggerEnter(Collider other)
	{
        
        if (other.tag == "Player")
        {
			EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_reapairKit);
            gameObject.SetActive(false);
			PlayerHealth.Instance.RepairCar(isSuperRepair);
        }
        
	}
}
