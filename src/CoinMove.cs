/*
 * When the player's collider enters this coin's trigger, plays the coin sound, hides the coin and
 * adds one coin.
 */
using UnityEngine;

public class CoinMove : ItemMove {
	
	void OnTriggerEnter(Collider other)
	{
        
        if (other.tag == "Player")
        {
			EffectManager.Instance.PlayRequestedAudio(EffectManager.Instance.audio_coinGet);
            gameObject.SetActive(false);
			UserProp_N_Mstone.Instance.NumCoin += 1;

        }
        
	}
}
