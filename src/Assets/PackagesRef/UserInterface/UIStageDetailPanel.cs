/*
 * Stage detail panel that takes the lobby stage from StageManager in Awake and forwards its
 * navigation buttons to it. When disabled it hides every star object and destroys every object
 * held in its bonus list.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIStageDetailPanel : MonoBehaviour
{
    public GameObject[] m_StarObjAry = new GameObject[3];
    public GameObject m_BonusGrid;
    [Header("Runtime Ref.")]
    public List<Packet.UserReward> userRewardDataList = new List<Packet.UserReward>();
    private List<GameObject> m_BonusList = new List<GameObject>();
    private LobbyStage m_LobbyStage;

    public UnityEngine.UI.Text m_StageMapText;
    public UnityEngine.UI.Text m_ChapterText;
    public UnityEngine.UI.Text m_ChapterNoText;

	private StageSetting	m_StageSetting;
	private string			m_StageID;

    /// <summary>
    /// StageManager's m_LobbyStage must be set before this panel wakes, or the three navigation
    /// methods throw a NullReferenceException.
    /// </summary>
    void Awake() {
        this.m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
    }
    void OnEnable() {
    }

    void OnDisable()
    {
        // Every slot of m_StarObjAry must be assigned in the editor, or disabling the panel throws
        // here.
        for (int i = 0; i < m_StarObjAry.Length; i++)
        {
            m_StarObjAry[i].SetActive(false);
        }

        for (int i = 0; i < m_BonusList.Count; i++ )
        {
            Destroy(m_BonusList[i].gameObject );
        }
        // Emptying the list keeps the next disable from destroying the same objects again.
        m_BonusList.Clear();
    }    
        
    public void BackToSelectStage() {
        m_LobbyStage.ChangePhaseToBrowseMapFromStageDetail();
    }

    public void GoToSelectTeamStory() {
        m_LobbyStage.ChangePhaseToSelectTeamStoryFromStageDetail();
    }

    public void GoToMainMenu()
    {
        m_LobbyStage.ChangePhaseToMainMenuFromStageDetail();
    }

    public void SetStarAmount() {

    }
}
