// Stands in for the native web view plugin's WebViewBehavior. No web view is here: the page a call
// would open is only written to the log, and margins, visibility and termination change nothing.
using UnityEngine;

public class WebViewBehavior : MonoBehaviour
{
	public void LoadURL(string url)
	{
		Debug.Log("WebView LoadURL: " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visibility)
	{
	}

	public void Terminate()
	{
	}
}
