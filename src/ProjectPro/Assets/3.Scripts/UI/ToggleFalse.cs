/*
 * Shows m_FalseObject only while the bound toggle is off.
 */
using UnityEngine;

/// <summary>
/// Toggle 關閉時才顯示的圖.
/// </summary>
public class ToggleFalse : MonoBehaviour
{
    public GameObject m_FalseObject;

    public void OnToggleValueChanged(bool _isOn)
    {
        m_FalseObject.SetActive(!_isOn);
    }
}
