using UnityEngine;

public class UIMessageWindow : MonoBehaviour
{
    [Header("Editor Ref")]
    public Animator m_WindowAnimator;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ShowWindow()
    {
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

}
