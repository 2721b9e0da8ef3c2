/*
 * Tracks the player's next milestone as a node in UserProp_N_Mstone's linked milestone list.
 * InitHUD rebuilds the list when isNewMsRequired is set, points at the first node and fills the
 * labels and the slider range. It reads First.Next, so the list needs at least two nodes. Each
 * UpdateHUD call moves one node ahead, may show a prompt, and shows "Infinity" when no milestone
 * is left after the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Staff_DistanceHUD : MonoBehaviour
{

	public Text txtToGo;
	public Text txtToGo_plusOne;
	public Slider sliderDist;
	public Image imgToGo_plusOne;


	/// <summary>
	/// Becomes null once UpdateHUD is called on the last node; Mng_UI reads it to work out the
	/// distance left.
	/// </summary>
	public LinkedListNode<Milestone> nodeToGo;

	// Use this for initialization
	public void InitHUD()
	{ 
		Debug.Log(	"User Record : " + UserProp_N_Mstone.Instance.UserRecord);
		Debug.Log(	"World Record : " + UserProp_N_Mstone.Instance.WorldRecord);


		if(UserProp_N_Mstone.Instance.isNewMsRequired ){
			UserProp_N_Mstone.Instance.CreateUserMilestonesList();
		}

		nodeToGo = UserProp_N_Mstone.Instance.userMilestonesList.First;

		txtToGo.text = nodeToGo.Value.name + "\n" + nodeToGo.Value.distance/1000 + "km";
		sliderDist.maxValue = nodeToGo.Value.distance;

		txtToGo_plusOne.text = nodeToGo.Next.Value.name;
		imgToGo_plusOne.sprite = nodeToGo.Next.Value.sprLicense;
	}

	public void UpdateHUD()
	{

		if(nodeToGo == null){
			return;
		}
		if(nodeToGo.Next == null){
			nodeToGo = null;
		}else{
			GetComponent<Animator>().SetBool("OpenFirstPart", true);
			// Animation of 장애판


			if(nodeToGo.Value.name == "Hi Score")
			{
				UserProp_N_Mstone.Instance.isUserRecordBroken = true;

				if(UserProp_N_Mstone.Instance.UserRecord > 5000)
				{
					Staff_Instruction.Instance.GetComponent<Text>().text = "New Record!!";
					Staff_Instruction.Instance.IsWorking = true;
				}

			}
			else if ( UserProp_N_Mstone.Instance.UserRecord > 5000)
			{
				Staff_Instruction.Instance.GetComponent<Text>().text = "Lets Try " + nodeToGo.Next.Value.name + "!";
				Staff_Instruction.Instance.IsWorking = true;

			}

			nodeToGo = nodeToGo.Next;


			txtToGo.text = nodeToGo.Value.name + "\n" + nodeToGo.Value.distance/1000 + "km";
			sliderDist.maxValue = nodeToGo.Value.distance;
			// Setting the minimum to the previous milestone makes the slider span only the current
			// stretch.
			sliderDist.minValue = nodeToGo.Previous.Value.distance;

			if(nodeToGo.Next == null)
			{
				txtToGo_plusOne.text = "Infinity";
			}
			else{
				txtToGo_plusOne.text = nodeToGo.Next.Value.name;
				imgToGo_plusOne.sprite = nodeToGo.Next.Value.sprLicense;		
			}


		}
	}
}
