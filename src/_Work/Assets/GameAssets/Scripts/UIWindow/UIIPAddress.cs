using UnityEngine;

public class UIIPAddress : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and it can be assigned in the Inspector.
    /// </summary>
    public UnityEngine.UI.Text m_text;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
}
