using System.Collections.Generic;
using UnityEngine;

//--------------------------------
// 戰鬥關卡 (單機、獎勵關卡、對戰)
//--------------------------------
public class BattleStage : MonoBehaviour
{
    // 關卡管理
    private static BattleStage m_Instance;

    private StageData m_StageData;

    // 訊息等待步驟 (玩法說明關閉後設為2)
    public int m_WaitMessageStep = 0;

    /// <summary> 關卡單例管理 </summary>
    public static BattleStage Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public OrbManager OrbManager
    {
        get
        {
            return m_StageData.GetOrbManager();
        }
    }

    void Start()
    {
        // 單例管理
        if (m_Instance == null)
            m_Instance = this;
        else
        {
            Destroy(this);
            return;
        }

        m_StageData = StageManager.Instance.InitialStageData();
    }

    private void OnDestroy()
    {
        if (m_Instance == this) m_Instance = null;
    }

    #region === Check Process ===
    // 技能檢查: 通知雙方角色的技能與Buff
    public void CheckSkill(SkillActiveTiming timing, SkillBase.CheckSkillData data = null)
    {
        if (data == null)
        {
            data = new SkillBase.CheckSkillData();
        }
        if (data.activePlayer == null)
        {
            data.activePlayer = m_StageData.GetActivePlayer();
        }

        PlayerCharacter[] playerAry = new PlayerCharacter[] { m_StageData.GetPlayer(), m_StageData.GetEnemy() };
        foreach (PlayerCharacter player in playerAry)
        {
            foreach (Character character in player.m_OwnedCharacter)
            {
                character.SkillCheck(timing, data);
            }
            player.TriggerBuff(timing, data);
        }
    }

    // 任一方血量(扣除待扣血量)歸零且沒有復活效果時遊戲結束
    public void CheckGameOver()
    {
        if (m_StageData.GetPlayer().IsDead || m_StageData.GetEnemy().IsDead)
        {
            m_StageData.SetGameOver(true);
        }
    }

    public void CheckSelectOrbs()
    {
    }

    // 獎勵關卡: 翻到一對相同的蛋
    public void CheckSelectBonusOrbs(int firstOrbID, int secondOrbID)
    {
        OrbSE[] orbAry = OrbManager.m_OrbAry;
        int bonusID = orbAry[secondOrbID].m_BonusID;

        orbAry[firstOrbID].SetDisabled();
        orbAry[secondOrbID].SetDisabled();

        m_StageData.m_GetBonusInfo[bonusID].isGet = true;
        MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBonusStageGetUI(bonusID);
    }

    // 獎勵關卡: 翻到一對骷髏蛋, 關卡結束
    public void SetBonusGameOver()
    {
        m_StageData.SetTurnOrbFlag(false);
        m_StageData.SetGameOver(true);
    }
    #endregion

    #region === Skill ===
    // 在數個未翻開的符石上設置以target為目標的陷阱
    public void SetUpLandMine(PlayerCharacter target, int amount)
    {
        List<OrbSE> coveredOrbs = new List<OrbSE>();
        foreach (OrbSE orb in OrbManager.m_OrbAry)
        {
            if (orb.CurrentState == OrbSE.OrbStateList.Covered)
            {
                coveredOrbs.Add(orb);
            }
        }
        Shuffle(coveredOrbs);

        for (int i = 0; i < amount && i < coveredOrbs.Count; i++)
        {
            Landmine mine = coveredOrbs[i].GetComponent<Landmine>();
            if (mine == null)
            {
                mine = coveredOrbs[i].gameObject.AddComponent<Landmine>();
            }
            mine.AddTarget(target);
            mine.enabled = true;
        }
    }

    // 取得掛在關卡下的技能物件
    public T GetSkill<T>() where T : MonoBehaviour
    {
        return GetComponentInChildren<T>();
    }

    public void AddSkill(GameObject obj)
    {
        obj.transform.SetParent(transform);
    }
    #endregion

    #region === Common ===
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    // 雙方共用的亂數 (0~100)
    public int GetRandomValue()
    {
        return m_StageData.GetRandomValue();
    }
    #endregion
}
