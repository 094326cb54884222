/*
 * Empty MonoBehaviour base that UIIconRank rows derive from.
 */
using UnityEngine;

public class ScrollViewDataProvider : MonoBehaviour
{

}
