/*
 * Skill component that plays a queued animation on orbs lying near the attacking character. When
 * Check passes, the Trigger coroutine moves a trigger sphere onto the attacker's model and enables
 * it, so the trigger callbacks fill _orbList. It then animates each collected orb in turn,
 * _shakeUpSpan seconds apart, before clearing the list and disabling the sphere. Active and
 * RoundEnd pass the round counters to base-class helpers.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class SkillShakeUpOrbs : SkillBase
{
    [SerializeField]
    private float _shakeRadius = 5f;
    [SerializeField]
    private float _shakeUpSpan = 0.05f;
    [SerializeField]
    private string _animation = "OrbShow_SkyRoll";

    List<OrbSE> _orbList = new List<OrbSE>();

    SphereCollider _sphereColliderCache;
    /// <summary>
    /// On first access, fetches the required collider and makes it a disabled trigger with radius
    /// _shakeRadius; later changes to _shakeRadius are not applied.
    /// </summary>
    SphereCollider _sphereCollider
    {
        get
        {
            if (_sphereColliderCache == null)
            {
                _sphereColliderCache = GetComponent<SphereCollider>();
                if (_sphereColliderCache != null)
                {
                    _sphereColliderCache.isTrigger = true;
                    _sphereColliderCache.radius = _shakeRadius;
                    _sphereColliderCache.enabled = false;
                }
            }
            return _sphereColliderCache;
        }
    }

    private SkillShakeUpOrbs()
    {
        m_ID = SkillID.ShakeUpOrbs;
    }

    void Awake ()
    {
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;

        enabled = false;
        // Reading _sphereCollider here also runs the lazy setup, so the collider is configured
        // before any coroutine runs.
        _sphereCollider.enabled = false;
    }

    void OnEnable()
    {
         base.OnEnable(); m_isApplied = false; 
    }

    void OnDisable()
    {
        base.OnDisable();
        m_isApplied = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        var orb = collider.gameObject.GetComponent<OrbSE>();
        if (orb == null) return;

        // Removing before adding keeps each orb in the list at most once.
        _orbList.Remove(orb);
        _orbList.Add(orb);
    }

    void OnTriggerExit(Collider collider)
    {
        var orb = collider.gameObject.GetComponent<OrbSE>();
        if (orb == null) return;

        _orbList.Remove(orb);
    }

    public override void Active(SkillTriggerTiming timing, CheckSkillData data)
    {
        if (timing == m_TriggerTiming)
        {
            // m_isApplied is passed before it is set, so SkillActive sees the value from before
            // this call.
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
            m_isApplied = true;
        }

        base.Active(timing);
    }

    IEnumerator Trigger(CheckSkillData data)
    {
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillShakeUpOrbs", m_ActivePlayer);

        _sphereCollider.enabled = true;

        PlayerCharacter _opponent = StageManager.Instance.m_StageData.GetPlayer();
        // If the owner is not matched with the player as opponent, the lookup is retried with the
        // enemy.
        int attackerIndex = StageManager.Instance.m_StageData.GetAttackerAndIndex(m_OwnedCharacter, ref _opponent);
        if (attackerIndex < 0) // _opponent is not assigned here, if attackerIndex is -1
        {
            _opponent = StageManager.Instance.m_StageData.GetEnemy();
            attackerIndex = StageManager.Instance.m_StageData.GetAttackerAndIndex(m_OwnedCharacter, ref _opponent);
        }

        // The returned index selects the model the sphere is centred on.
        transform.position = ModelManager.Instance.m_CharacterModelList[attackerIndex].transform.position;

        yield return null;  //wait till collider isActive

        foreach (EffectContain item in FXPrefab)
        {
            if (item.effectObj)
                StageManager.Instance.m_EffectProcess.PlayEffect(item, transform.position);
        }

        // The loop runs over a copy because OnTriggerExit can change _orbList during the waits. A
        // null data.orbList animates every orb. With four orbs and a 0.05 span, animations start
        // at 0, 0.05, 0.10 and 0.15 seconds.
        foreach (var orb in new List<OrbSE>(_orbList))
        {
            if (data.orbList == null || !data.orbList.Contains(orb))
            {
                orb.m_UpDownCaseAnimation.PlayQueued(_animation, QueueMode.CompleteOthers);
                yield return new WaitForSeconds(_shakeUpSpan);
            }
        }

        _orbList.Clear();
        _sphereCollider.enabled = false;
    }
    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        if (!availableForCheck || timing != m_ActiveTiming || data.activePlayer != m_ActivePlayer) return;

        if (!CountActiveAndRefreshApplied(timing))
            return;

        // Stopping by name first makes a new check restart the sequence rather than run a second
        // copy. StopCoroutine with a string only stops coroutines that were started by name.
        StopCoroutine("Trigger");
        StartCoroutine("Trigger", data);
        
        base.Check(timing, data);
    }

    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update

        // Validity is recomputed from the counters just updated by RoundEnd.
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
