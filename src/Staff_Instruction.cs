/*
 * Shows a short message bubble that follows the player car. Setting IsWorking to true localizes
 * the Text's current content, records the start time and starts BubbleAtPosition. That coroutine
 * anchors the bubble 0.16 viewport units above the car every frame until 3 seconds have passed,
 * then sets IsWorking to false. Setting it to true while a bubble is running resets the timer and
 * starts a second coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class Staff_Instruction : MonoBehaviour
{
	private const float workDuration = 3.0f;
	private static Staff_Instruction instance;


	public string txt_Damaged;

	private bool isWorking;
	private float workStartTime;



	public static Staff_Instruction Instance
	{
		get { return instance; }
	}

	public bool IsWorking
	{
		get {return isWorking; }
		set 
		{
			if(value == true)
			{
				isWorking = value;
				workStartTime = Time.time;

				var txt = GetComponent<Text>();
				txt.text = I2.Loc.ScriptLocalization.Get(txt.text);

				StartCoroutine("BubbleAtPosition");
			}
			else if(value == false)
			{
				isWorking = value;
				BackToOrigin();
			}
		
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.Log("Something weird happens. second singleton created!!!");
			Destroy(gameObject);
		}
	}

	IEnumerator BubbleAtPosition()
	{
		while( Time.time < (workStartTime + workDuration))
		{
			//Convert position of playerCar which is in world-space to screen coordination 
			Vector2 viewPos  = Camera.main.WorldToViewportPoint(PlayerMove.Instance.transform.position);

			//Calculate position to appear nearby playerCar 
			viewPos = new Vector2(viewPos.x, viewPos.y + 0.16f);

			GetComponent<RectTransform>().anchorMin = viewPos;
			GetComponent<RectTransform>().anchorMax = viewPos;
			yield return null;
		}
		IsWorking = false;
	}

	void BackToOrigin()
	{
		// An x of 1.4 lies outside the parent's 0 to 1 anchor range, which parks the bubble off to
		// the side.
		var origin =  new Vector2(1.4f,  0.8f);
		GetComponent<RectTransform>().anchorMin = origin;
		GetComponent<RectTransform>().anchorMax = origin;
	}

}
