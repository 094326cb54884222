/*
 * Reloads its own scene three times using a static counter, then loads GameInitializer on the
 * fourth Start.
 */
using UnityEngine;


public class GamePreprocesser : MonoBehaviour
{
	public static int LoadTime  = 0;

	void Start()
	{
		if (LoadTime <= 2) 
		{
			LoadTime++;
			Debug.Log (LoadTime);
			Application.LoadLevel ("GamePreprocesser");
		} 
		else 
		{
			Debug.Log (LoadTime);
			Application.LoadLevel ("GameInitializer");
		}
	}
}
