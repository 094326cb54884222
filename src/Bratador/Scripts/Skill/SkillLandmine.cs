/*
 * Places landmines. Each trigger sets or stacks counters, asks the battle stage to place mines
 * aimed at the opposing player and force-enables the skill. At the active timing it stays enabled
 * only while some enabled mine is not aimed at its own player, then triggers mines on the event's
 * orbs and shows a message if any fired. Disabling removes the opposing player as target from all
 * mines.
 */
using UnityEngine;

public class SkillLandmine : SkillBase
{
    public int m_Amount;
    public int m_SubHealth;

    private SkillLandmine()
    {
        this.m_ID = SkillID.Landmine;
    }

    // Use this for initialization
    private void Start()
    {
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    private void OnDisable()
    {
        base.OnDisable();
        // The stage or its orb manager may be gone during teardown.
        if (BattleStage.Instance == null || BattleStage.Instance.OrbManager == null) {
            return;
        }

        foreach (var orb in BattleStage.Instance.OrbManager.m_OrbAry) {
            var mine = orb.gameObject.GetComponent<Landmine>();
            if (mine == null) {
                continue;
            }
            mine.RemoveTarget(this._oppositePlayer);
        }
    }

    public override void Active(SkillTriggerTiming timing)
    {
        base.Active(timing);
        if (timing != m_TriggerTiming) {
            return;
        }
        SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, this.m_isApplied);

        this.m_isApplied = true;

        var player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        // The target is the stage player opposite the skill's own player.
        var target = this.m_ActivePlayer == player
            ? MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
            : MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        BattleStage.Instance.SetUpLandMine(target, 6);
        // Forced on whatever IsApplied would return.
        this.enabled = true;
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        if (this.enabled == false ||
            timing != m_ActiveTiming) {
            return;
        }

        bool hasActived = false;
        foreach (var orb in BattleStage.Instance.OrbManager.m_OrbAry) {
            var mine = orb.gameObject.GetComponent<Landmine>();
            if (mine == null || mine.enabled == false) {
                continue;
            }
            // One enabled mine not targeting this player is enough to keep the skill on.
            hasActived |= !mine.IsTarget(this.m_ActivePlayer);
        }
        enabled = hasActived;

        if (this.enabled == false) {
            return;
        }
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (data == null ||
            data.orbList == null ||
            data.orbList.Count <= 0) {
            return;
        }

        bool hasTriggerSalt = false;
        foreach (var orb in data.orbList) {
            var mine = orb.GetComponentInChildren<Landmine>();
            if (mine == null) {
                continue;
            }
            // Mines fire for the event's active player with m_SubHealth damage; one success is
            // enough to show the message.
            hasTriggerSalt |= mine.Trigger(data.activePlayer, m_SubHealth);
        }
        if (!hasTriggerSalt) {
            return;
        }

        m_isActive = false;
        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillLandmine", m_ActivePlayer, 1.0f);
    }

    /// <summary>
    /// Unlike the other skills, this does not drain counters or change enabled.
    /// </summary>
    public override void RoundEnd()
    {
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
