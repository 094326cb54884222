/*
 * Holds Inspector-assigned references to the tutorial overlay's cover, arrow, finger and three
 * dialogue groups. It has no logic, so other code reads these fields to drive the objects and
 * animators.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 教學遮罩 prefab (Prefab/UI/Common/Teach/Teach): 遮罩, 箭頭, 手指與對話框.
/// </summary>
public class UITeach : MonoBehaviour
{
    /// <summary>
    /// Header only adds a titled section in the Inspector and has no effect at runtime.
    /// </summary>
    [Header("Cover")]
    public GameObject m_CoverObject;
    public GameObject m_CoverTransparentObject;
    public Animator m_CoverAnimator;

    [Header("Arrow")]
    public GameObject m_ArrowObject;
    public Animator m_ArrowAnimator;
    public GameObject m_FingerObject;

    [Header("Key Man")]
    public Text m_KeyManMsgText;
    public GameObject m_KeyManInOutObject;
    public Animator m_KeyManInOutAnimator;
    public Animator m_KeyManSkipAnimator;
    public Animator m_KeyManAnimator;

    [Header("Player")]
    public Text m_PlayerMsgText;
    public GameObject m_PlayerMsgObject;
    public Animator m_PlayerMsgAnimator;
    public Animator m_PlayerSkipAnimator;

    [Header("Enemy")]
    public Text m_EnemyMsgText;
    public GameObject m_EnemyMsgObject;
    public Animator m_EnemyMsgAnimator;
    public Animator m_EnemySkipAnimator;
}
