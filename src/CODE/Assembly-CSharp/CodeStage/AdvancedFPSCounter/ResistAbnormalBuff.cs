/*
 * Scales damage from the listed skills, or from every skill when AllSkill is listed. When such a
 * skill targets the buff's owner, it flashes an effect and shows a message.
 */
using UnityEngine;

public class ResistAbnormalBuff : BuffBase {
    private void OnEnable() {
        // Effect 1 is moved under the model so it follows the model, with zero local offset and
        // rotation.
        base.OnEnable();
        if (_effect(1) != null) {
            this._effect(1).gameObject.transform.SetParent(this._modelCache.transform);
            this._effect(1).gameObject.transform.localPosition = Vector3.zero;
            this._effect(1).gameObject.transform.localRotation = Quaternion.identity;
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data) {
        if (!enabled
            || this._setting.skillIdList == null
            || data.targetPlayer != this._owner) {
            return;
        }

        if (!this._setting.skillIdList.Contains(SkillID.AllSkill)
            && !this._setting.skillIdList.Contains(data.skillID)) {
            return;
        }

        if (this._effect(1) != null) {
            this._effect(1).SetActive(false);
            this._effect(1).SetActive(true);
        }

        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("ResistAbnormalBuff", _owner, 1);
    }

    public override void AdjustDmg(SkillID id, ref int dmg) {
        if (!enabled
            || this._setting.skillIdList == null) {
            return;
        }

        if (!this._setting.skillIdList.Contains(SkillID.AllSkill)
            && !this._setting.skillIdList.Contains(id)) {
            return;
        }

        float multiple = 1;
        // Multiplies together the first affect value of every data entry; entries without values
        // leave the factor unchanged.
        foreach (var item in _dataDict) {
            if (item.Value.affectValues.Count > 0) {
                multiple *= item.Value.affectValues[0];
            }
        }

        // Rounds up: factors 0.5 and 0.8 give 0.4, so a dmg of 26 becomes ceil(10.4) = 11.
        dmg = Mathf.CeilToInt(multiple * dmg);
    }
}
