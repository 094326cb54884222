/*
 * On the first stage only, Start creates the ball-flip how-to-play prefab under this object with a
 * reset transform and keeps its Animator. ShowHowToPlay then sets that Animator's "InOut" bool to
 * true.
 */
using Assets.OO.Scripts.Common.Utilities;
using Assets.OO.Scripts.Tool;
using UnityEngine;

public class UIHowToPlay : MonoBehaviour
{
    private Animator m_Animator;
    private GameObject m_Object;

    private void Start()
    {
        if (MonoSingleton<StageManager>.Instance.GetFirstStage())
        {
            UIHow2Play prefab = Instantiate(ResourceLink.Load<UIHow2Play>("UI/Prefabs/Lobby/WD_HTP-BallFlip"), transform);
            prefab.transform.Reset();

            this.m_Object = prefab.gameObject;
            m_Animator = m_Object.GetComponent<Animator>();
        }
    }

    public void ShowHowToPlay()
    {
        // The same first-stage check as Start guards this call, because m_Animator is only
        // assigned on that stage.
        if (MonoSingleton<StageManager>.Instance.GetFirstStage())
        {
            m_Animator.SetBool("InOut", true);
        }
    }
}
