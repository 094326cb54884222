/*
 * Drives the multi-draw result window. ShowWindow takes the latest results from DataCenter,
 * localizes the draw-again labels and hands up to ten results to the icon slots, and StartOpenIcon
 * then begins the one-by-one reveal chain. When the last icon finishes, the animator's Btn flag is
 * set, which lets Escape leave and icon taps open details. GachaAgain checks the lobby phase and
 * the balance, then asks for purchase confirmation, whose callback restarts the gacha show. A
 * short balance instead offers the shop, which first refreshes the product list through two timed
 * server requests.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Analytics;
using Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIGetMultipleCharacterWindow : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public UIRoleData m_UIRoleData;

	[Header("Runtime Param")]
	public List<GashaponRes> lastGachaResultList;

	public bool getCharacterFromShop;

	public bool getCharacterFromMain;

	public bool m_isFreeGacha;

	public bool m_isADGacha;

	[Header("Editor Ref")]
	public Animator m_WindowAnimatorComponent;

	public UIGetCharacterIcon[] m_UIGetCharacterIconAry;

	public GameObject m_AgainBtn;

	[Space(10f)]
	public Text m_Draw1Text;

	public Text m_Time1Text;

	public Text m_Again1Text;

	[Space(10f)]
	public Text m_Draw10Text;

	public Text m_Time10Text;

	public Text m_Again10Text;

	private UIShopPanel.FirstPageEnumLList page;

	private int WaitConfirmGachaCount;

	private void Start()
	{
		m_UIRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
	}

	private void Update()
	{
		// Escape is handled only once the current state has finished with InOut set; an open role
		// data page takes it first, and the window hides only when Btn is set and the tutorial is
		// complete.
		if (m_WindowAnimatorComponent.GetBool("InOut") && m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !m_WindowAnimatorComponent.IsInTransition(0))
		{
			if ((bool)m_UIRoleData && m_UIRoleData.IsOpenPage())
			{
				if (m_UIRoleData.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
				{
					m_UIRoleData.ClosePage();
				}
			}
			else if (m_WindowAnimatorComponent.GetBool("InOut") && m_WindowAnimatorComponent.GetBool("Btn") && MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
			{
				HideWindow();
			}
		}
	}

	public void ShowWindow()
	{
		lastGachaResultList = MonoSingleton<DataCenter>.Instance.lastGachaResultList;
		LanguageParser.GetCurrentFont(m_Draw1Text);
		m_Draw1Text.text = LanguageParser.GetText("DrawAgain");
		LanguageParser.GetCurrentFont(m_Time1Text);
		m_Time1Text.text = LanguageParser.GetText("TimeAgain");
		LanguageParser.GetCurrentFont(m_Again1Text);
		m_Again1Text.text = LanguageParser.GetText("Again");
		LanguageParser.GetCurrentFont(m_Draw10Text);
		m_Draw10Text.text = LanguageParser.GetText("DrawAgain");
		LanguageParser.GetCurrentFont(m_Time10Text);
		m_Time10Text.text = LanguageParser.GetText("TimesAgain");
		LanguageParser.GetCurrentFont(m_Again10Text);
		m_Again10Text.text = LanguageParser.GetText("Again");
		InitialIcon();
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}

	private void InitialIcon()
	{
		// Fixed at ten slots, so the icon array needs at least ten entries; slots past the result
		// count get null data and are deactivated, which also ends the reveal chain there.
		for (int i = 0; i < 10; i++)
		{
			m_UIGetCharacterIconAry[i].Initial((i < lastGachaResultList.Count) ? lastGachaResultList[i] : null);
			m_UIGetCharacterIconAry[i].gameObject.SetActive(i < lastGachaResultList.Count);
		}
	}

	public void StartOpenIcon()
	{
		// Icon 0 starts the chain; each icon opens the next active one when its reveal finishes.
		m_UIGetCharacterIconAry[0].OpenIcon();
	}

	public void PlayShowIconSE(int _IconIndex)
	{
		// Only active slots play the sound, so calls for empty slots are silent.
		if (m_UIGetCharacterIconAry[_IconIndex].gameObject.activeSelf)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(36);
		}
	}

	public void HideWindow()
	{
		m_WindowAnimatorComponent.SetBool("Btn", false);
		m_WindowAnimatorComponent.SetBool("InOut", false);
		// Each branch clears the flag that selected it; m_isFreeGacha and m_isADGacha are cleared
		// only on the GachaShowEnd path, and without a lobby stage no flag is cleared.
		if (MonoSingleton<StageManager>.Instance.m_LobbyStage != null)
		{
			if (getCharacterFromShop)
			{
				getCharacterFromShop = false;
				MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGachaShow();
			}
			else if (getCharacterFromMain)
			{
				getCharacterFromMain = false;
				MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromGacha();
			}
			else
			{
				m_isFreeGacha = false;
				m_isADGacha = false;
				MonoSingleton<StageManager>.Instance.m_LobbyStage.GachaShowEnd();
			}
		}
		MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetCharacterWindow.ReleaseCharacter();
	}

	public void RequestGachaAgainAction(int _Count)
	{
	}

	public void GachaAgain(int _Count)
	{
		// Replays are allowed only while the lobby is in the GachaShowEndA phase.
		if (MonoSingleton<StageManager>.Instance.m_LobbyStage == null || MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.GachaShowEndA)
		{
			return;
		}
		// The cost is count times machine_pay_amount, so ten draws at 30 need 300; currency 1
		// compares against gold, currency 2 against both emerald balances combined.
		if (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency == 1 && MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold < _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount)
		{
			// The first callback asks friends for gold when the account is bound and otherwise
			// shows the connect message; GoToShopGold leads to the gold shop page.
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, delegate
			{
				if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
				{
					MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.OpenAskGoldWindow();
				}
				else
				{
					MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
					MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"));
				}
			}, GoToShopGold, null, null, false, LanguageParser.GetText("FromFriends"), LanguageParser.GetText("ToShop"));
			return;
		}
		if (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency == 2 && MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald < _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount)
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"), false, null, null, GoToShop, null, false, "Yes", "No");
			return;
		}
		// Counts other than 1 and 10 keep an empty message, and a currency other than 1 or 2 shows
		// no prompt at all.
		string message = "";
		switch (MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency)
		{
		case 1:
			// Stored for ConfirmGachaAgainAction, which runs later from the prompt without
			// receiving the count.
			WaitConfirmGachaCount = _Count;
			if (_Count == 1)
			{
				message = LanguageParser.GetText("Capsule_onceAgain");
			}
			else if (_Count == 10)
			{
				message = LanguageParser.GetText("Capsule_tenAgain");
			}
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(message, false, null, _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount, -1, ConfirmGachaAgainAction);
			break;
		case 2:
			WaitConfirmGachaCount = _Count;
			if (_Count == 1)
			{
				message = LanguageParser.GetText("Capsule_onceAgain");
			}
			else if (_Count == 10)
			{
				message = LanguageParser.GetText("Capsule_tenAgain");
			}
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(message, false, null, -1, _Count * MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_pay_amount, null, ConfirmGachaAgainAction);
			break;
		}
	}

	private void GoToShop()
	{
		// The page is kept in a field because it is applied only after the product list has
		// loaded.
		page = UIShopPanel.FirstPageEnumLList.Emerald;
		RefreshProductData();
	}

	private void GoToShopGold()
	{
		page = UIShopPanel.FirstPageEnumLList.Gold;
		RefreshProductData();
	}

	private void RefreshProductData()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
		// An 8 second timer is armed before the request; whichever comes first, reply or timeout,
		// decides the outcome.
		Invoke("RequestShopVerTimeoutAction", 8f);
		MonoSingleton<SocketNetManager>.Instance.RequestShopVersion(RequestShopVerReaction);
	}

	private void RequestShopVerReaction(ShoppingMallVersionRes _respPak)
	{
		// A reply counts only while the timeout is still pending; after the timeout has fired and
		// disconnected, a late reply is ignored.
		if (IsInvoking("RequestShopVerTimeoutAction"))
		{
			CancelInvoke("RequestShopVerTimeoutAction");
			if (_respPak.status_code == 1)
			{
				MonoSingleton<DataCenter>.Instance.m_ServerShopVersion = _respPak.version_id;
				RequestShopData();
			}
			else
			{
				MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
				MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
			}
		}
	}

	private void RequestShopVerTimeoutAction()
	{
		MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
	}

	private void RequestShopData()
	{
		Invoke("RequestShopDataTimeoutAction", 8f);
		MonoSingleton<SocketNetManager>.Instance.RequestShopData(RequestShopDataReaction);
	}

	private void RequestShopDataReaction(ProductListRes _respPak)
	{
		if (!IsInvoking("RequestShopDataTimeoutAction"))
		{
			return;
		}
		CancelInvoke("RequestShopDataTimeoutAction");
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		if (_respPak.status_code == 1)
		{
			// Rebuilds the list in two passes: top-level products (belong 0 or less) in sequence
			// order, then each child is attached to the product whose product_sid equals its
			// belong, and a child with no such parent is dropped.
			MonoSingleton<DataCenter>.Instance.m_ProductList.Clear();
			foreach (product item in from x in _respPak.product
				where x.belong <= 0
				orderby x.sequence
				select x)
			{
				MonoSingleton<DataCenter>.Instance.m_ProductList.Add(new DataCenter.ProductData
				{
					m_MainProduct = item
				});
			}
			foreach (product _IncomeProductData in from x in _respPak.product
				where x.belong > 0
				orderby x.sequence
				select x)
			{
				MonoSingleton<DataCenter>.Instance.m_ProductList.Where((DataCenter.ProductData x) => x.m_MainProduct.product_sid == _IncomeProductData.belong).ToList().ForEach(delegate(DataCenter.ProductData y)
				{
					y.m_BelongProduct.Add(_IncomeProductData);
				});
			}
			// Marks the local shop copy as current, then closes this window and sends the lobby to
			// the shop on the saved page.
			MonoSingleton<DataCenter>.Instance.m_LocalShopVersion = MonoSingleton<DataCenter>.Instance.m_ServerShopVersion;
			m_WindowAnimatorComponent.SetBool("Btn", false);
			m_WindowAnimatorComponent.SetBool("InOut", false);
			MonoSingleton<StageManager>.Instance.m_ShopIndex = (int)page;
			MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGachaShow();
		}
		else
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
		}
	}

	private void RequestShopDataTimeoutAction()
	{
		MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"));
	}

	private void ConfirmGachaAgainAction()
	{
		// Closes the window and clears the single-character model before the lobby restarts the
		// gacha show with the stored count; the analytics event records the currency and count.
		m_WindowAnimatorComponent.SetBool("Btn", false);
		m_WindowAnimatorComponent.SetBool("InOut", false);
		MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetCharacterWindow.ReleaseCharacter();
		MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromGachaShow(WaitConfirmGachaCount);
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnGachaConfirmed, new object[]
		{
			MonoSingleton<SocketNetManager>.Instance.WaitGachaData.machine_currency,
			WaitConfirmGachaCount
		});
	}
}
