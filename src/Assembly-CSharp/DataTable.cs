/*
 * Keeps the game's lookup tables in one singleton and answers queries from them. Initial fills
 * each serialized table field that the inspector left empty by loading it from a "Tables/..." path
 * through ResourceManager, so assigned fields are kept as they are. Five tables load through
 * callbacks and stay null until their callback assigns them; the dice and icon tables also build
 * their lookups there, and the character table fills m_CharacterParamDic. The advertisement table
 * loads synchronously, then remote config JSON is written over it. The getters pass straight
 * through to the loaded tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Advertisement.Models.Tables;
using Assets.OO.Scripts.RemoteConfig;

public class DataTable : MonoSingleton<DataTable> {

    [SerializeField]
    private SkillIconMapping _skillIconMapping;

    [SerializeField]
    private DiceSkillMapping _diceSkillMapping;

    [SerializeField]
    private OZGameSetting oZGameSetting;

    [SerializeField]
    private IconMapping _advancedSkillIconMapping;

    [SerializeField]
    private CharacterParameterCollection characterParameterCollection;

    /// <summary>
    /// Filled by InitialCharacterParamDic from characterParameterCollection once that asset has
    /// loaded; it is empty until then.
    /// </summary>
    public Dictionary<string, CharacterParameter> m_CharacterParamDic = new Dictionary<string, CharacterParameter>();

    [SerializeField]
    private IDSettingsTable advertisementIDSettingsTable;

    public void Initial()
    {
        // Each block runs only for a field that is still null, so a table already set in the
        // inspector is neither reloaded nor reinitialised here.
        if (_skillIconMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/SkillIconMapping", table =>
            {
                _skillIconMapping = table as SkillIconMapping;
                _skillIconMapping.Initial();
            });
        }

        if (_diceSkillMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/DiceSkillMapping", table =>
            {
                // Instantiate makes a copy, so Init emptying _mappingList affects only that copy,
                // and the loaded asset still has its list for ReloadDiceSkillMapping to build
                // from.
                _diceSkillMapping = UnityEngine.Object.Instantiate(table) as DiceSkillMapping;
                _diceSkillMapping.Init();
            });
        }

        if(oZGameSetting == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/OZGameSetting", table =>
            {
                oZGameSetting = table as OZGameSetting;
            });
        }

        if (characterParameterCollection == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/CharacterParameterCollection", table =>
            {
                characterParameterCollection = table as CharacterParameterCollection;
                // The dictionary is built inside the callback because it needs the collection that
                // has only just arrived.
                InitialCharacterParamDic();
            });
        }

        if(_advancedSkillIconMapping == null)
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Tables/AdvancedSkillIconMapping", table =>
            {
                Debug.Log("Load Skill Icon Complete");
                _advancedSkillIconMapping = table as IconMapping;
                _advancedSkillIconMapping.Initial();
            });
        }

        if (advertisementIDSettingsTable == null)
        {
            Debug.Log("Ini AD");
            // The unchecked `as` cast gives null for a missing asset or one of the wrong type, and
            // Unity's object bool test catches both, so an empty table is created and the remote
            // overwrite below always has a target.
            advertisementIDSettingsTable = MonoSingleton<ResourceManager>.Instance.LoadAsset("Tables/AdvertisementIDSettingsTable") as IDSettingsTable;
            if (!advertisementIDSettingsTable)
            {
                advertisementIDSettingsTable = ScriptableObject.CreateInstance<IDSettingsTable>();
            }

            try
            {
                var _adverJson = MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.AdvertisementSetting).StringValue;
                // FromJsonOverwrite sets only the fields found in the JSON and keeps the asset's
                // values for the others. If fetching or parsing throws, the warning is logged and
                // the table is kept as loaded.
                JsonUtility.FromJsonOverwrite(_adverJson, advertisementIDSettingsTable);
            }
            catch (Exception e)
            {
                Debug.LogWarning("xxxxxxxxxxxxx" + e);
            }            
        }
    }

    /// <summary>
    /// Reloads synchronously and returns false, keeping the current mapping, when the asset is not
    /// found. Otherwise it replaces the mapping with a new copy whose dictionary is rebuilt.
    /// </summary>
    public bool ReloadDiceSkillMapping()
    {
        UnityEngine.Object table = MonoSingleton<ResourceManager>.Instance.LoadAsset("Tables/DiceSkillMapping");
        if (table == null)
            return false;
        Debug.LogWarning("重新讀取骰子與技能資訊列表!");
        _diceSkillMapping = UnityEngine.Object.Instantiate(table) as DiceSkillMapping;
        _diceSkillMapping.Init();
        return true;
    }

    /// <summary>
    /// Keys and parameters are paired by index. A duplicate key, or a parameter list shorter than
    /// the key list, throws, and the catch swallows it, so the dictionary keeps only the entries
    /// added before that point.
    /// </summary>
    void InitialCharacterParamDic()
    {
        CharacterParameterCollection chCol = characterParameterCollection;
        try
        {
            for (int i = 0; i < chCol.m_CharacterParameterKeyList.Count; i++)
            {
                m_CharacterParamDic.Add(chCol.m_CharacterParameterKeyList[i], chCol.m_CharacterParameterList[i]);
            }
        }
        catch (Exception)
        {
        }
    }

    void OnDestroy()
    {
    }

    public void Release()
    {
    }

    public Sprite GetSkillIconFileName(SkillID id)
    {
        return _skillIconMapping[id];
    }

    public Sprite GetAdvancedSkillIcon(int id)
    {
        return _advancedSkillIconMapping[id];
    }

    public List<SkillID> GetDiceSkill(string id)
    {
        return _diceSkillMapping.GetSkillsByDiceID(id);
    }

    /// <summary>
    /// If any entry lacks its dice or skill data, the table is reloaded from the asset before the
    /// lookup. An unknown id returns null.
    /// </summary>
    public DiceSkillMapping.DiceMappingData GetDiceSetting(string id)
    {
        if (!_diceSkillMapping.ContentCheck())
        {
            ReloadDiceSkillMapping();
        }
        return _diceSkillMapping[id];
    }

	public void PrintDiceSkillMappingLog()
	{
        _diceSkillMapping.PrintLog();
	}

    public OZGameSetting GetOZGameSetting()
    {
        return oZGameSetting;
    }

    /// <summary>
    /// The settings are filtered by usage flow first, and the first one for the given platform is
    /// returned. When no setting matches both, the result is null.
    /// </summary>
    public IDSettingsTable.Setting GetAdvertisementIDSetting(UsageFlow _usageFlow, RuntimePlatform _platform)
    {
        return advertisementIDSettingsTable.settings
            .Where(_setting => _setting.usageFlow == _usageFlow)
            .FirstOrDefault(_setting => _setting.platform == _platform);
    }

    /// <summary>
    /// True unless the function appears in the game setting's disabled list.
    /// </summary>
    public bool isFunctionEnabled(OZGameSetting.FunctionVersionControl fun)
    {
        return oZGameSetting.isFunctionEnabled(fun);
    }
}
