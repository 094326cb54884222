/*
 * Maps integer ids to sprites. The serialized list is turned into a dictionary in Awake and again
 * by Initial, if that dictionary is still empty. For a duplicate id the first entry wins, and an
 * unknown id returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IconMapping : ScriptableObject
{
    [SerializeField]
    private List<Data> iconList = new List<Data>();
    private Dictionary<int, Sprite> _iconMap = new Dictionary<int, Sprite>();

    [System.Serializable]
    public class Data
    {
        public int id;
        public Sprite img;
    }

    private void Awake()
    {
        _iconMap.Clear();
        foreach (var data in iconList)
        {
            if (!_iconMap.ContainsKey(data.id))
            {
                _iconMap.Add(data.id, data.img);
            }          
        }
    }

    public void Initial()
    {
        Debug.Log("IconMapping::Initial()");
        // The rebuild is skipped once the map has entries. An empty iconList leaves it empty, so
        // every call runs the rebuild again.
        if (_iconMap.Count > 0) return;
        _iconMap.Clear();
        foreach (var data in iconList)
        {
            if (!_iconMap.ContainsKey(data.id))
            {
                _iconMap.Add(data.id, data.img);
            }
        }
        Debug.Log("IconMapping::Initial() Complete");
    }

    public Sprite this[int id]
    {
        get
        {
            // Unknown ids give null, so callers must handle a missing sprite.
            if (!_iconMap.ContainsKey(id))
            {
                return null;
            }

            return _iconMap[id];
        }
    }
}
