/*
 * Seals skill use on every character owned by the affected player while the debuff holds, and
 * reports all of them as targets while the component is enabled. Active skips a setting already
 * recorded in _dataDict, Deactive ignores unknown skills, and ExecOnce does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SealPetSkillDebuff : BuffBase, Character.ISealState {
    public Character.SealState sealState() {
        return Character.SealState.Skill;
    }

    public List<Character> listTarget() {
        var ret = new List<Character>();
        if (!enabled) {
            return ret;
        }

        foreach (var item in _owner.m_OwnedCharacter) {
            ret.Add(item);
        }

        return ret;
    }

    protected override void Active(SkillBase.Setting setting) {
        // A setting that is already tracked is not applied twice.
        if (this._dataDict.Values.Contains(setting)) {
            return;
        }

        foreach (Character character in _owner.m_OwnedCharacter) {
            character.SetSealStat(this, true);
        }
        base.ShowMessage("SkillLockOrbs", true);
    }

    protected override void Deactive(SkillBase skill) {
        if (!this._dataDict.ContainsKey(skill)) {
            return;
        }

        foreach (Character character in _owner.m_OwnedCharacter) {
            character.SetSealStat(this, false);
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data) {
        return;
    }
}
