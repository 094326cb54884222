/*
 * Runs the mail window: fills a gift grid and a message grid from the shared mail list in
 * DataCenter, switches between gift, message and service pages, and claims all gift mail through a
 * two-step server exchange. Initial builds the entries, and GoToMainMenu, called from Update on
 * escape, clears them again. The claim-all flow uses one scheduled timeout,
 * HandleAllGiftMailTimeoutAction, as shared state: each server reaction first checks that the
 * timeout is still pending and cancels it. If the timeout has already fired, the reaction is
 * ignored.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.OO.Scripts.Analytics;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public class UIMailWindow : MonoBehaviour
{
	[Header("Runtime Ref")]
	public DataCenter m_DataCenter;

	[Header("Runtime Param.")]
	public MailPageEnumList currentPage;

	[Header("Editor Ref")]
	public Animator m_WindowAnimatorComponent;

	[Space(10f)]
	public RectTransform m_GiftMailGrid;

	public RectTransform m_MsgMailGrid;

	public Text serviceTextComponent;

	[Space(10f)]
	public GameObject giftGridParentGameObject;

	public GameObject msgGridParentGameObject;

	public GameObject serviceParentGameObject;

	[Space(10f)]
	public UIMail GiftMailPrefab;

	public UIMail MsgMailPrefab;

	public UIMail[] m_UIMailAry;

	/// <summary>
	/// Only interactable on the gift page; each page switch sets it.
	/// </summary>
	public Button rcvAllGiftBtn;

	private void Awake()
	{
		m_DataCenter = MonoSingleton<DataCenter>.Instance;
		// Starting on Gift means a first SwitchPage(0) returns at once, without sound or page
		// changes.
		currentPage = MailPageEnumList.Gift;
	}

	private void Update()
	{
		// Leaves only after the window is shown ("InOut" true), its layer-0 animation has played
		// past its end, no transition is running, and the loading UI reports an escape click.
		if (m_WindowAnimatorComponent.GetBool("InOut") && (double)m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0 && !m_WindowAnimatorComponent.IsInTransition(0) && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
		{
			GoToMainMenu();
		}
	}

	/// <summary>
	/// Destroys every entry in both grids, so a later Initial starts from empty grids.
	/// </summary>
	private void ReleaseMail()
	{
		foreach (Transform item in m_MsgMailGrid.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		foreach (Transform item2 in m_GiftMailGrid.transform)
		{
			UnityEngine.Object.Destroy(item2.gameObject);
		}
	}

	/// <summary>
	/// Adds entries without clearing the grids first, so calling it twice without ReleaseMail
	/// between shows each mail twice.
	/// </summary>
	public void Initial()
	{
		// Stays 0 if any parse in the derivation throws, so the service text then ends in 0.
		int num = 0;
		try
		{
			// Derives a number from the player ID: reverse its digits, prefix "9", parse, add a
			// constant, write it in base 8, append "1", reverse the string, parse it again and add
			// a second constant.
			num = int.Parse(new string((Convert.ToString(int.Parse("9" + new string(MonoSingleton<SocketNetManager>.Instance.m_PlayerID.ToString().Reverse().ToArray())) + 12768246, 8) + "1").Reverse().ToArray())) + 22560525;
		}
		catch
		{
		}
		LanguageParser.GetCurrentFont(serviceTextComponent);
		serviceTextComponent.text = LanguageParser.GetText("ServiceContent") + num;
		foreach (message mailData in m_DataCenter.m_Data.m_MailDataList)
		{
			// Stops at the first mail with sid 0 rather than skipping it; later mails are not
			// shown.
			if (mailData.message_sid == 0)
			{
				break;
			}
			// Type 0 goes to the gift grid. Type 2 uses the gift prefab but goes to the message
			// grid. Type 1 and all other types use the message prefab in the message grid.
			switch (mailData.message_type)
			{
			case 0:
			{
				UIMail uIMail = UnityEngine.Object.Instantiate(GiftMailPrefab);
				uIMail.m_Mail = mailData;
				uIMail.transform.SetParent(m_GiftMailGrid);
				uIMail.transform.localPosition = Vector3.zero;
				uIMail.transform.localScale = Vector3.one;
				break;
			}
			case 1:
			{
				UIMail uIMail3 = UnityEngine.Object.Instantiate(MsgMailPrefab);
				uIMail3.m_Mail = mailData;
				uIMail3.transform.SetParent(m_MsgMailGrid);
				uIMail3.transform.localPosition = Vector3.zero;
				uIMail3.transform.localScale = Vector3.one;
				break;
			}
			case 2:
			{
				UIMail uIMail2 = UnityEngine.Object.Instantiate(GiftMailPrefab);
				uIMail2.m_Mail = mailData;
				uIMail2.transform.SetParent(m_MsgMailGrid);
				uIMail2.transform.localPosition = Vector3.zero;
				uIMail2.transform.localScale = Vector3.one;
				break;
			}
			default:
			{
				UIMail uIMail4 = UnityEngine.Object.Instantiate(MsgMailPrefab);
				uIMail4.m_Mail = mailData;
				uIMail4.transform.SetParent(m_MsgMailGrid);
				uIMail4.transform.localPosition = Vector3.zero;
				uIMail4.transform.localScale = Vector3.one;
				break;
			}
			}
		}
	}

	private IEnumerator InitialMailListCoroutine()
	{
		yield return null;
	}

	public void ShowWindow()
	{
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}

	public void HideWindow()
	{
		m_WindowAnimatorComponent.SetBool("InOut", false);
	}

	public void GoToMainMenu()
	{
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromMail();
		ReleaseMail();
	}

	public void HandleAllGiftMail()
	{
		// Unlike Initial, this filter looks past sid 0 entries instead of stopping at the first
		// one.
		long[] array = m_DataCenter.m_Data.m_MailDataList.Where((message x) => x.message_type == 0 && x.message_sid != 0).Select((message y) => y.message_sid).ToArray();
		if (array.Length != 0)
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
			// The timeout is armed before the request, so a reply that arrives late finds nothing
			// pending and is dropped.
			Invoke("HandleAllGiftMailTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
			MonoSingleton<SocketNetManager>.Instance.RequestHandleMail(array, 3, HandleAllGiftMailReaction);
		}
	}

	private void HandleAllGiftMailReaction(MessageActionRes _RespPak)
	{
		// Not pending means the timeout already fired and disconnected, so this reply is stale.
		if (!IsInvoking("HandleAllGiftMailTimeoutAction"))
		{
			return;
		}
		CancelInvoke("HandleAllGiftMailTimeoutAction");
		if (_RespPak.status_code == 1)
		{
			// Re-arms the same timeout to cover the follow-up attribute request, which
			// SyncPlayerAttDataReaction checks and cancels.
			Invoke("HandleAllGiftMailTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
			// Removes type 0 mail locally before the attribute reply, even if that reply later
			// fails.
			m_DataCenter.m_Data.m_MailDataList.RemoveAll((message x) => x.message_type == 0);
			MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(SyncPlayerAttDataReaction);
		}
		else if (_RespPak.status_code == -43)
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-43"));
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
			MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		}
	}

	private void SyncPlayerAttDataReaction(ReplyUserAttributeUnit _RespPak)
	{
		if (!IsInvoking("HandleAllGiftMailTimeoutAction"))
		{
			return;
		}
		CancelInvoke("HandleAllGiftMailTimeoutAction");
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		if (_RespPak.status_code == 1)
		{
			MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.user_attribute;
			if ((bool)MonoSingleton<UIManager>.Instance.m_UILobby)
			{
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetGold(_RespPak.user_attribute.account_gold);
				// The displayed diamond count is the sum of the two emerald fields, e.g. 30
				// official plus 70 account shows 100.
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.SetDiamond(_RespPak.user_attribute.official_emerald + _RespPak.user_attribute.account_emerald);
			}
			// The server has claimed the gifts, so only the gift grid is emptied; message-grid
			// entries, including type 2, stay.
			foreach (Transform item in m_GiftMailGrid.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			if ((bool)MonoSingleton<UIManager>.Instance.m_UILobby)
			{
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMainPanel.RefeshPanelState();
			}
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
			MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		}
	}

	/// <summary>
	/// Fires when either stage of the claim-all exchange gets no reply within the configured
	/// timeout.
	/// </summary>
	private void HandleAllGiftMailTimeoutAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
		MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
	}

	public void SwitchPage(int _PageType)
	{
		// The int comes straight from UI; a value outside the three enum members matches no case
		// and changes nothing.
		MailPageEnumList mailPageEnumList = (MailPageEnumList)_PageType;
		if (currentPage == mailPageEnumList)
		{
			return;
		}
		switch (mailPageEnumList)
		{
		case MailPageEnumList.Gift:
			SwitchToGiftPage();
			break;
		case MailPageEnumList.Msg:
			SwitchToMsgPage();
			break;
		case MailPageEnumList.Service:
			SwitchToServicePage();
			break;
		}
	}

	private void SwitchToGiftPage()
	{
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
		currentPage = MailPageEnumList.Gift;
		msgGridParentGameObject.SetActive(false);
		serviceParentGameObject.SetActive(false);
		giftGridParentGameObject.SetActive(true);
		rcvAllGiftBtn.interactable = true;
	}

	private void SwitchToMsgPage()
	{
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
		currentPage = MailPageEnumList.Msg;
		serviceParentGameObject.SetActive(false);
		giftGridParentGameObject.SetActive(false);
		msgGridParentGameObject.SetActive(true);
		rcvAllGiftBtn.interactable = false;
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectPost);
	}

	private void SwitchToServicePage()
	{
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
		currentPage = MailPageEnumList.Service;
		giftGridParentGameObject.SetActive(false);
		msgGridParentGameObject.SetActive(false);
		serviceParentGameObject.SetActive(true);
		rcvAllGiftBtn.interactable = false;
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectFAQ);
	}

	/// <summary>
	/// Values 0, 1 and 2 are the page numbers SwitchPage accepts.
	/// </summary>
	public enum MailPageEnumList
	{
		Gift,
		Msg,
		Service
	}
}
