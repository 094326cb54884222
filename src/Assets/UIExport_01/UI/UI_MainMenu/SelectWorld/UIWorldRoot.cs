/*
 * Holds editor references for a world map: its stage buttons, extra position markers and scene
 * animator, plus difficulty trigger values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldRoot : MonoBehaviour
{
    public enum SceneAnimatorDifficultyTrigger
    {
        Mode_Easy = 0, 
        Mode_Normal = 1, 
        Mode_Hard = 2 
    }

    [Header("Editor Ref")]
    public UIStageButton[] m_StageButtonAry;
    public Transform[]      m_StageBtnPosMarkerAry;// 疊加 Boss 關卡而準備的


    public Animator         sceneAnimator;
}
