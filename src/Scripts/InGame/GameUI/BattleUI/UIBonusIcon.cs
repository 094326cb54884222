using UnityEngine;
using UnityEngine.UI;

public class UIBonusIcon : MonoBehaviour {
    public Image m_IconImage;
    public Text m_AmountText;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
