/*
 * Spreads mist. Triggering through the data overload sets or stacks the counters. At the active
 * timing, if a use is available, it places the shared Mist at a shuffled position for its player.
 * The Mist is found on the battle stage, or created once and registered there. Disabling the skill
 * closes the Mist for its player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

public class SkillMist : SkillBase
{
    [SerializeField]
    private GameObject _effectMistPrefab;
    [SerializeField]
    private GameObject _effectFadeMistPrefab;

    private Mist _mistCache;
    /// <summary>
    /// Looks up the stage's Mist and caches it; when none exists, it creates a disabled one named
    /// _objectName and registers it with the stage.
    /// </summary>
    private Mist _mist
    {
        get
        {
            if (this._mistCache != null) {
                return this._mistCache;
            }
            this._mistCache = BattleStage.Instance.GetSkill<Mist>();
            if (this._mistCache == null) {
                var obj = new GameObject(this._objectName);
                this._mistCache = obj.AddComponent(typeof(Mist)) as Mist;
                this._mistCache.enabled = false;
                BattleStage.Instance.AddSkill(obj);
            }
            return this._mistCache;
        }
    }

    /// <summary>
    /// The list is shuffled before each use and its first entry becomes the mist position, so it
    /// must not be empty.
    /// </summary>
    [SerializeField]
    private List<Vector3> _mistRandomPosArray = new List<Vector3>()
    {
        new Vector3(0, 0, 0),
    };

    [SerializeField]
    private string _objectName = "Mist";

    private SkillMist()
    {
        this.m_ID = SkillID.Mist;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (this._mist != null) {
            this._mist.Close(this.m_ActivePlayer);
        }
    }

    /// <summary>
    /// Only this overload updates counters; a call to the single-argument Active skips them.
    /// </summary>
    public override void Active(SkillTriggerTiming timing, CheckSkillData data)
    {
        if (timing != m_TriggerTiming) {
            return;
        }

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
        m_isApplied = true;

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        if (timing != m_ActiveTiming ||
            this.CountActiveAndRefreshApplied(timing) == false) {
            return;
        }

        // After shuffling, the first entry is the position passed to Setup.
        BattleStage.Shuffle(this._mistRandomPosArray);
        this._mist.Setup(this._effectMistPrefab, this._effectFadeMistPrefab,
            this._mistRandomPosArray[0], this.m_ActivePlayer);
        MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillSmoke", m_ActivePlayer, 1.0f);

        base.Check(timing);
    }

    public override void RoundEnd()
    {
        this.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        this.enabled = this.IsApplied();
    }
}
