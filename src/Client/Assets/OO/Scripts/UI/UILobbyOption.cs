/*
 * Runs the lobby options panel. It mirrors the AudioManager sound and music state onto pairs of
 * toggles, and writes toggle presses back into the player's local data and into AudioManager. It
 * also runs the Facebook bind flow. The panel opens and closes through the "InOut" bool on its
 * animator. It counts as open only once the layer 0 state has played through and no transition is
 * pending, and that condition gates both Escape-to-close and the click sound. The bind flow chains
 * the login, user-name and bind-request callbacks under one 20-second Invoke timer, and the bind
 * reply is handled only while that timer is still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using Packet;
using System.Collections;

public class UILobbyOption : MonoBehaviour
{
	[Header("Runtime Ref")]
	public Player m_Player;
	public AudioManager m_AudioManager;
	public SocketNetManager m_SocketNetManager;
	public UILoading m_UILoading;

	[Header("Editor Ref")]
	public Animator m_PanelAnimator;
	public Toggle m_SoundOnBtn;
	public Toggle m_SoundOffBtn;
	public Toggle m_MusicOnBtn;
	public Toggle m_MusicOffBtn;
	public Animator m_FacebookBtnAnimatorComponent;

	private void Awake()
	{
		m_Player = MonoSingleton<Player>.Instance;
		m_AudioManager = MonoSingleton<AudioManager>.Instance;
		m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
		m_UILoading = MonoSingleton<UIManager>.Instance.m_UILoading;
	}

	private void Update()
	{
		if(m_PanelAnimator.GetBool("InOut"))
		{
			// normalizedTime above 1 means the current state has played through at least once, so
			// Escape is ignored while the open animation is still running or blending into the
			// next state.
			if(m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_PanelAnimator.IsInTransition(0))
			{
				if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
				{
					HidePanel();
				}
			}
		}
	}

	/// <summary>
	/// Call this once the panel is ready. It syncs the toggles with the current audio state and
	/// starts the delayed Facebook checkmark refresh, and the coroutine needs this GameObject to be
	/// active.
	/// </summary>
	public void Initial()
	{
		RefreshSoundToggle();
		StartCoroutine(StartRefreshFacebookToggle());
	}

	private void RefreshSoundToggle()
	{
		m_SoundOnBtn.isOn = m_AudioManager.IsSoundON();
		// Each Off toggle is set to the inverse of its On toggle, so exactly one toggle of each
		// pair is shown as selected.
		m_SoundOffBtn.isOn = !m_SoundOnBtn.isOn;
		m_MusicOnBtn.isOn = m_AudioManager.IsMusicON();
		m_MusicOffBtn.isOn = !m_MusicOnBtn.isOn;
	}

	private IEnumerator StartRefreshFacebookToggle()
	{
		// Polls once per frame until the Animator reports isInitialized, so the Checkmark
		// parameter is written to a running controller.
		while(!m_FacebookBtnAnimatorComponent.isInitialized)
			yield return null;

		m_FacebookBtnAnimatorComponent.SetBool("Checkmark", m_Player.m_LocalData.m_IsBind);

		// 這邊因為換完臨時角色資料後，並不會立刻返回正確的bind狀態，所以延遲刷新一次
		Invoke("RefreshFacebookToggle", 0.5f);
	}

	/// <summary>
	/// This method is reached only by name through Invoke, so renaming it without updating the
	/// string silently stops the delayed refresh.
	/// </summary>
	private void RefreshFacebookToggle()
	{
		m_FacebookBtnAnimatorComponent.SetBool("Checkmark", m_Player.m_LocalData.m_IsBind);
	}

	public void ShowPanel()
	{
		m_PanelAnimator.SetBool("InOut", true);
	}

	/// <summary>
	/// Uses the same test as Update: it returns true only when InOut is set and the layer 0 state
	/// has fully played with no transition pending.
	/// </summary>
	private bool IsOptionOpening()
	{
		if(m_PanelAnimator.GetBool("InOut"))
		{
			if(m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_PanelAnimator.IsInTransition(0))
			{
				return true;
			}
		}
		return false;
	}

	public void HidePanel()
	{
		m_PanelAnimator.SetBool("InOut", false);
		// The lobby stage is switched back to the main-menu phase at the same moment the close
		// animation starts, not after it ends.
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromOption();
	}

	public void SoundOn()
	{
		// The click sound plays only when the panel is fully open and sound actually goes from off
		// to on, so selecting an already-on toggle stays silent. SoundOff plays no sound at all.
		if(IsOptionOpening() && !m_Player.m_LocalData.m_IsSoundOn)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
		}

		m_Player.m_LocalData.m_IsSoundOn = true;
		MonoSingleton<AudioManager>.Instance.SoundOn();
	}

	public void SoundOff()
	{
		m_Player.m_LocalData.m_IsSoundOn = false;
		MonoSingleton<AudioManager>.Instance.SoundOff();
	}

	public void MusicOn()
	{
		if(IsOptionOpening() && !m_Player.m_LocalData.m_IsMusicOn)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
		}

		m_Player.m_LocalData.m_IsMusicOn = true;
		MonoSingleton<AudioManager>.Instance.MusicOn();
	}

	public void MusicOff()
	{
		// For music off, the click plays only when music was on before the press.
		if(IsOptionOpening() && m_Player.m_LocalData.m_IsMusicOn)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
		}

		m_Player.m_LocalData.m_IsMusicOn = false;
		MonoSingleton<AudioManager>.Instance.MusicOff();
	}

	public void PressFacebook()
	{
		if(IsOptionOpening())
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
		}

		// The click still plays for an already bound account, but the flow ends here without
		// starting a new bind.
		if(m_Player.m_LocalData.m_IsBind)
			return;

		BindFacebook();
	}

	public void BindFacebook()
	{
		// This timer is the flow's marker. BindSNSReaction acts only while it is pending, and
		// BindFacebookTimeoutAction cancels it, so a reply that arrives after a timeout or a
		// failure is dropped.
		Invoke("BindFacebookTimeoutAction", 20.0f);
		m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
		m_SocketNetManager.m_FacebookAgent.LoginFacebook(RequestLoginReaction);
	}

	private void RequestLoginReaction(bool _IsSuccess)
	{
		if(_IsSuccess)
		{
			m_SocketNetManager.m_FacebookAgent.RequestUserName(RequestUserNameReaction);
		}
		else
		{
			BindFacebookTimeoutAction();
			return;
		}
	}

	private void RequestUserNameReaction(bool _IsSuccess, string _NameString)
	{
		if(_IsSuccess)
		{
            // Passes 1 as the first argument, together with the Facebook user ID, UserRegenID and
            // the fetched name. UserRegenID is the value later stored as m_FacebookMail.
            m_SocketNetManager.RequestBindSNS(1, m_SocketNetManager.m_FacebookAgent.m_UserID,
														   m_SocketNetManager.m_FacebookAgent.m_UserRegenID,
														   _NameString, BindSNSReaction);
		}
		else
		{
			BindFacebookTimeoutAction();
			return;
		}
	}

    private void BindSNSReaction (Packet.UserAccessBindRes _RespPak)
	{
		// If the 20-second timer has already fired, or was cancelled by a failure, the reply is
		// ignored entirely.
		if(IsInvoking("BindFacebookTimeoutAction"))
		{
			CancelInvoke("BindFacebookTimeoutAction");
			m_UILoading.HideSmallLoading();

			// 綁定成功
			if(_RespPak.status_code == 1)
			{
				// The bind fields are saved locally before disconnecting, so the bound state
				// survives the return to the start page.
				m_Player.m_LocalData.m_IsBind = true;
				m_Player.m_LocalData.m_FacebookMail = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
				m_Player.m_LocalData.m_FacebookID = m_SocketNetManager.m_FacebookAgent.m_UserID;
				MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
                MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.FBBindingSuccess);

                // 換成永久角色
				m_SocketNetManager.DisconnectFromServer();
				m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null,
				                         MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage);
            }
			else if (_RespPak.status_code == -37) {
				// Status -37 shows a message with AgreeBindAction as its callback. Any other
				// status code only hides the small loading indicator and shows no message.
				m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectCheck"), true, null, null,
				                         AgreeBindAction);
            }
		}
	}

	private void AgreeBindAction()
	{
		m_UILoading.HideCheckMsg();
		// The local save data is wiped before the bind fields are written, so the old local data
		// is replaced rather than merged. Both callbacks of the final message lead to the start
		// page.
		m_Player.ResetPlayerLocalSaveData();
		m_Player.m_LocalData.m_IsBind = true;
		m_Player.m_LocalData.m_FacebookMail = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
		m_Player.m_LocalData.m_FacebookID = m_SocketNetManager.m_FacebookAgent.m_UserID;
		MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();

		m_SocketNetManager.DisconnectFromServer();
		m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null,
		                         MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage,
		                         MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage);
	}

    private void ReLoginAction (Packet.UserLoginRes _RespPak)
	{
		// Follows the same pattern as the bind reply: the response counts only while
		// ReLoginTimeoutAction is still pending.
		if(IsInvoking("ReLoginTimeoutAction"))
		{
			CancelInvoke("ReLoginTimeoutAction");
			m_UILoading.HideSmallLoading();

			if(_RespPak.status_code == 1)
			{
				m_UILoading.ShowMsg(LanguageParser.GetText("FBConnectSuccess"), false, null);
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerName.text = m_Player.m_RemoteAttData.account_nickname;
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text = m_Player.m_RemoteAttData.account_gold.ToString();
				// The emerald label shows the sum of two fields. For example, account_emerald 30
				// and official_emerald 20 display "50".
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text = (m_Player.m_RemoteAttData.account_emerald + m_Player.m_RemoteAttData.official_emerald).ToString();
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerRankTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();
			}
			else
			{
				MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
				m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage);
			}
		}
	}

	private void ReLoginTimeoutAction()
	{
		m_SocketNetManager.DisconnectFromServer();
		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage);
	}

    private void SyncAttDataReaction (Packet.ReplyUserAttributeUnit _RespPak)
	{
		if(_RespPak.status_code == 1)
		{
			MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerName.text = MonoSingleton<Player>.Instance.GetPlayerName();
		}
	}

	/// <summary>
	/// Serves both real timer expiry and explicit failures from the login and user-name callbacks.
	/// Cancelling the pending Invoke first stops it from running a second time later.
	/// </summary>
	private void BindFacebookTimeoutAction()
	{
		if(IsInvoking("BindFacebookTimeoutAction"))
		{
			CancelInvoke("BindFacebookTimeoutAction");
		}

		m_UILoading.HideSmallLoading();
		m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null);
		m_SocketNetManager.DisconnectFromServer();
	}

	private void GetUserImageAction(Sprite _Image)
	{
		// The sprite is set on the main panel image and also kept on the player.
		MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.m_PlayerImage.sprite = _Image;
		MonoSingleton<Player>.Instance.m_FacebookImage = _Image;
	}

	public void GoToQAPage()
	{
		Application.OpenURL("http://www.google.com.tw");
	}
}
