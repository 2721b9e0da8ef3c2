using UnityEngine;

public class BGMove : MonoBehaviour {
	
	const float distanceFactor = 10.0f;

		static BGMove instance;
		public static BGMove Instance {get{return instance;}}

		public Transform backGroundToMove;
		public Transform treesToMove;
		public float scrollSpeed;
	
		public float tileSizeZ;

		public Transform[] spawningPos_Car;
		public int laneLength = 4;


		private float timeOffset;
		private Vector3 startPosition;
	
		void Awake()
		{
			if(instance == null)
			{
				// Only the first instance becomes Instance; a later one just logs and stays
				// active.
				instance = this;
			}
			else
			{
				Debug.Log("Something weird happens. second singleton created!!!");
			}
		}
	
		void Start () {
			// Offsets are measured from this start position, so the background never moves more
			// than one tile from it.
			startPosition = backGroundToMove.position;
		}
	
		void Update ()
		{
			// Scrolling runs in EnterScene and every status after it in enum order.
			if(Mng_Scene_Playground.Instance.MyPlaySceneStatus >= PlaySceneStatus.EnterScene)
			{
				// We use a combination of Repeat and the accumulated time to get a value that repeats regularly between zero and the tiling offset value we set.
		    	timeOffset += Time.deltaTime;
		    	// With scrollSpeed 2 and tileSizeZ 5, at 3.5 s the value is Repeat(7, 5) = 2, so
		    	// the background snaps back every 5 units.
		    	float newSetStepZ = Mathf.Repeat(timeOffset * scrollSpeed, tileSizeZ);
			
				// Then use that to offset our background material
				backGroundToMove.position = startPosition - Vector3.forward * newSetStepZ;

			
			
				// Trees will move backward step by step continously

				// Then use that to offset our Trees position
				if(treesToMove.position.z < - 10.0f )
					{
						// Once past z -10, the trees jump forward by distanceFactor (10 units).
						// The same constant also scales the distance count.
						treesToMove.position +=  Vector3.forward * distanceFactor;
					}
					else
					{
						treesToMove.position -= Vector3.forward * Time.deltaTime * scrollSpeed;
					}

					// At scrollSpeed 3, one second adds 3 * 10 = 30 to the distance.
					Mng_UI.Instance.UpdateDistance(Time.deltaTime * scrollSpeed * distanceFactor);
			}

		}
}	
