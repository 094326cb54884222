using UnityEngine;

public class UIPlaySpeed : MonoBehaviour {
    public Animator ac;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
