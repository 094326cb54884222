/*
 * A skill that tracks the SkillBase round counters and holds a serialized list of attribute
 * entries, each with a value, an AttributeType, an effect object, a scale and a rotation. It
 * applies itself at the trigger timing, and recomputes validity and activity at the active timing
 * and after each round end.
 */
using System.Collections.Generic;
using UnityEngine;
public class SkillResistAbnormal : SkillBase
{
    [SerializeField]
    private string _attachBoneRootName = "Bip001";
    [SerializeField]
    private List<AttributeInfo> _listAttribute = new List<AttributeInfo>();

    bool _actived = false;

    void Start()
    {
        m_ActiveRound = 0;
        // The counters are seeded from inspector values and truncated to int.
        m_AvailableRound = (int)m_ActiveCountInRound;
        m_CountInRound = (int)m_ValidRound;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        if (timing != m_ActiveTiming) return;

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        // Here IsActive runs even when IsValid is false, unlike in the sibling skills, and it may
        // change m_CountInRound through its ref.
        m_isActive = IsActive(ref m_CountInRound);

        base.Check(timing);
    }

    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }

    [System.Serializable]
    public class AttributeInfo
    {
        public int value;
        public AttributeType attrType;
        public GameObject effect;

        public Vector3 scale = Vector3.one;
        public Vector3 roataion = Vector3.forward;
    }

    public enum AttributeType
    {
        /// <summary>
        /// Explicit values keep serialized data stable, because Unity stores enum fields as their
        /// integer value.
        /// </summary>
        none = 0,
        patience = 1,
        avoid = 2,
    }
}
