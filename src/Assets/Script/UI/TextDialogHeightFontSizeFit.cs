/*
 * Shrinks a Text's font until its preferred height fits its RectTransform height, stopping at size
 * 5. Start captures the original size; Update restores it whenever the text or rect height
 * changes; LateUpdate then steps the size down one at a time in a single loop until the text fits.
 * Runs in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI 字型與COMPONENT大小不符合處理器(按鈕or行數較多的對話框...)，將直行版的劇情對話框字體，設定與文字框的關係FIT...
/// </summary>
[ExecuteInEditMode]
public class TextDialogHeightFontSizeFit : MonoBehaviour {
	Text Textshow;
    RectTransform _RectTransform;

	string m_lastText = "";
	int m_fontOrgSize;
	float m_lastTextArea;

	// Use this for initialization
	void Start () {
		Textshow = GetComponent<Text>();
		#region 	防呆
		if(Textshow != null)
		{
			_RectTransform = Textshow.GetComponent<RectTransform>();
			m_fontOrgSize = Textshow.fontSize;
			if(Textshow.resizeTextForBestFit == true)
			{
				Debug.LogError("允許多行的文字(對話框)，不使用BestFit，物件名稱：" + gameObject.name);
			}
		}
		#endregion 	防呆
	}

	// Update is called once per frame
	void Update () {
		if(Textshow == null)
		{
		    return;
		}

		if(m_lastText != Textshow.text || 
        m_lastTextArea != _RectTransform.rect.height)
		{
			// Restoring the original size first lets the text grow back when the box grows or the
			// text gets shorter.
			Textshow.fontSize = m_fontOrgSize;
			m_lastTextArea = _RectTransform.rect.height;
			m_lastText = Textshow.text;
		}	
	}

	void LateUpdate()
	{
		if(Textshow == null)
		{
		    return;
		}

		//	Text字型大小不該小於這個值...
		if( Textshow.fontSize <= 5 )
		{
			return;
		}



		bool CheckFont = true;
		while(CheckFont == true)
		{
			// Example: with original size 30 and a text that first fits at 26, the loop tries 29,
			// 28, 27, 26 and then stops.
			if(Textshow.preferredHeight > Mathf.Abs(_RectTransform.rect.height))
			{
				if(Textshow.fontSize - 1 >= 1)
				{
					Textshow.fontSize = Textshow.fontSize - 1;
				}

				if(Textshow.fontSize <= 5)
				{
					CheckFont = false;
				}
			}
			else
			{
				CheckFont = false;
			}
		}
	}
}
