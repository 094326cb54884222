/*
 * Trims a Text's string one character at a time until its preferred height fits the RectTransform
 * height, then replaces the last three remaining characters with an ellipsis. Nothing happens
 * until eCurrentStatus is set to countting_and_ChangeSmall; the cut is then made in one frame, the
 * ellipsis is added the next, and the state stops at end.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 當文字框長度不夠大時，將文字最後略過...
/// </summary>
public class TextHeightCut : MonoBehaviour {
	Text Textshow;
    RectTransform _RectTransform;

	public enum eStatus {
		init = 0,
		countting_and_ChangeSmall,
		cutComplete,
		end
	};
	public eStatus eCurrentStatus = eStatus.init;

	bool beCutted = false;

	// Use this for initialization
	void Start () {
		Textshow = GetComponent<Text>();

		#region 	防呆
		if(Textshow != null)
		{
			_RectTransform = Textshow.GetComponent<RectTransform>();
			
		}
		#endregion 	防呆
	}
	
	// Update is called once per frame
	void Update () {
		if(Textshow == null)
		{
		    return;
		}




		switch(eCurrentStatus)
		{
			case eStatus.countting_and_ChangeSmall:
				{
					while(Textshow.preferredHeight > Mathf.Abs(_RectTransform.rect.height) + 0)
					{
						beCutted = true;
						Textshow.text = Textshow.text.Substring(0 , Textshow.text.Length - 1);
					}
				}
				eCurrentStatus = eStatus.cutComplete;
				break;
			case eStatus.cutComplete:
				if(beCutted == true)
				{
					// Runs only if a cut happened; e.g. "Hello world" cut to "Hello wo" becomes
					// "Hello...".
					Textshow.text = Textshow.text.Substring(0 , Textshow.text.Length - 3) + "...";
				}
				beCutted = false;
				eCurrentStatus = eStatus.end;
				break;
		}
		return;
	}
}
