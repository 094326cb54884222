/*
 * Collects the SkillBase components beneath this object and forwards Active, Check and RoundEnd to
 * them. Normally every skill receives the calls; when _randomTrigger is set, only one skill chosen
 * on each Active from the battle's random value does, and the previous choice is disabled. The
 * owning Character and PlayerCharacter are looked up lazily from the parents, and assigning
 * ActivePlayer pushes it into every collected skill. Skills are collected in Start, so calls made
 * earlier reach none.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomSkillSetting : MonoBehaviour {
    [SerializeField]
    private bool _randomTrigger;

    [HideInInspector]
    public string diceID = "D00001";

    private List<SkillBase> _skillList = new List<SkillBase>();
    private SkillBase _randomSkill;

    private Character _ownedCharacterCache;
    private PlayerCharacter _activePlayerCache;

    [HideInInspector]
    public Character OwnedCharacter {
        get {
            if (this._ownedCharacterCache == null) {
                this._ownedCharacterCache = this.gameObject.GetComponentInParent<Character>();
            }
            return this._ownedCharacterCache;
        }
        set {
            this._ownedCharacterCache = value;
        }
    }

    [HideInInspector]
    public PlayerCharacter ActivePlayer {
        get {
            if (this._activePlayerCache == null) {
                MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
                // When an owning character exists, the player is searched from that character's
                // parents; otherwise it is searched from this object's parents.
                if (this.OwnedCharacter != null) {
                    this._activePlayerCache = this.gameObject.GetComponentInParent<Character>().GetComponentInParent<PlayerCharacter>();
                } else {
                    this._activePlayerCache = this.gameObject.GetComponentInParent<PlayerCharacter>();
                }
            }
            return this._activePlayerCache;
        }
        set {
            this._activePlayerCache = value;
            for(int i=0; i< this._skillList.Count; ++i) {
                this._skillList[i].m_ActivePlayer = this._activePlayerCache;
            }
        }
    }

    void Start() {
        // The list is filled once here, so later skills receive no forwarded calls, while
        // GetSkillIDFromChild rescans the children on each call.
        var skillBase = this.gameObject.GetComponentsInChildren<SkillBase>();
        this._skillList.AddRange(skillBase);
    }

    public List<SkillID> GetSkillIDFromChild() {
        var skillBase = this.gameObject.GetComponentsInChildren<SkillBase>();
        var list = new List<SkillID>();
        foreach(var item in skillBase) {
            list.Add(item.m_ID);
        }
        return list;
    }

    private void OnDestroy() {
        this._randomSkill = null;
        this._ownedCharacterCache = null;
        this._skillList.Clear();
    }

    public List<SkillID> GetSkillID() {
        var result = new List<SkillID>();
        foreach (var skillBase in this._skillList) {
            result.Add(skillBase.m_ID);
        }
        return result;
    }

    private SkillBase GetRandomSkill() {
        var rand = BattleStage.Instance.GetRandomValue();
        var dict = new Dictionary<int, SkillBase>();
        // Splits 0–100 into equal slots and picks the skill whose slot centre is nearest the
        // random value. For example, 3 skills give multiple 33 and margin 16, so the keys are 16,
        // 49 and 82; a value of 60 is 11 from 49 and picks the second skill.
        var multiple = 100 / this._skillList.Count;
        var margin = (int)(0.5f * multiple);

        for (int i = 0; i < this._skillList.Count; ++i) {
            dict.Add(margin + (multiple * i), this._skillList[i]);
        }

        SkillBase ret = null;
        int min = int.MaxValue;

        foreach (var item in dict) {
            var gap = Mathf.Abs(item.Key - rand);
            // The strict less-than keeps the earlier skill on a tie.
            if (gap < min) {
                min = gap;
                ret = item.Value;
            }
        }

        return ret;
    }

    public void Active(SkillTriggerTiming timing, SkillBase.CheckSkillData data = null) {
        if (this._randomTrigger) {
            var skill = this.GetRandomSkill();
            if (skill == null) {
                return;
            }
            
            // The previous pick is disabled before the new one is activated.
            if (this._randomSkill != null) {
                this._randomSkill.enabled = false;
            }
            
            this._randomSkill = skill;
            this._randomSkill.Active(timing, data);
            return;
        }

        foreach (var item in _skillList) {
            item.Active(timing, data);
        }
    }

    public void Check(SkillActiveTiming timing, SkillBase.CheckSkillData data = null) {
        if (this._randomTrigger) {
            // In random mode nothing is forwarded until Active has chosen a skill.
            if (this._randomSkill == null) {
                return;
            }
            this._randomSkill.Check(timing, data);
            return;
        }

        foreach (var item in _skillList) {
            item.Check(timing, data);
        }
    }

    public void RoundEnd() {
        if (this._randomTrigger) {
            if (this._randomSkill == null) {
                return;
            }
            this._randomSkill.RoundEnd();
            return;
        }

        foreach (var item in _skillList) {
            item.RoundEnd();
        }
    }
}
