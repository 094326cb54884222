/*
 * Runs the lobby's match-mode selection panel. Each time it is enabled, it fills its texts from
 * the player's remote data and the rank table. It then switches between a bonus-stage layout and a
 * multiplayer layout based on the player's bonus-stage flag. The button handlers pass straight to
 * the lobby stage's phase-change methods, and Update sends an escape press back to team selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINetworkMatchPanel : MonoBehaviour
{
	[Header("Runtime Ref.")]
    public LobbyStage m_LobbyStage;

    [Header("Editor Ref.")]
	public Text m_PlayerRankTextComponent;
	public Text m_BetCountTextComponent;
	public Text m_BounsStageCurrentCountTextComponent;
	public Text m_BounsStageTargetCountTextComponent;
	public Text m_QuickGameAndBonusGameButtonTextComponent;
    public Text m_PlayerRemainGoldTextComponent;
    public Text m_TitleText;
	public GameObject m_ModeLogoObj;
	public GameObject m_PayCoinObj;
	public GameObject m_QucikMatchButtonObj;
	public GameObject m_BonusButtonObj;

	public GameObject m_WinStatusPanelObj;
	public Text m_WinTimesText;
	public Text m_BonusBaseTimesText;

	[Space(10)]
	public GameObject facebookVersusLock;
	public Text facebookVersusTextComponent;
	public Button facebookVersusButtonComponent;

	void Awake()
	{
		// This replaces any inspector value, so every handler and Update rely on Awake having run
		// first.
		m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
	}

    void OnEnable()
    {
		int _PlayerRank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
		m_PlayerRankTextComponent.text = _PlayerRank.ToString();
        // battle_rank is treated as 1-based, so rank 1 reads index 0; the rank must be between 1
        // and the list's count.
        m_BetCountTextComponent.text = MonoSingleton<DataCenter>.Instance.m_RankDataList[_PlayerRank - 1].tickets.ToString();
		int _BounsStageCurrentCount = MonoSingleton<Player>.Instance.m_RemoteData.standing_data.bonus_count;

		// The target is fixed, so a count of 3 shows as "3" and "/6".
		int _MaxBonusCount = 6;          
		m_BounsStageCurrentCountTextComponent.text = _BounsStageCurrentCount.ToString();
		m_BounsStageTargetCountTextComponent.text = "/" + _MaxBonusCount.ToString();


		m_PlayerRemainGoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();

		// The two branches turn on and off the same five objects in opposite ways, except the
		// title, which only changes its text.
		if (MonoSingleton<Player>.Instance.m_isOpenBonusStage == true)
		{
			m_TitleText.text = LanguageParser.GetText("BonusPlay");
			m_ModeLogoObj.SetActive(false);
			m_PayCoinObj.SetActive(false);
			m_QucikMatchButtonObj.SetActive(false);
			m_BonusButtonObj.SetActive(true);
			m_WinStatusPanelObj.SetActive(false);
		}
		else
		{
            m_TitleText.text = LanguageParser.GetText("Multiplayer");
            m_ModeLogoObj.SetActive(true);
            m_PayCoinObj.SetActive(true);
            m_QucikMatchButtonObj.SetActive(true);
            m_BonusButtonObj.SetActive(false);
            m_WinStatusPanelObj.SetActive(true);

            m_WinTimesText.text = MonoSingleton<Player>.Instance.m_VersusWinTimes.ToString();
            // The win count and base count go in separate texts, for example "2" and "/5".
            m_BonusBaseTimesText.text = "/" + MonoSingleton<Player>.Instance.m_BonusWinBaseTimes.ToString();
		}
    }

    void Update()
    {
        // Escape counts only after the page transition has finished and while the stage is still
        // in the match-mode phase.
        if(MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectMatchMode)
            {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    BackToSelectTeam();
                }
            }
        }
    }

	public void BonusGame()
	{
		m_LobbyStage.ChangePhaseToBonusStageFromSelectMatchMode();
	}
	public void QuickGame()
	{
		m_LobbyStage.ChangePhaseToQuickBattleFromSelectMatchMode();
	}
	public void CreateGame()
	{
		m_LobbyStage.ChangePhaseToMatchRoomFromSelectMatchMode();
	}
	public void JoinGame()
	{
		m_LobbyStage.ChangePhaseToBrowseGameListFromSelectMatchMode();
	}
	public void GoToMainMenu()
	{
        // This is the only handler here that plays a sound before changing phase.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(Ref.SEKind.UI_NEGATIVE);
		m_LobbyStage.ChangePhaseToMainMenuFromSelectMatchMode();
	}
    public void BackToSelectTeam()
    {
        m_LobbyStage.ChangePhaseToSelectTeamFromSelectMatchMode();
    }
}
