/*
 * Each frame turns this transform to face LookTarget, using world up.
 */
using UnityEngine;

/// <summary>
/// 看著目標
/// </summary>
public class LookStoryCamera : MonoBehaviour {
	public Transform LookTarget;
	void Start () {
	
	}
	

	void Update () {
		transform.LookAt(LookTarget, Vector3.up);
	}
}
