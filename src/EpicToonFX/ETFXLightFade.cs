using UnityEngine;

namespace EpicToonFX
{
public class ETFXLightFade: MonoBehaviour {

	//Seconds to dim the light
	[Header("Seconds to dim the light")]
	public float life = 0.2f;
	//Destroy the game object after fading light
	public bool killAfterLife = true;
	//Internal reference to light object if we are burning/exploding
	private Light li;
	//Internal storage for original intensity
	private float initIntensity;

	void  Start (){

		//If we are using a burning, exploding, whatever flash
		if(gameObject.GetComponent<Light>()){
			li = gameObject.GetComponent<Light>();
			initIntensity = li.intensity;
		}
		//No light found! Print warning
		else{
			print("No light object found on " + gameObject.name);
		}
	}

	void  Update (){

		//Running light fade code
		if(gameObject.GetComponent<Light>()){
            // Intensity drops by initIntensity every life seconds. For example, intensity 2 with
            // life 0.2 loses 10 per second and reaches 0 after 0.2 s.
            li.intensity -=initIntensity * (Time.deltaTime / life);
			if(killAfterLife){
				if(li.intensity <= 0){
					// Only the Light is removed, and every later frame then skips this block.
					Destroy(gameObject.GetComponent<Light>());
				}
			}
		}
	}

}

}
