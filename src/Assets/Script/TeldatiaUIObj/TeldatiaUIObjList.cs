/*
 * Holds two inspector-set arrays, one of titles and one of game objects, with no logic.
 */
using UnityEngine;

public class TeldatiaUIObjList : MonoBehaviour {
	public string[] titleList = null;
	public GameObject[] gameObjectList = null;
}
