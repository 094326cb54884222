using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI角色介紹的資訊，包含角色icon、星數、所需要點數、體力、攻擊力、主動技能名稱跟說明、被動技能名稱跟說明
/// </summary>

public class UIRoleInfo : MonoBehaviour {

    #region Editor Ref.
    // 角色Icon
    public Image m_Icon;

    // 星數
    public Text m_StarText;

    // 所需要點數
    public Text m_CostText;

    // 體力
    public Text m_HealthText;

    // 攻擊力
    public Text m_AttackText;

    // 主動技能名稱
    public Text m_ActiveText;

    // 主動技能說明
    public Text m_ActiveContentText;

    // 被動技能名稱
    public Text m_PassiveText;

    // 被動技能說明
    public Text m_PassiveContentText;
    #endregion
}
