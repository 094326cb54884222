/*
 * About every 0.05 seconds, copies the RGB of this object's own Image onto every Image beneath it,
 * inactive ones included, while each keeps its own alpha.
 */
using UnityEngine;

/// <summary>
/// 根據本物件的RGB, 設定所有子物件的RGB(子物件保留自己的Alpha)
/// </summary>
public class AutoSetChlidImageColor : MonoBehaviour {
	private float _frameTime = 0.0f;
	// Update is called once per frame
	void Update () {
		#region 	FrameTime
		_frameTime += Time.deltaTime;
		// Frames are skipped until 0.05 s has built up, then the timer resets, so the copy runs
		// roughly twenty times a second.
		if(_frameTime < .05f)
			return;
		_frameTime = 0.0f;
		#endregion 	FrameTime

		UnityEngine.UI.Image[] childrenimage = this.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>( true );
        UnityEngine.UI.Image OwnImg = this.gameObject.GetComponent<UnityEngine.UI.Image>();

        foreach (UnityEngine.UI.Image img in childrenimage)
        {
            img.color = new Color(OwnImg.color.r, OwnImg.color.g, OwnImg.color.b, img.color.a);
        }
	}
}
