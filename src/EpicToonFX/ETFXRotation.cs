using UnityEngine;

namespace EpicToonFX
{
public class ETFXRotation: MonoBehaviour {

	//Rotate axises by degrees per second
	[Header("Rotate axises by degrees per second")]
	public Vector3 rotateVector = Vector3.zero;
	//Chosen rotation space - Local or World. Local will rotate object based on it's own local rotation which is affected by parent objects in the hierarchy. World will rotate object based on a global axis.
	public spaceEnum rotateSpace;
	public enum spaceEnum{Local,World}
	
	// Use this for initialization
	void  Start (){
	
	}
	
	// Update is called once per frame
	void  Update (){
		
		//Perform rotation based on Local or World axis
		if(rotateSpace == spaceEnum.Local){		
			// Degrees per second are multiplied by frame time, so (0, 90, 0) turns a quarter turn
			// each second.
			transform.Rotate(rotateVector*Time.deltaTime);
		}
		// Local uses the default Space.Self, while World turns about the global axes.
		if(rotateSpace == spaceEnum.World){		
			transform.Rotate(rotateVector*Time.deltaTime, Space.World);
		}
	}

}

}
