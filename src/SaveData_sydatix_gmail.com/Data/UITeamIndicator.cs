/*
 * Drives a row of toggles: Initial shows the first _Count and turns one on, SetOn switches on only
 * the given index and the rest off, and Reset hides and clears every toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamIndicator : MonoBehaviour {
  [Header("Editor Ref")]
  public Toggle[] m_ToggleAry;

  public void Initial(int _Count, int _Current) {
    for(int i = 0; i < m_ToggleAry.Length; i++) {
      if(i < _Count) {
        m_ToggleAry[i].gameObject.SetActive(true);
      }
      else {
        m_ToggleAry[i].gameObject.SetActive(false);
      }
    }
    // _Current must be within m_ToggleAry; other toggles keep their current state.
    m_ToggleAry[_Current].isOn = true;
  }

  public void SetOn(int _ToggleIndex) {
    for(int i = 0; i < m_ToggleAry.Length; i++) {
      if(i == _ToggleIndex) {
        m_ToggleAry[i].isOn = true;
      }
      else {
        m_ToggleAry[i].isOn = false;
      }
    }
  }
  
  public void Reset() {
    for(int i = 0; i < m_ToggleAry.Length; i++) {
      m_ToggleAry[i].gameObject.SetActive(false);
      m_ToggleAry[i].isOn = false;
    }
  }
}
