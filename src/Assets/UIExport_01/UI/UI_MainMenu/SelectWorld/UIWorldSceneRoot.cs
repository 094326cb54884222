using UnityEngine;

public class UIWorldSceneRoot : MonoBehaviour
{
    public Transform[] m_StageBtnPosMarkerAry;// 疊加 Boss 關卡而準備的
}
