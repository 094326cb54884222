/*
 * Plays battle animations on the character models in ModelManager.m_CharacterModelList, picking a
 * model by index: 0 for the player side, 5 or the player's owned-character count for the enemy
 * side, or whatever StageData.GetAttackerAndIndex returns for a summoned role. Ultimate ("last")
 * attacks run as coroutines that wait a delay and then wait for the scene camera Animator to reach
 * Idle_M_L_2 or Idle_M_R_2. Only then do they lower the battle music, pause poison effects, fire
 * the camera skill trigger and hide the battle UI. StopLastAttack restores the music and poison
 * effects afterwards. m_isRestartAtk is shared between PlayAnimation and the monster exit/re-entry
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RoleActionProcess : MonoBehaviour {

    /// <summary>
    /// True from PlayMonsterInOutAttack until WaitPlayInOutAttack's delay ends. While it is set,
    /// PlayAnimation triggers are dropped.
    /// </summary>
    private bool m_isRestartAtk;
    /// <summary>
    /// Set by PlayBossLastAttack and only cleared by ResetLastAttackStatus. Callers poll it through
    /// IsLastAttack.
    /// </summary>
    private bool m_isLastAttack;
    /// <summary>
    /// True from PlayLastAttack until StopLastAttack runs.
    /// </summary>
    public bool m_isInLastAttack = false;

    //play ani
    public void PlayAnimation(Animator ani, string strAni)
    {
        // A trigger requested during a monster re-entry is discarded, not queued for later.
        if (!m_isRestartAtk) ani.SetTrigger(strAni);
    }

    //get position
    public Vector3 GetRolePosition(int idx)
    {
        // idx is not range-checked, so an index outside the list throws.
        return MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position;
    }
    public Vector3 GetPlayerPosition(PlayerCharacter player)
    {
        Vector3 pos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].transform.position;
        if (player.m_isEnemy)
        {
            // Enemy models follow the player's owned characters in the list. With 3 owned
            // characters, for example, the enemy model sits at index 3.
            int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter.Length;
            pos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position;
        }
        return pos;
    }
    public Vector3 GetEnemyPosition(PlayerCharacter player)
    {
        // Returns the opposing side's position. For a non-enemy it is fixed index 5, and for an
        // enemy it is index 0.
        int idx = 5; //defined 
        Vector3 pos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position;
        if (player.m_isEnemy)
        {
            pos = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].transform.position;
        }
        return pos;
    }

    //player attack
    public void PlayNormalAttack(PlayerCharacter player)
    {
        // Non-enemy attackers animate model 0 and the player info icon. Enemies animate model 5
        // and the enemy info icon.
        int idx = 0;
        if (player.m_isEnemy)
        {
            idx = 5; //defined 
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconAttack();
        }
        else MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconAttack();

        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack01");
    }
    public void PlayLastAttack(PlayerCharacter player)
    {
        m_isInLastAttack = true;
        // The 1.1 s delay runs before the coroutine starts checking the camera state.
        StartCoroutine(WaitPlayLastAttack(1.1f, player));
    }
    private IEnumerator WaitPlayLastAttack(float _DelayTime, PlayerCharacter player)
    {
        yield return new WaitForSeconds(_DelayTime);
        Animator animator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Polls once per frame until the camera Animator reaches either idle state. If it never
        // does, the coroutine never proceeds.
        while (!stateInfo.IsName("Idle_M_L_2") && !stateInfo.IsName("Idle_M_R_2"))
        {
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            yield return null;
        }

        int idx = 0;
        if (player.m_isEnemy)
            idx = 5; //defined 

        // Music is lowered here whatever the stage kind. StopLastAttack only raises it again
        // outside Bonus2 stages.
        MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
        MonoSingleton<AudioManager>.Instance.PlayLastMusic((int)BGMList.BattleUltimateSkill, -1);

        //暂时屏蔽中毒跟血量变化
        StageData tmpSD = MonoSingleton<StageManager>.Instance.m_StageData;
        // The poison flags cross sides: if the player's poison is showing, the effect on the enemy
        // is stopped, and the reverse. StopLastAttack replays them under the same crossed
        // conditions.
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetPlayer())) MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(tmpSD.GetEnemy());
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetEnemy())) MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(tmpSD.GetPlayer());

        // Only the first owned character's model ID of the acting side selects the camera skill
        // animation.
        string strRoleID = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID;
        if (player.m_isEnemy)
            strRoleID = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;

        // Needs a model ID of at least five characters, or Substring throws. For an ID such as
        // "abcde12", the trigger becomes "Skill_abcde".
        string strRoleIDTemp1 = strRoleID.Substring(0,5);

        animator.SetTrigger("Skill_" + strRoleIDTemp1);
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack02");

        //必杀技隐藏界面
        MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBattleUIInOut(false);
    }
    public void StopLastAttack()
    {
        // Bonus2 stages skip restoring the music. The boss ultimate path never lowers it there.
        if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
        {
            MonoSingleton<AudioManager>.Instance.BGMBattleVolumeUp();
            MonoSingleton<AudioManager>.Instance.StopLastMusic();
        }

        //暂时屏蔽中毒跟血量变化
        StageData tmpSD = MonoSingleton<StageManager>.Instance.m_StageData;
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetPlayer())) MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayPoisonEffect(tmpSD.GetEnemy());
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetEnemy())) MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayPoisonEffect(tmpSD.GetPlayer());

        // Cleared last, after music and poison effects are restored.
        m_isInLastAttack = false;
    }


    //boss attack
    public void PlayBossNormalAttack(Character role)
    {
        PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        // Starts from the player as a default. GetAttackerAndIndex returns the role's model index
        // and may replace player through ref, which decides the facing and icon below.
        int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);

        if (player.m_isEnemy)
        {
            // Enemy-side models are turned to -90 degrees yaw and player-side models to +90, so
            // each faces the other side.
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, -90, 0);
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconAttack();
        }
        else
        {
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, 90, 0);
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconAttack();
        }

        // S1 and S2 map to their own triggers. Any other attack level falls back to Attack_S3.
        if (role.m_AttackLevel == MonsterAttackLevel.Attack_S1)
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S1");

        else if (role.m_AttackLevel == MonsterAttackLevel.Attack_S2)
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S2");

        else
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S3");
    }
    public void PlayBossLastAttack(Character role)
    {
        m_isLastAttack = true;
        // m_isLastAttack is set at once, before the 0.5 s delay, so IsLastAttack reports true
        // while the animation is still pending.
        StartCoroutine(WaitBossLastAttack(0.5f, role));
    }
    private IEnumerator WaitBossLastAttack(float _DelayTime, Character role)
    {
        yield return new WaitForSeconds(_DelayTime);

        Animator animator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // If the camera is not idle, a new coroutine retries 0.1 s later instead of looping in
        // place. Bonus2 stages skip this wait altogether.
        if (!stateInfo.IsName("Idle_M_L_2") && !stateInfo.IsName("Idle_M_R_2") && MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
        {
            StartCoroutine(WaitBossLastAttack(0.1f, role));
            yield break;
        }

        // Bonus2 stages get neither the ultimate music nor the camera Skill_Monster trigger.
        // Poison pausing, model facing, the attack trigger and UI hiding still happen.
        if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
        {
            MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
            MonoSingleton<AudioManager>.Instance.PlayLastMusic((int)BGMList.BattleUltimateSkill, -1);
        }

        //暂时屏蔽中毒跟血量变化
        StageData tmpSD = MonoSingleton<StageManager>.Instance.m_StageData;
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetPlayer())) MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(tmpSD.GetEnemy());
        if (tmpSD.IsPoisonEffectShow(tmpSD.GetEnemy())) MonoSingleton<StageManager>.Instance.m_EffectProcess.StopPoisonEffct(tmpSD.GetPlayer());

        if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
        {
            animator.SetTrigger("Skill_Monster");
        }

        PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        // The attacker is looked up only after the camera wait, not when PlayBossLastAttack was
        // called.
        int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);

        if (player.m_isEnemy)   MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, -90, 0);
        else MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, 90, 0); 

        if (role.m_AttackLevel == MonsterAttackLevel.Attack_S1)
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S1");

        else if (role.m_AttackLevel == MonsterAttackLevel.Attack_S2)
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S2");

        else
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Attack_S3");

        //必杀技隐藏界面
        MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBattleUIInOut(false);
    }

    //boss call monster attack
    public void PlayMonsterAttack(Character role)
    {
        // The monster icon animates in both branches, before the idle check.
        MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.PlayIconAttack(role);

        // A monster that is not in its layer-1 Idle state is sent out and brought back in by
        // PlayMonsterInOutAttack. Otherwise it enters directly.
        if (!IsMonsterIdle(role)) PlayMonsterInOutAttack(role);
        else  //一开始上场
        {
            PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
            int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);

            if (player.m_isEnemy)
            {
                // The enemy leader is taken at index 5 here, whereas PlayMonsterInOutAttack uses
                // the player's owned-character count. Summon fires only if the leader is in
                // AttackReady.
                int hero = 5;
                AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[hero].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
                if (stateInfo.IsName("AttackReady"))
                    MonoSingleton<ModelManager>.Instance.m_CharacterModelList[hero].GetComponentInChildren<Animator>().SetTrigger("Summon");

                MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, -90, 0);
            }
            else
            {
                AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0);
                if (stateInfo.IsName("AttackReady"))
                    MonoSingleton<ModelManager>.Instance.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetTrigger("Summon");

                MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.rotation = Quaternion.Euler(0, 90, 0);
            }

            // The monster is placed at the selected orb position of the owning side before
            // Monster_In starts its entry.
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].transform.position = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayerSelectOrbPosition(player);
            MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetBool("Monster_In", true);   
        }
    }
    private void PlayMonsterInOutAttack(Character role)
    {
        PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        // Blocks PlayAnimation triggers until the re-entry coroutine clears it.
        m_isRestartAtk = true;

        //播放怪物退场
        int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);
        // Clearing Monster_In and firing Idle starts the exit.
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetBool("Monster_In", false);
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().SetTrigger("Idle");

        //取得预检触发位置
        Vector3 pos = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayerSelectOrbPosition(player);

        //播放HEAD召唤
        int hero = 0;
        if (player.m_isEnemy) { hero = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter.Length; }

        // The orb position is captured now. The monster re-enters there after 0.4 s even if the
        // selection changes meanwhile.
        StartCoroutine(WaitPlayInOutAttack(0.4f, hero, idx, pos));
    }
    private IEnumerator WaitPlayInOutAttack(float _DelayTime, int playerIdx, int roleIdx, Vector3 pos)
    {
        yield return new WaitForSeconds(_DelayTime);
        // Cleared before the Summon and re-entry triggers, so PlayAnimation works again from this
        // point.
        m_isRestartAtk = false;
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[playerIdx].GetComponentInChildren<Animator>().SetTrigger("Summon");

        //怪物重新进场
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[roleIdx].transform.position = pos;
        MonoSingleton<ModelManager>.Instance.m_CharacterModelList[roleIdx].GetComponentInChildren<Animator>().SetBool("Monster_In", true);
    }

    private bool IsMonsterIdle(Character role)
    {
        PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        int idx = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref player);
        // An index of -1 means the role has no model, and it is reported as not idle.
        if (idx != -1)
        {
            // Reads animator layer 1, not the base layer 0 used elsewhere in this class.
            AnimatorStateInfo stateInfo = MonoSingleton<ModelManager>.Instance.m_CharacterModelList[idx].GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(1);
            if (stateInfo.IsName("Idle")) return true; //Idle
            return false;
        }

        return false;
    }

    public bool IsLastAttack()
    {
        return m_isLastAttack;
    }
    /// <summary>
    /// Must be called by the owner of the boss ultimate. Nothing in this class clears
    /// m_isLastAttack otherwise.
    /// </summary>
    public void ResetLastAttackStatus()
    {
        m_isLastAttack = false;
    }
}
