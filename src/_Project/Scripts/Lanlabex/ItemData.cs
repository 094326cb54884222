/*
 * Marks an item as a seed or not and holds the id used when it is planted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ItemData : MonoBehaviour
{
    public bool isSeed = false;
    public string id = "none";
}
