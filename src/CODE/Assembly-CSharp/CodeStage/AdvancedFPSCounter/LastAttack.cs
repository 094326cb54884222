/*
 * On any trigger during a battle stage, ends the current orb action and plays a last-attack
 * animation picked by the first letter of the owning character's name. "H" plays it for the owning
 * PlayerCharacter, "B" plays the boss version, and any other letter plays none. Each configured
 * effect that has an effect object is then played on the owner. The timing argument is not
 * consulted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastAttack : SkillBase {

    void Start() {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
    }

    public override void Active(SkillTriggerTiming timing) {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage()) {
            PlayerCharacter switchStateActorCache = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

            //행동을 종료시킨다
            MonoSingleton<StageManager>.Instance.m_StageData.SetTurnOrbFlag(false);
            string name = m_OwnedCharacter.name.Substring(0, 1);
            if (name.Equals("H")) {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayLastAttack(switchStateActorCache);
            }
            else if (name.Equals("B")) {
                MonoSingleton<StageManager>.Instance.m_ActionProcess.PlayBossLastAttack(m_OwnedCharacter);
            }

            foreach (EffectContain contain in FXPrefab) {
                if (contain.effectObj) {
                    MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayEffect(contain, m_OwnedCharacter);
                }
			}
		}
	}

    public override void Check(SkillActiveTiming timing) {
        // The coroutine only waits, so base.Check runs without delay.
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));
        base.Check(timing);
    }

    IEnumerator ActiveSkillInSeconds(float _DelayTime) {
        yield return new WaitForSeconds(_DelayTime);

    }
}
