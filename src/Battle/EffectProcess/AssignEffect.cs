/*
 * Only holds the effect list that the Inspector fills in.
 */
using System.Collections.Generic;
using UnityEngine;

// 進出場與共用特效 (順序對應 EffKind)
public class AssignEffect : MonoBehaviour
{
    public List<EffectContain> m_InOutEffect = new List<EffectContain>();
}
