/*
 * Drives the real lobby UI through purchases and gacha pulls against the offline server, checking
 * both the client's copies of player data and what StorageService has saved. Most tests start from
 * EnterLobbyWith, which edits the saved data, restarts and enters the lobby. GoTo, Buy and
 * WatchShow act as the player does and wait frames until each phase change lands. Store tests open
 * a fake Google store with a fixed SKU list and close it again in a finally block. The last two
 * tests skip the UI and call SocketNetManager directly through Answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.FirstPaymentNoticeWindow;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Shop;
using Assets.OO.Scripts.Subscription;
using Assets.OO.Scripts.SubscriptionPanel;
using Packet;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The shop, buying with money, the subscription page, the first-payment pop-ups, the gacha.
	public class ShopTests : GameTest
	{
		/// <summary>
		/// Both codes are matched against item_code in the player's user_item records.
		/// </summary>
		const int Dice = 300001, Item = 404001;

		static UILobby UI => UIManager.Instance.m_UILobby;
		static UILoading Loading => UIManager.Instance.m_UILoading;
		/// <summary>
		/// This is the client's attribute copy held by Player, while
		/// StorageService.LoadRemoteAttData reads the saved server copy, so tests can check both.
		/// </summary>
		static AttributeUnit Funds => Player.Instance.m_RemoteAttData;

		void NewPlayerLogsIn()
		{
			// The click is scripted after a two-second wait, and the player counts as logged in
			// once the stage becomes TeachStage.
			Type("wait 2", "call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.TeachStage));
		}

		// A player past the tutorial, with the emeralds and items given on the server's copy, logs in and waits in the lobby.
		void EnterLobbyWith(int emerald = 0, int items = 1)
		{
			NewPlayerLogsIn();
			UserData saved = StorageService.Instance.LoadRemoteData();
			saved.tutorial_progress = (int)TutorialProgress.TutorialProgressComplete;
			// Single throws unless the save holds exactly one record with the Item code, so the
			// starting stack is overwritten rather than added.
			saved.user_item.Single(i => i.item_code == Item).item_amount = items;
			StorageService.Instance.SaveRemoteData(saved);
			AttributeUnit attributes = StorageService.Instance.LoadRemoteAttData();
			attributes.account_emerald = emerald;
			StorageService.Instance.SaveRemoteAttData(attributes);
			// The edits go to storage only, so a restart is what makes the game load them.
			Restart();
			EnterLobby();
		}

		void GoTo(Action change, LobbyStage.PhaseList phase)
		{
			change();
			// On timeout the message carries the phase actually reached.
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == phase), "phase " + Lobby.m_CurrentPhase);
			// One more second lets the new phase's windows finish opening before the caller
			// touches them.
			Type("wait 1");
		}

		/// <summary>
		/// Passing true includes inactive buttons, so a grid counts products even when its tab is
		/// hidden.
		/// </summary>
		static UIProductButton[] Grid(RectTransform grid) => grid.GetComponentsInChildren<UIProductButton>(true);

		// Clicks a product and confirms the preview it opens, as its buy button does.
		void Buy(int sid)
		{
			UIShopPanel shop = UI.m_UIShopPanel;
			// Single fails unless exactly one button in the whole panel, across all tabs, sells
			// this product.
			shop.GetComponentsInChildren<UIProductButton>(true).Single(b => b.m_ProductData.m_MainProduct.product_sid == sid).CheckPurchaseProduct();
			Type("wait 1");
			// Confirms the most recent window, checking the pro preview list first and only then
			// the pre preview list.
			if (shop.proPreviewWindowList.Count > 0)
				shop.proPreviewWindowList.Last().Confirm();
			else
				shop.prePreviewWindowList.Last().Confirm();
			// Three seconds covers the server round trip and the result message it brings up.
			Type("wait 3");
		}

		// Slides the banana, closes each new or repeated pet's window, then the result window: back to where the pull began.
		List<UIGetCharacterIcon> WatchShow(LobbyStage.PhaseList back)
		{
			// The show must reach GachaShowB before GoToGachashowEndA can skip it.
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.GachaShowB));
			UI.m_UIGachaShow.GoToGachashowEndA();
			UIGetMultipleCharacterWindow results = UI.m_UIGetMultipleCharacterWindow;
			UIGetDupeCharWindow dupe = UI.GetComponentInChildren<UIGetDupeCharWindow>(true);
			// One pet window opens at a time, so each pass waits until one is up or the results
			// window has set Btn, which ends the loop.
			while (!results.m_WindowAnimatorComponent.GetBool("Btn"))
			{
				Assert.True(RunUntil(() => UI.m_UIGetCharacterWindow.m_WindowAnimatorComponent.GetBool("InOut") || dupe.m_WindowAnimatorComponent.GetBool("InOut") || results.m_WindowAnimatorComponent.GetBool("Btn")));
				if (UI.m_UIGetCharacterWindow.m_WindowAnimatorComponent.GetBool("InOut"))
					UI.m_UIGetCharacterWindow.CloseWindow();
				else if (dupe.m_WindowAnimatorComponent.GetBool("InOut"))
					dupe.CloseWindow();
			}
			// Only active icons count, so with one pull the list has one entry and with ten it has
			// ten.
			List<UIGetCharacterIcon> shown = results.m_UIGetCharacterIconAry.Where(i => i.gameObject.activeSelf).ToList();
			results.HideWindow();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == back));
			Type("wait 1");
			return shown;
		}

		// Sends a request the way the game does and runs frames until its answer comes back.
		T Answer<T>(Action<Action<T>> request) where T : class
		{
			// The callback stores the reply, and frames run for up to 5 until it is no longer
			// null, so a request that never answers fails the assert.
			T answer = null;
			request(a => answer = a);
			Assert.True(RunUntil(() => answer != null, 5));
			return answer;
		}

		[Fact]
		public void ShopListsProductsPerTabAndSellsForGoldAndEmerald()
		{
			// Starts with 50 emeralds, enough for the 20-emerald dice product bought below.
			EnterLobbyWith(emerald: 50);
			GoTo(Lobby.ChangePhaseToShopFromMainMenu, LobbyStage.PhaseList.Shop);
			UIShopPanel shop = UI.m_UIShopPanel;

			// The cash emerald grid is empty here because no store SKUs are open in this test.
			Assert.Empty(Grid(shop.m_EmeraldGridRectTransform));
			Assert.Equal(new[] { 1400002, 1400008 }, Grid(shop.m_DiceGridRectTransform).Select(b => b.m_ProductData.m_MainProduct.product_sid));
			Assert.Equal(new[] { 1400003, 1400009 }, Grid(shop.m_ItemGridRectTransform).Select(b => b.m_ProductData.m_MainProduct.product_sid));
			Assert.Equal(1400004, Grid(shop.m_OrbGridRectTransform).Single().m_ProductData.m_MainProduct.product_sid);
			Assert.Equal(1400005, Grid(shop.m_HotGridRectTransform).Single().m_ProductData.m_MainProduct.product_sid);
			shop.SetItemToggle();
			shop.SwitchToItemGrid();
			Assert.True(shop.m_ItemGridRectTransform.gameObject.activeInHierarchy);
			Assert.False(shop.m_DiceGridRectTransform.gameObject.activeInHierarchy);

			// Buying the item product first also plays a one-pet show, which has to be watched
			// back to the Shop phase before the next purchase.
			Buy(1400003);
			Assert.Equal(LanguageParser.GetText("BuySuccess"), Loading.m_CheckMsgTextComponent.text);
			Loading.m_CheckOKButtonComponent.onClick.Invoke();
			Assert.Single(WatchShow(LobbyStage.PhaseList.Shop));
			Buy(1400002);

			Assert.Equal(LanguageParser.GetText("BuySuccess"), Loading.m_CheckMsgTextComponent.text);
			// Emeralds end at 30, which is the starting 50 less the price of 20 that the purchase
			// event reports.
			Assert.Equal(new[] { "900", "30" }, new[] { shop.m_GoldTextComponent.text, shop.m_EmeraldTextComponent.text });
			AttributeUnit saved = StorageService.Instance.LoadRemoteAttData();
			Assert.Equal(new[] { 900, 30 }, new[] { saved.account_gold, saved.account_emerald });
			// The item count is read from the client copy and the dice count from storage, so both
			// sides of the grant are covered.
			Assert.Equal(2, Player.Instance.m_RemoteData.user_item.Single(i => i.item_code == Item).item_amount);
			Assert.Equal(2, StorageService.Instance.LoadRemoteData().user_item.Single(i => i.item_code == Dice).item_amount);
			Assert.Contains("onEvent(LabelClick, Label=Item)", TapDB.Calls);
			Assert.Contains("onEvent(ProductPurchaseWithEmerald, Product=1400002, Price=20)", TapDB.Calls);
		}

		[Fact]
		public void CashProductEndsUnpaidWithNothingGranted()
		{
			EnterLobbyWith();
			// A store with a single emerald SKU makes the cash grid list one product.
			GoogleIAB.OpenStoreForTests(new List<GoogleSkuInfo> { new GoogleSkuInfo(new Dictionary<string, object> { { "productId", "com.magic.arena_emerald_60" } }) });
			try
			{
				GoTo(Lobby.ChangePhaseToShopFromMainMenu, LobbyStage.PhaseList.Shop);
				UIProductButton cash = Grid(UI.m_UIShopPanel.m_EmeraldGridRectTransform).Single();

				cash.CheckPurchaseProduct();
				Type("wait 1");
			}
			finally
			{
				// Closing the store in finally keeps it closed even when an assert above fails.
				GoogleIAB.OpenStoreForTests(null);
			}

			Assert.Equal(LanguageParser.GetText("PurchaseFail"), Loading.m_CheckMsgTextComponent.text);
			// A failed cash purchase leaves emeralds at 0 and records no purchased product on
			// either copy.
			Assert.Equal(0, Funds.account_emerald);
			Assert.Empty(Player.Instance.m_RemoteData.purchased_product);
			Assert.Empty(StorageService.Instance.LoadRemoteData().purchased_product);
		}

		[Fact]
		public void SubscriptionPageShowsWhileOpenSaysNotSubscribedAndSubscribeEndsUnpaid()
		{
			EnterLobbyWith();
			UISubsciptionPanel page = UI.m_UISubsciptionPanel.GetComponent<UISubsciptionPanel>();
			// The subscribe button stays inactive until the page is opened.
			Assert.False(page.subcriptButton.gameObject.activeInHierarchy);
			GoTo(Lobby.ChangePhaseToSubsctiptionFromMainMenu, LobbyStage.PhaseList.Subscription);
			Assert.True(page.animator.GetBool("InOut"));
			Assert.True(page.subcriptButton.gameObject.activeInHierarchy);
			Assert.True(page.subcriptButton.interactable);

			page.subcriptButton.onClick.Invoke();
			Type("wait 1");

			// Clicking subscribe reports failure because no store is open, yet the button stays
			// usable and the small loading spinner is gone.
			Assert.False(SubscriptionService.Instance.IsSubscribed());
			Assert.True(page.subcriptButton.interactable);
			Assert.False(Loading.m_SmallLoadingAnimator.GetBool("InOut"));

			GoTo(page.closeButton.onClick.Invoke, LobbyStage.PhaseList.MainMenu);
			// Closing returns to MainMenu and hides the button again.
			Assert.False(page.subcriptButton.gameObject.activeInHierarchy);
		}

		[Fact]
		public void FirstPaymentTipShowsUntilTheFirstPurchase()
		{
			EnterLobbyWith();
			GoTo(Lobby.ChangePhaseToShopFromMainMenu, LobbyStage.PhaseList.Shop);
			UIFirstPaymentTip tip = UI.m_UIShopPanel.uiFirstPaymentTip;
			Assert.True(tip.gameObject.activeInHierarchy);
			// The tip shows "4" as the rarity it advertises.
			Assert.Equal("4", tip.rarityText.text);

			tip.infoButton.onClick.Invoke();
			Type("wait 1");
			Assert.True(Find<UIFirstPaymentNoticeWindow>().animator.GetBool("InOut"));
			Find<UIFirstPaymentNoticeWindow>().closeButton.onClick.Invoke();
			Type("wait 1");
			// Closing the notice destroys the window, so Find returns null.
			Assert.Null(Find<UIFirstPaymentNoticeWindow>());

			Buy(1400003);
			// The restart shows that the first purchase was saved, which is why the tip is hidden
			// afterwards.
			Restart();
			EnterLobby();
			GoTo(Lobby.ChangePhaseToShopFromMainMenu, LobbyStage.PhaseList.Shop);
			Assert.False(UI.m_UIShopPanel.uiFirstPaymentTip.gameObject.activeSelf);
		}

		[Fact]
		public void LimitedPresentOffersTwoPacksAfterAnEmeraldPullAndEndsUnpaid()
		{
			// Four emeralds fund the single emerald pull that comes before the offer.
			EnterLobbyWith(emerald: 4);
			GoTo(Lobby.ChangePhaseToGachaFromMainMenu, LobbyStage.PhaseList.Gacha);
			UI.m_UIGachaPanel.m_GachaListGrid.GetComponentsInChildren<UIGacha>()[0].StartGacha(1);
			Loading.m_PurchaseMsgEmeraldButtonComponent.onClick.Invoke();
			WatchShow(LobbyStage.PhaseList.Gacha);
			// Opens four pack SKUs, each in a plain and a limit form, before returning to the main
			// menu where the offer appears.
			GoogleIAB.OpenStoreForTests(new[] { "a", "a_limit", "b", "b_limit" }.Select(pack => new GoogleSkuInfo(new Dictionary<string, object> { { "productId", "com.magic.arena_pack_" + pack } })).ToList());
			try
			{
				GoTo(Lobby.ChangePhaseToMainManuFromGacha, LobbyStage.PhaseList.MainMenu);
				UILimitedPresentWindow offer = Find<UILimitedPresentWindow>();
				Assert.Equal(LanguageParser.GetText("Sale_Special_Content_4"), offer.contentText.text);
				// The offer holds two previews, in this order.
				Assert.Equal(new[] { 1400010, 1400011 }, offer.uiPresentPreviewWindows.Select(w => w.productData.m_MainProduct.product_sid));

				offer.uiPresentPreviewWindows[0].Confirm();
				Type("wait 1");
			}
			finally
			{
				GoogleIAB.OpenStoreForTests(null);
			}

			Assert.Equal(LanguageParser.GetText("PurchaseFail"), Loading.m_CheckMsgTextComponent.text);
			// Confirming the first pack ends in PurchaseFail and saves no purchase.
			Assert.Empty(StorageService.Instance.LoadRemoteData().purchased_product);
		}

		[Fact]
		public void GachaListsMachinesAndShowsWhatPullsGive()
		{
			EnterLobbyWith(emerald: 40);
			GoTo(Lobby.ChangePhaseToGachaFromMainMenu, LobbyStage.PhaseList.Gacha);
			UIGacha[] machines = UI.m_UIGachaPanel.m_GachaListGrid.GetComponentsInChildren<UIGacha>();
			// Machines are listed in this order, with the emerald machine first.
			Assert.Equal(new[] { 100001, 200001 }, machines.Select(m => m.m_GachaData.machine_code));
			Assert.Equal(LanguageParser.GetText("Gacha_Emerald"), machines[0].GachaNameTextComponent.text);
			// Each pet record counts as one plus its cumulative_number, so every pull adds exactly
			// one whether the pet is new or repeated.
			int pets = Player.Instance.m_RemoteData.user_pet.Sum(p => p.cumulative_number + 1);

			machines[1].StartGacha(1);
			Assert.Equal(LanguageParser.GetText("Capsule_once"), Loading.m_PurchaseMsgTextComponent.text);
			Loading.m_PurchaseMsgGoldButtonComponent.onClick.Invoke();
			Assert.Single(WatchShow(LobbyStage.PhaseList.Gacha));
			// The grid is read again after the show because the earlier array may no longer hold
			// the current buttons.
			UI.m_UIGachaPanel.m_GachaListGrid.GetComponentsInChildren<UIGacha>()[0].StartGacha(10);
			Loading.m_PurchaseMsgEmeraldButtonComponent.onClick.Invoke();
			Assert.Equal(10, WatchShow(LobbyStage.PhaseList.Gacha).Count);

			// One gold pull and ten emerald pulls add 11.
			Assert.Equal(pets + 11, Player.Instance.m_RemoteData.user_pet.Sum(p => p.cumulative_number + 1));
			// The ten-pull spends all 40 emeralds, which is why the single emerald pull below
			// fails.
			Assert.Equal(new[] { 900, 0 }, new[] { Funds.account_gold, Funds.account_emerald });
			Assert.Equal("900", UI.m_UIGachaPanel.m_GoldTextComponent.text);
			Assert.Contains("onEvent(Gacha, Type=Emerald10)", TapDB.Calls);
			UI.m_UIGachaPanel.m_GachaListGrid.GetComponentsInChildren<UIGacha>()[0].StartGacha(1);
			Loading.m_PurchaseMsgEmeraldButtonComponent.onClick.Invoke();
			Assert.Equal(LanguageParser.GetText("NotenoughEmerald"), Loading.m_CheckMsgTextComponent.text);
			// A refused pull keeps the player on the Gacha phase.
			Assert.Equal(LobbyStage.PhaseList.Gacha, Lobby.m_CurrentPhase);
		}

		[Fact]
		public void TooFewEmeraldsOrAFullStackRefusesThePurchase()
		{
			// Ten emeralds are short of the dice product's 20, and 99 items is a full stack in
			// this test.
			EnterLobbyWith(emerald: 10, items: 99);
			GoTo(Lobby.ChangePhaseToShopFromMainMenu, LobbyStage.PhaseList.Shop);

			Buy(1400002);
			Assert.Equal(LanguageParser.GetText("NotenoughEmerald"), Loading.m_CheckMsgTextComponent.text);
			Buy(1400003);
			Assert.Equal(LanguageParser.GetText("ShopItemMax"), Loading.m_CheckMsgTextComponent.text);

			UserData saved = StorageService.Instance.LoadRemoteData();
			Assert.Empty(saved.purchased_product);
			// Neither refusal changes the saved stacks or records a purchase.
			Assert.Equal(1, saved.user_item.Single(i => i.item_code == Dice).item_amount);
			Assert.Equal(99, saved.user_item.Single(i => i.item_code == Item).item_amount);
		}

		[Fact]
		public void ShopListCountsLimitedProductsAlreadyBought()
		{
			EnterLobbyWith(emerald: 30);
			SocketNetManager net = SocketNetManager.Instance;
			// Each call asks the server for the shop list again and reads the limit count of
			// product 1400005.
			Func<int> limit = () => Answer<ProductListRes>(a => net.RequestShopData(a)).product.Single(p => p.product_sid == 1400005).limit_number;

			Assert.Equal(1, limit());
			// A purchase answered with status 1 counts against that product's limit.
			Assert.Equal(1, Answer<ProductPurchaseRes>(a => net.RequestPurchaseProduct(1400005, null, null, a)).status_code);
			GashaponMachine gold = Answer<GashaponMachineListRes>(a => net.RequestGachaList(a)).gashapon_machine.Single(m => m.machine_code == 200001);
			// A gold pull runs between the purchase and the recount, so the test shows the lowered
			// count is still there after an unrelated request.
			Answer<GashaponResponses>(a => net.RequestGacha(gold, 1, (machine, answer) => a(answer)));
			Assert.Equal(0, limit());
		}

		[Fact]
		public void BeginnerMachineIsListedUntilItsTutorialPull()
		{
			// No tutorial skip here: the beginner machine is only listed while the tutorial is
			// unfinished.
			NewPlayerLogsIn();
			SocketNetManager net = SocketNetManager.Instance;
			GashaponMachine beginner = Answer<GashaponMachineListRes>(a => net.RequestGachaList(a)).gashapon_machine[0];

			GashaponResponses pull = null;
			// Machine and answer come through a two-argument callback, so this request is awaited
			// by hand rather than with Answer.
			net.RequestGacha(beginner, 1, (machine, answer) => pull = answer);
			Assert.True(RunUntil(() => pull != null, 5));

			Assert.Equal(300001, beginner.machine_code);
			Assert.Equal(0, beginner.machine_pay_amount);
			Assert.Equal((int)TutorialProgress.TutorialProgressComplete, StorageService.Instance.LoadRemoteData().tutorial_progress);
			// Once the free pull completes the tutorial, the machine is no longer in the list.
			Assert.DoesNotContain(Answer<GashaponMachineListRes>(a => net.RequestGachaList(a)).gashapon_machine, m => m.machine_code == 300001);
		}
	}
}
