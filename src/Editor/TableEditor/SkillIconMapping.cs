/*
 * Maps SkillID values to sprites. Awake builds a dictionary from the serialized list, and Initial
 * rebuilds it only while it is empty. For a duplicate id the first entry wins, and the indexer
 * returns null for an id with no entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class SkillIconMapping : ScriptableObject
{
    [SerializeField]
    private List<Data> skillIconList = new List<Data>();

    private Dictionary<SkillID, Sprite> _skillIconMap = new Dictionary<SkillID, Sprite>();

    [System.Serializable]
    public class Data
    {
        public SkillID id;
        public Sprite img;
    }

    private void Awake()
    {
        _skillIconMap.Clear();
        foreach (var data in skillIconList)
        {
            if (!_skillIconMap.ContainsKey(data.id))
            {
                _skillIconMap.Add(data.id, data.img);
            }
        }
    }

    public void Initial()
    {
        // The rebuild is skipped when Awake or an earlier call has already filled the map.
        if(_skillIconMap.Count>0)return;
        _skillIconMap.Clear();
        foreach (var data in skillIconList)
        {
            if (!_skillIconMap.ContainsKey(data.id))
            {
                _skillIconMap.Add(data.id, data.img);
            }
        }
    }

    public Sprite this[SkillID id]
    {
        get
        {
            if (!_skillIconMap.ContainsKey(id))
                return null;

            return _skillIconMap[id];
        }
    }
}
