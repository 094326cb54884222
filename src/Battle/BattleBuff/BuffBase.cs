/*
 * Base component for one kind of battle buff, holding one setting per skill that applies it.
 * AddSetting stores or replaces a skill's setting, makes it current, runs the virtual Active hook
 * and enables the component; RemoveSetting runs Deactive, drops the entry, falls back to another
 * remaining setting and disables the component once none remain. Trigger sends work to ExecOnce or
 * Accumulation by the current setting's affect type, but only while enabled and during the skill's
 * active turn. Enabling shows the battle icon and the effect-0 object; disabling hides them two
 * seconds later unless the component is re-enabled first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BuffBase : MonoBehaviour
{
    /// <summary>
    /// These fields hide Component.gameObject and transform and are filled in Awake, so subclasses
    /// read cached references.
    /// </summary>
    protected GameObject gameObject;
    protected Transform transform;

    /// <summary>技能IDkey, 設定檔value</summary>
    protected Dictionary<SkillBase, SkillBase.Setting> _dataDict = new Dictionary<SkillBase, SkillBase.Setting>();
    /// <summary>
    /// Set only through the _setting setter; passed to eventDestroy handlers.
    /// </summary>
    protected SkillID _id;
    /// <summary>效果擁有者, BuffBase只會有兩位玩家其中一位的setting</summary>
    protected PlayerCharacter _owner;
    protected BuffManager _buffManager;

    /// <summary>附加在當前物件的效果特效掛件</summary>
    private Dictionary<int, GameObject> _effectDict = new Dictionary<int, GameObject>();

    /// <summary>cache</summary>
    private SkillBase.Setting _settingCache;
    protected GameObject _modelCache;
    private GameObject _buffEffectCache;
    /// <summary>
    /// Assigning null leaves _id at its previous value.
    /// </summary>
    protected SkillBase.Setting _setting
    {
        get
        {
            return _settingCache;
        }
        set
        {
            _settingCache = value;
            if (value != null)
                _id = _settingCache.skill.m_ID;
        }
    }
    /// <summary>
    /// Defaults for subclasses: pass every check, leave damage unchanged and always report a hit.
    /// </summary>
    public virtual bool CheckStatus(SkillBase.CheckSkillData data)
    {
        return true;
    }

    public event Action<SkillID> eventDestroy;

    public virtual void AdjustDmg(SkillID id, ref int dmg)
    {

    }

    public virtual bool isHit
    {
        get
        {
            return true;
        }
    }

    protected void Awake()
    {
        gameObject = base.gameObject;
        transform = base.transform;
        // Starts disabled so the buff stays inactive until AddSetting supplies a setting.
        this.enabled = false;
    }

    protected void OnEnable()
    {
        // Cancels a pending hide from a recent disable, so a quick re-enable keeps the visuals.
        CancelInvoke("DelayDisable");
        RefreshIcon();
        if (_modelCache == null && _setting != null)
        {
            // Model index 5 when the owner is the stage enemy, otherwise 0. Chosen once and
            // cached; _buffEffect parents its instance to this model.
            int idx = _owner == StageManager.Instance.m_StageData.GetEnemy() ? 5 : 0;
            var model = ModelManager.Instance.m_CharacterModelList[idx];
            _modelCache = model;
        }
        if (_buffEffect != null)
        {
            _buffEffect.SetActive(true);
        }

        // Re-shows the icon whenever the battle UI reloads; OnDisable removes this handler.
        if(UIManager.Instance != null)
            UIManager.Instance.m_EventLoadUIBattle += RefreshIcon;
    }

    protected void OnDisable()
    {
        // By the time DelayDisable runs, enabled is false, so RefreshIcon passes false and the
        // icon is hidden.
        Invoke("DelayDisable", 2.0f);

        if (UIManager.Instance != null)
            UIManager.Instance.m_EventLoadUIBattle -= RefreshIcon;
    }

    protected void OnDestroy()
    {
        if (eventDestroy != null)
        {
            eventDestroy(this._id);
            // Cleared after firing so handlers run at most once.
            eventDestroy = null;
        }

        CancelInvoke("DelayDisable");
        foreach (var effect in _effectDict.Values)
        {
            Destroy(effect);
        }
        _effectDict.Clear();
    }

    /// <summary>
    /// The owner set here is what the player/enemy comparisons below test against.
    /// </summary>
    public void Init(PlayerCharacter owner, BuffManager manager)
    {
        _owner = owner;
        _buffManager = manager;
    }

    private void DelayDisable()
    {
        this.RefreshIcon();
        if (_buffEffect != null)
        {
            _buffEffect.SetActive(false);
        }
        foreach (var effect in _effectDict.Values)
        {
            effect.SetActive(false);
        }
    }

    public void AddSetting(SkillBase.Setting setting)
    {
        if (setting == null)
            return;

        // _setting is updated before Active, so Active already sees the new setting as current.
        _setting = setting;
        Active(setting);

        // Re-adding the same skill replaces its entry instead of throwing on a duplicate key.
        if (_dataDict.ContainsKey(setting.skill))
        {
            _dataDict.Remove(setting.skill);
        }
        _dataDict.Add(setting.skill, setting);
        this.enabled = _dataDict.Count > 0;
    }

    public void RemoveSetting(SkillBase skill)
    {
        Deactive(skill);
        _dataDict.Remove(skill);
        // If the removed skill was current and others remain, the last value in the dictionary's
        // enumeration becomes current. If none remain, _setting keeps the removed one, but the
        // component is disabled so Trigger returns early.
        if (_setting != null && _setting.skill == skill && _dataDict.Count > 0)
            _setting = _dataDict.Values.Last();
        DelayEnableCheck();
    }

    private void DelayEnableCheck()
    {
        this.enabled = _dataDict.Count > 0;
    }

    public void ClearAllSkill()
    {
        // Resets every stored skill; the dictionary and enabled state are left unchanged.
        var keys = _dataDict.Values.ToArray();
        foreach (var key in keys)
        {
            key.skill.Reset();
        }
    }

    public void Trigger(SkillBase.CheckSkillData data)
    {
        if (!this.enabled || _setting == null || !_setting.skill.isActiveTurn)
            return;
        // Affect types other than Once and Accumulation do nothing here.
        switch (_setting.affectType)
        {
            case SkillBase.Setting.AffectType.Once:
                ExecOnce(data);
                break;
              case SkillBase.Setting.AffectType.Accumulation:
                Accumulation(data);
                break;
        }
    }

    protected virtual void Active(SkillBase.Setting setting)
    {

    }

    protected virtual void Deactive(SkillBase skill)
    {

    }

    protected virtual void ExecOnce(SkillBase.CheckSkillData data)
    {

    }

    protected virtual void Accumulation(SkillBase.CheckSkillData data)
    {

    }

    protected bool _isPlayer
    {
        get
        {
            return (_owner == StageManager.Instance.m_StageData.GetPlayer());
        }
    }

    protected PlayerCharacter _oppositePlayer
    {
        get
        {
            if (_owner == StageManager.Instance.m_StageData.GetPlayer())
                return StageManager.Instance.m_StageData.GetEnemy();
            return StageManager.Instance.m_StageData.GetPlayer();
        }
    }

    /// <summary>
    /// Depth-first search that tests the model itself, then each child in order; returns the first
    /// match or null.
    /// </summary>
    protected GameObject GetChildByName(GameObject model, string objectName)
    {
        if(model.name == objectName)
        {
            return model;
        }
        for (int i = 0; i < model.transform.childCount; i++)
        {
            model.transform.GetChild(i);
            var obj = GetChildByName(model.transform.GetChild(i).gameObject, objectName);
            if(obj != null)
            {
                return obj;
            }
        }
        return null;
    }

    private void RefreshIcon(UIBattle ui = null)
    {
        // Skipped outside play mode. Without an argument, falls back to the UIManager's battle UI.
        if (!Application.isPlaying)
            return;

        if (ui == null && UIManager.Instance != null)
            ui = UIManager.Instance.m_UIBattle;
        if (ui == null || ui.BattleStateIconManager == null || StageManager.Instance == null)
            return;
        ui.BattleStateIconManager.EnableIcon(this._setting.skill.m_ID, this, (_owner == StageManager.Instance.m_StageData.GetPlayer()), enabled);
    }

    /// <summary>特效(效果特效1)</summary>
    protected GameObject _effect(int idx)
    {
        // Effect idx is instantiated on first use at this object's position and rotation, without
        // a parent, then cached by index. OnDestroy destroys it and DelayDisable hides it.
        if (_setting == null)
            return null;

        GameObject effect = null;
        _effectDict.TryGetValue(idx, out effect);
        if (effect == null)
        {
            // ElementAtOrDefault gives null for an index past the end, so a missing effect returns
            // null.
            if (_setting.effects.ElementAtOrDefault(idx) == null)
                return null;
            effect = Instantiate(_setting.effects[idx]);
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            if (effect != null)
            {
                _effectDict.Add(idx, effect);
            }
        }
        return effect;
    }

    /// <summary>特效(效果特效0)</summary>
    private GameObject _buffEffect
    {
        get
        {
            if (_setting == null)
                return null;
            // Effect 0 is instantiated once and attached to the cached character model at its
            // local origin.
            if (_buffEffectCache == null && _setting.effects.Count > 0 && _setting.effects[0] != null)
            {
                _buffEffectCache = Instantiate(_setting.effects[0]);
                var chara = _buffEffectCache.gameObject;
                chara.transform.SetParent(_modelCache.transform);
                chara.transform.localPosition = Vector3.zero;
                chara.transform.localRotation = Quaternion.identity;
            }
            return _buffEffectCache;
        }
    }

    protected void ShowMessage(string tag, bool opposite = false)
    {
        PlayerCharacter player = null;
        // With opposite set, the message goes to the other side. Otherwise it goes to the owner:
        // the stage player if the owner is the player, else the enemy.
        if (opposite)
            player = (StageManager.Instance.m_StageData.GetPlayer() == _owner
                ? StageManager.Instance.m_StageData.GetEnemy() : StageManager.Instance.m_StageData.GetPlayer());
        else
            player = (StageManager.Instance.m_StageData.GetPlayer() == _owner
                ? StageManager.Instance.m_StageData.GetPlayer() : StageManager.Instance.m_StageData.GetEnemy());
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag(tag, player, 1f);
    }

    /// <summary>
    /// By default no character is sealed, and the attack and round hooks do nothing.
    /// </summary>
    public virtual bool IsCharacterSealed(Character actor)
    {
        return false;
    }

    public virtual void AttackEnd()
    {
    }

    public virtual void AttackMiss()
    {
    }

    public virtual void RoundEnd()
    {

    }

    public List<Character> triggerCharacters
    {
        get
        {
            // A new list on each read, holding every stored setting's non-null ownedCharacter. The
            // same character can appear more than once.
            var temp = new List<Character>();
            foreach (var kv in _dataDict)
            {
                if (kv.Value.ownedCharacter == null)
                    continue;
                temp.Add(kv.Value.ownedCharacter);
            }
            return temp;
        }
    }
}
