/*
 * Drives entry into the rank scene. Awake caches the singleton managers, and Start asks the UI
 * manager for the rank UI. Update then polls each frame until the scene, UI, audio and model
 * loading all report complete, and fires the two page-in animator triggers once.
 */
using UnityEngine;

public class RankStage : MonoBehaviour
{
    [Header("Runtime Ref.")]

    public Player m_Player;
    public UIManager m_UIManager;
    public SceneManager m_SceneManager;
    public AudioManager m_AudioManager;
    public StageManager m_StageManager;
    public ModelManager m_ModelManager;
    public DataCenter m_DataCenter;
    public SocketNetManager m_SocketNetManager;

    public Animator m_SceneChangePageAnimator;
    public Animator m_UIChangePageAnimator;

    /// <summary>
    /// Cleared after the triggers fire, so later frames that still pass the load checks don't set
    /// the triggers again.
    /// </summary>
    bool IsFirstTime = true;

    void Awake()
    {
        // These assignments replace any references set in the Inspector, and they run before Start
        // uses m_UIManager.
        m_Player = Player.Instance;
        m_UIManager = UIManager.Instance;
        m_SceneManager = SceneManager.Instance;
        m_AudioManager = AudioManager.Instance;
        m_StageManager = StageManager.Instance;
        m_ModelManager = ModelManager.Instance;
        m_DataCenter = DataCenter.Instance;
        m_SocketNetManager = SocketNetManager.Instance;

        IsFirstTime = true;
    }


    void Start()
    {

        Debug.LogError("Wellcome to Rank Scene");
        m_UIManager.LoadUI(UIManager.UIList.UIRank, null);

    }
    // Update is called once per frame
    void Update()
    {
        // All four loads must report complete in the same frame. Until then, this method does
        // nothing.
        if (m_SceneManager.IsSceneLoadComplate() && m_UIManager.IsUILoadComplete() && m_AudioManager.IsLoadFlowComplete() && m_ModelManager.IsModelLoadComplate())
        {
            Debug.LogError("loading finished");
            if (IsFirstTime)
            {
                m_UIChangePageAnimator.SetTrigger("In_Ranking");
                m_SceneChangePageAnimator.SetTrigger("In_Rank");
                IsFirstTime = false;
            }
        }
    }
}
