using UnityEngine;

namespace EpicToonFX
{
public class ETFXPitchRandomizer: MonoBehaviour{

	//Percent +/- to randomize
	public float randomPercent = 10;

	/// <summary>
	/// With randomPercent at 10, this scales the current pitch once by a factor from 0.9 to 1.1.
	/// </summary>
	void  Start (){

		//Get the pitch randomized
		transform.GetComponent<AudioSource>().pitch *= 1+UnityEngine.Random.Range(-randomPercent/100, randomPercent/100);
	}
}

}
