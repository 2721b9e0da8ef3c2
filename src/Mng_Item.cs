/*
 * Singleton that spawns pooled repair kits and coins onto random lanes while the play scene is in
 * play, and can hide every active item at once. StartMng_Item launches two endless coroutines, one
 * per item kind, that each take a free child from a RandomChildSelector pool, place it at one of
 * the lane positions held by BGMove and activate it. Each spawned item gets OnAtivate called after
 * activation so it picks up the current speed factor from Mng_VehiclePool.
 */
using System.Collections;
using UnityEngine;

public class Mng_Item : MonoBehaviour {
	
		static Mng_Item instance;
		public static Mng_Item Instance {get{return instance;}}
	

	public float delayRepairTool;
	public float delayCoin;


	public Transform superRepairToolPool;
	public Transform repairToolPool;
	public Transform coinPool;

	void Awake()
		{
			if(instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.Log("Something weird happens. second singleton created!!!");
			}
		}

		/// <summary>
		/// Each call starts another pair of spawning loops; they keep running and only spawn while
		/// the status is InPlay.
		/// </summary>
		public void StartMng_Item()
		{
			StartCoroutine(SpawnRepairItems(repairToolPool, delayRepairTool));
			StartCoroutine(SpawnCoinItems(coinPool, delayCoin));
		}


		/// <summary>
		/// Hides every active child in all three pools, including the super repair pool, which is
		/// not passed to either coroutine.
		/// </summary>
		public void ClearRoad()
		{
			foreach(Transform child_tf in superRepairToolPool.GetComponent<RandomChildSelector>().arrayChild)
			{
				if(child_tf.gameObject.activeInHierarchy)
				{
					child_tf.GetComponent<ItemMove>().InactivateTheItem();
				}
			}

					foreach(Transform child_tf in repairToolPool.GetComponent<RandomChildSelector>().arrayChild)
			{
				if(child_tf.gameObject.activeInHierarchy)
				{
					child_tf.GetComponent<ItemMove>().InactivateTheItem();
				}
			}

			foreach(Transform child_tf in coinPool.GetComponent<RandomChildSelector>().arrayChild)
			{
				if(child_tf.gameObject.activeInHierarchy)
				{
					child_tf.GetComponent<ItemMove>().InactivateTheItem();
				}
			}
		}
	
		
	

		IEnumerator SpawnRepairItems(Transform itemPool, float delay)
		{
			Transform itemToSpawn = null;
			while(true)
			{
				if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay)
				{
					// Random.Range(0,10) yields 0 to 9, so one spawn in ten on average draws from
					// the super repair pool instead of itemPool.
					int diceResult_super = Random.Range(0,10);

					if(diceResult_super == 0)
					{
						itemToSpawn = superRepairToolPool.GetComponent<RandomChildSelector>().Select();
						
					}
					else
					{
						itemToSpawn = itemPool.GetComponent<RandomChildSelector>().Select();
					}
					
					if(itemToSpawn == null)
					{
						// When the chosen pool has no free item, this wait replaces the one at the
						// end of the loop, so the next try still comes one delay later.
						yield return new WaitForSeconds(delay);
						continue;
					}
					// Lane index is 0 to 3, so spawningPos_Car must hold at least four positions.
					int diceResult_Lane = Random.Range(0,4);
					
					itemToSpawn.transform.position = 
					(BGMove.Instance.spawningPos_Car[diceResult_Lane].position);
					
					itemToSpawn.gameObject.SetActive(true);
					itemToSpawn.GetComponent<ItemMove>().OnAtivate();
				}

			
				yield return new WaitForSeconds(delay);
			}
		}

		IEnumerator SpawnCoinItems(Transform itemPool, float delay)
		{
			while(true)
			{
				// Unlike the repair loop, this loop waits before its first spawn, so no coin
				// appears until one full delay has passed.
				yield return new WaitForSeconds(delay);
				if(Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay)
				{
					Transform itemToSpawn = itemPool.GetComponent<RandomChildSelector>().Select();
					
					if(itemToSpawn == null)
					{
						continue;
					}
					int diceResult_Lane = Random.Range(0,4);
					
					itemToSpawn.transform.position = 
					(BGMove.Instance.spawningPos_Car[diceResult_Lane].position);
					
					itemToSpawn.gameObject.SetActive(true);
					itemToSpawn.GetComponent<ItemMove>().OnAtivate();
				}

			}
		}



}
