/*
 * Holds the Text references of a rank-up bar prefab, which UIRankUp fills after creating each bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankUpMessageBar : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Text m_MessageText;
    public Text m_OldValueText;
    public Text m_NewValueText;

    #region 一般方法

    #endregion

    #region 私有方法
    #endregion

    #region 事件方法
    #endregion
}
