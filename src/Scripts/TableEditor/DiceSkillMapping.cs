/*
 * Table from dice id to that dice's data and skill setting. Init moves the serialized list into a
 * dictionary keyed by id and then empties the list, so lookups, ContentCheck and the skill queries
 * all read only the dictionary. DataTable therefore runs Init on a copy of the asset. A second
 * Init on the same object leaves the dictionary empty, because the list has already been cleared.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 骰子與技能的設定表。
/// </summary>
[System.Serializable]
public class DiceSkillMapping : ScriptableObject
{
    [SerializeField]
    private List<DiceMappingData> _mappingList = new List<DiceMappingData>();
    private Dictionary<string, DiceMappingData> _mappingDict = new Dictionary<string, DiceMappingData>();

    void Start()
    {
    }

    public void Init()
    {
        _mappingDict.Clear();
        
        foreach (var data in _mappingList)
        {
            // Add throws on a duplicate id. The exception ends Init before the list is cleared,
            // leaving only the earlier entries in the dictionary.
            _mappingDict.Add(data.id, data);
        }
        // After this line only the dictionary holds the data, so PrintLog's list section prints
        // nothing.
        _mappingList.Clear();
    }

    /// <summary>
    /// Returns false at the first entry missing its dice or skill, after logging it. An empty
    /// dictionary passes.
    /// </summary>
    public bool ContentCheck()
    {
        foreach (var dice in _mappingDict)
        {     
            if( dice.Value.settingProperty.skillProperty==null || dice.Value.settingProperty.diceProperty==null )
            {
                Debug.LogWarningFormat("骰子列表錯誤!dice={0},skill:{1}",dice.Value.settingProperty.diceProperty,dice.Value.settingProperty.skillProperty);
                return false;
            }
        }
        return true;        
    }

    /// <summary>
    /// An unknown id gives a new empty list rather than null, so callers can iterate without a
    /// check.
    /// </summary>
    public List<SkillID> GetSkillsByDiceID(string id)
    {
        DiceMappingData d = null;
        _mappingDict.TryGetValue(id, out d);
        if (d != null)
        {
            return d.settingProperty.skillProperty.GetSkillIDFromChild();
        }
        return new List<SkillID>();
    }

    [System.Serializable]
    public class DiceMappingData
    {
        public string id;

        [SerializeField]
        private Data setting;
        /// <summary>
        /// The setter still assigns null and only logs a warning, so checks such as ContentCheck
        /// must run before the data is used.
        /// </summary>
        public Data settingProperty
        {
            get { return setting; }
            set
            {
                setting = value;
                if (setting == null)
                {
                    Debug.LogWarning("骰子設定被清空!");
                }
            }
        }

        [System.Serializable]
        public class Data
        {
            [SerializeField]
            private Dice dice;
            [SerializeField]
            private CustomSkillSetting skill;

            public Dice diceProperty
            {
                get { return dice; }
                set
                {
                    dice = value;
                    if (dice == null)
                    {
                        Debug.LogWarning("骰子資料被清空!");
                    }
                }
            }

            public CustomSkillSetting skillProperty
            {
                get { return skill; }
                set
                {
                    skill = value;
                    if (skill == null)
                    {
                        Debug.LogWarning("骰子技能資料被清空!");
                    }
                }
            }
        }
    }

    public DiceMappingData this[string id]
    {
        get
        {
            if (_mappingDict.ContainsKey(id))
            {
                return _mappingDict[id];
            }

            return null;
        }
    }

	/// <summary>
	/// Before Init only the list section has entries, and after Init only the dictionary section
	/// does.
	/// </summary>
	public void PrintLog()
	{
        Debug.Log("Log in _mappingList !");
		foreach (var e in _mappingList)
		{
            Debug.LogWarningFormat("dice.id:{0} ,dice.dice:{1} ,dice.skill:{2}",e.id,e.settingProperty.diceProperty,e.settingProperty.skillProperty);
		}

        Debug.Log("Log in _mappingDict !");
        foreach (var e in _mappingDict)
        {
            Debug.LogWarningFormat("dice.id:{0} ,dice.dice:{1} ,dice.skill:{2}", e.Value.id, e.Value.settingProperty.diceProperty, e.Value.settingProperty.skillProperty);
        }
	}
}
