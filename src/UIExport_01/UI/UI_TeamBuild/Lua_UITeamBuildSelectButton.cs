/*
 * A category button for the team panel. When a press is released without a drag, it switches the
 * panel's grid to the kind set in m_RepresentObj; each of the five values has its own switch
 * method.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITeamBuildSelectButton : MonoBehaviour,
    IPointerDownHandler,
    IPointerUpHandler
{
    public enum RepresentObjectEnum // 這個按鈕要去呼叫VIEW端的函式
    {
        Hero,
        Monster,
        Item,
        Dice,
        Orb
    }

    [Header("Editor Ref.")]
    public UITeamPanel              m_UITeamPanel;

    [Header("Editor Param.")]
    public RepresentObjectEnum      m_RepresentObj;

    public void OnPointerDown(PointerEventData _EventData) {
    }

    public void OnPointerUp(PointerEventData _EventData) {
        // A release that ends a drag switches nothing.
        if( !_EventData.dragging  ) {
            switch (m_RepresentObj)
            {
                case RepresentObjectEnum.Hero:
                m_UITeamPanel.SwitchGridToHero();
                break;

                case RepresentObjectEnum.Monster:
                m_UITeamPanel.SwitchGridToMonster();
                break;

                case RepresentObjectEnum.Item:
                m_UITeamPanel.SwitchGridToItem();
                break;

                case RepresentObjectEnum.Orb:
                m_UITeamPanel.SwitchGridToOrb();
                break;

                case RepresentObjectEnum.Dice:
                m_UITeamPanel.SwitchGridToDice();
                break;
            }
        }


    }
}
