/*
 * On any trigger during a battle stage, plays a normal attack chosen by the first letter of the
 * owning character's name: "H" for the owning PlayerCharacter, "M" or "R" as a monster attack, and
 * "B" as a boss attack. Unlike the last attack, the turn's orb flag is left untouched. Configured
 * effects with an effect object play whichever branch ran, even when no letter matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalAttack : SkillBase {

	void Start () {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
    }

    public override void Active(SkillTriggerTiming timing) {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage()) {
            PlayerCharacter switchStateActorCache = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

            string name = m_OwnedCharacter.name.Substring(0, 1);
            if (name.Equals("H")) {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayNormalAttack(switchStateActorCache);
            }
            else if (name.Equals("M") || name.Equals("R")) {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayMonsterAttack(m_OwnedCharacter);
            }
            else if (name.Equals("B")) {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayBossNormalAttack(m_OwnedCharacter);
            }

            foreach (EffectContain contain in FXPrefab) {
                if (contain.effectObj) {
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(contain, m_OwnedCharacter);
                }
			}
        }
    }

    public override void Check(SkillActiveTiming timing) {
        // The coroutine only waits, so base.Check is not delayed.
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));
        base.Check(timing);
    }

    IEnumerator ActiveSkillInSeconds(float _DelayTime) {
        yield return new WaitForSeconds(_DelayTime);
    }
}
