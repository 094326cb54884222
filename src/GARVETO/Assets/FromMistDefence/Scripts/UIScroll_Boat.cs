/*
 * Snaps horizontally scrolled content to pages 1500 units wide. Each frame, unless the user is
 * dragging, content x eases toward the nearest multiple of 1500. The ScrollRect is stopped and
 * disabled whenever x leaves a range set by the owned team count, which is read once in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScroll_Boat : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    #region Editor Ref.
    public ScrollRect m_ScrollRect;
    public GameObject m_Dummy;
    #endregion

    #region Editor Param.
    public float m_Smooting = 200f;
    #endregion

    #region Runtime Param.
    public float m_TargetX;
    public float m_CurrentX;
    private bool m_IsDraging = false;
    #endregion

    #region Runtime Ref.
    int m_TeamCount;
    #endregion

    void Start () {
        m_TeamCount = MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Count;
    }

    void Update () {
        UpdateDummyPosition();
    }

    private void UpdateDummyPosition()
    {
        // Snapping pauses while dragging so it does not fight the pointer; for x = -2300, -1.53
        // rounds to -2, giving a target of -3000.
        if (!m_IsDraging)
        {
            // content 現在的位置
            Vector3 temp = m_ScrollRect.content.localPosition;

            // Mathf.Round :去掉小數點位數
            m_TargetX = Mathf.RoundToInt( m_ScrollRect.content.localPosition.x / 1500f ) * 1500f;

            // 第一個參數是一開始值 = currentX
            // 第二個參數是結束值 = targetX
            // 第三個參數是相加值(移動速度) = Time.deltaTime * smooting
            m_CurrentX = Mathf.Lerp(m_ScrollRect.content.localPosition.x, m_TargetX, (Time.deltaTime * m_Smooting));
            // With the default m_Smooting of 200, any frame slower than 200 fps gives a factor
            // above 1, which Mathf.Lerp clamps, so x lands on the target at once.
            m_ScrollRect.content.localPosition = new Vector3( m_CurrentX, temp.y, temp.z);
        }
        
        // With 3 teams the allowed range is -3250 to +250; outside it the ScrollRect is halted and
        // disabled, while snapping still pulls x back inside.
        if( m_ScrollRect.content.localPosition.x < +250 && m_ScrollRect.content.localPosition.x > ((m_TeamCount  * -1500) + 1250) ){
            // 限制
            m_ScrollRect.enabled = true;
        }else{
            m_ScrollRect.StopMovement();
            m_ScrollRect.enabled = false;
        }
    }

    #region IEvent
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_IsDraging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_IsDraging = false;
    }
    #endregion

}
