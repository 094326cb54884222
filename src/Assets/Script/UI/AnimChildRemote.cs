/*
 * Every LateUpdate, in edit mode too, sets the color of each Image on this object and its active
 * descendants to ImageColor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimChildRemote : MonoBehaviour {
	public Color ImageColor = new Color(1f,1f,1f,1f);

	void LateUpdate () {
		foreach(Transform child in GetComponentsInChildren<Transform>()){
			UnityEngine.UI.Image img = null;
			img = child.GetComponent<UnityEngine.UI.Image>();
			if(img!=null){
				img.color = ImageColor;
			}
		}
	}
}
