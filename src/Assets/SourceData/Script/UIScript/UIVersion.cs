using UnityEngine;
using UnityEngine.UI;

public class UIVersion : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		Text text = gameObject.GetComponent<Text>();
		if (text!=null)
		{
			string[] version_array = GameInitializer.Instance.Version.Split('.');
			string result = null;
			for (int i = 0; i < version_array.Length - 1; i++)
			{
				result = result + version_array[i];
				if (i < 2)
				{
					result = result + ".";
				}
 				
			}

            text.text = result;
		}
	}
}
