/*
 * Runs a fully booted game through lobby scenarios. The private EnterLobby overload saves a server
 * profile at a chosen tutorial step, presses Start through the base helper and waits until the
 * main menu is reached. Each test then sends host commands (click, call, tap, key, wait) and
 * checks on-screen texts looked up by object name, the lobby phase, the player and audio
 * singletons, and the profile the storage service saved. xUnit makes a new class instance for each
 * test, so each test boots with its own empty save folder.
 */
using System.Collections.Generic;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using Assets.OO.Scripts.RemoteConfig;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The lobby's main menu and its pages, the lobby tutorials, options and the way back to the title.
	public class LobbyTests : GameTest
	{

		// A player whose server profile is at the given tutorial step logs in and reaches the main menu.
		void EnterLobby(TutorialProgress progress)
		{
			// Lets the booted game reach the title before the profile is written and Start is
			// pressed.
			Type("wait 2");
			// DeepClone gives a copy, so setting the step below leaves the loaded
			// PlayerInitialData's remoteData unchanged.
			Packet.UserData profile = Resources.Load<PlayerInitialData>("PlayerData/000000003").remoteData.DeepClone();
			profile.tutorial_progress = (int)progress;
			// Initial returns the storage service, so the save chains on; the login below then
			// reads this profile.
			StorageService.Instance.Initial(SocketNetManager.Instance).SaveRemoteData(profile);
			EnterLobby();
			// Gives the windows that open over the menu time to appear before the tests click
			// them.
			Type("wait 2");
		}

		static string TextOf(string name)
		{
			// Takes the first object with that name; a missing object or Text makes the test fail
			// with an exception.
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		[Fact]
		public void MainMenuShowsThePlayerAndARankRoundTripReturnsToIt()
		{
			EnterLobby(TutorialProgress.TutorialProgressComplete);
			Assert.Equal(Player.Instance.GetPlayerName(), TextOf("PlayerName"));
			Assert.Equal(Player.Instance.m_RemoteAttData.account_gold.ToString(), TextOf("GoldTextComponent"));
			// The emerald label shows the sum of the account and official emeralds, for example 3
			// and 2 shown as 5.
			Assert.Equal((Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald).ToString(), TextOf("EmeraldTextComponent"));
			// The loading layer's windows and the pet and hero info windows are closed over the menu: none of their buttons or texts is on screen.
			UILobby lobby = UIManager.Instance.m_UILobby;
			foreach (Component closed in new Component[] { UIManager.Instance.m_UILoading, lobby.m_UIHeroRoleDataPanel, lobby.m_UIMonsterRoleDataPanel })
			{
				Assert.Empty(closed.GetComponentsInChildren<Button>());
				Assert.DoesNotContain(closed.GetComponentsInChildren<Text>(), t => !string.IsNullOrEmpty(t.text));
			}

			// The how-to-play window that opens on entry is closed first, then the rank button's
			// handler is called directly and four seconds pass for the page change.
			Type("click WD_HowToPlay(Clone)/closeButton", "call UIMainPage.RankButtonPressUp 0,0 0,0 true", "wait 4");
			Assert.Equal(LobbyStage.PhaseList.Rank, Lobby.m_CurrentPhase);
			Assert.True(Find<UIRankPanel>().gameObject.activeInHierarchy);
			Assert.False(Find<UIMainPage>().gameObject.activeInHierarchy);

			Type("call UIRankPanel.GoToMainMenu", "wait 4");
			Assert.Equal(LobbyStage.PhaseList.MainMenu, Lobby.m_CurrentPhase);
			Assert.True(Find<UIMainPage>().gameObject.activeInHierarchy);
			// No exception was recorded by the engine during the whole round trip.
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void OptionsSwitchSoundLanguageAndIDThenEscapeGoesBackToTheTitle()
		{
			EnterLobby(TutorialProgress.TutorialProgressComplete);
			Type("click WD_HowToPlay(Clone)/closeButton", "call UIMainPage.OptionButtonPressUp 0,0 0,0 true", "wait 2",
				"call UILobbyOption.SoundOff", "call ChineseTraditional/UILanguageButton.SwitchLanguage");
			Assert.False(Player.Instance.m_LocalData.m_IsSoundOn);
			Assert.False(AudioManager.Instance.IsSoundON());
			// The label now comes from the switched language table, and the next check proves that
			// it changed from the English text.
			Assert.Equal(LanguageParser.GetText("LobbyShop"), TextOf("ShopLabel"));
			Assert.NotEqual("Shop", TextOf("ShopLabel"));

			// Picks another server and ID, closes the options, and then Escape on the bare menu
			// brings up the leave question.
			Type("call UIServerSelect.SetServer 0", "call UIServerSelect.SetID 1", "call UILobbyOption.HidePanel", "wait 2", "key Escape", "wait 1");
			Assert.Equal(LanguageParser.GetText("StatusCode-19"), TextOf("CheckMsgTextComponent"));

			Type("click CheckYesButtonComponent", "wait 5");
			// Answering yes leaves the lobby: no stage is current and the title panel exists
			// again.
			Assert.Equal(StageManager.StageList.None, StageManager.Instance.m_CurrentStage);
			Assert.NotNull(Find<UITitlePanel>());

			// The other server and ID is another player: a new one, sent to the tutorial battle.
			Type("call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.TeachStage));
			// The other server and ID hold no saved profile, so a fresh one with tutorial step 0
			// is saved.
			Assert.Equal(0, StorageService.Instance.LoadRemoteData().tutorial_progress);
		}

		[Fact]
		public void CoinTreeTutorialStepAdvancesAndIsSaved()
		{
			EnterLobby(TutorialProgress.TutorialProgressCoinTree);
			Assert.Equal(UIManager.Instance.m_UILoading.GetTeachText("LobbyTeachMessage12"), UIManager.Instance.m_UILobby.m_UITeachPanel.m_KeyManMsgText.text);

			// The two taps step through the teacher's messages, and clicking Hole completes the
			// coin tree step.
			Type("wait 1", "tap UILobby", "wait 4", "tap UILobby", "wait 2", "click Hole", "wait 3");
			Assert.Equal(TutorialProgress.TutorialProgressVersus, Player.Instance.m_TutorialProgress);
			// The step must advance both in the player's memory and in the profile the server
			// stored.
			Assert.Equal((int)TutorialProgress.TutorialProgressVersus, StorageService.Instance.LoadRemoteData().tutorial_progress);
		}

		[Fact]
		public void MainMenuButtonsAreIgnoredOutsideTheMainMenu()
		{
			EnterLobby(TutorialProgress.TutorialProgressComplete);
			Type("click WD_HowToPlay(Clone)/closeButton", "call UIMainPage.OptionButtonPressUp 0,0 0,0 true", "wait 2",
				"call UIMainPage.ShopButtonPressUp 0,0 0,0 true", "call UIMainPage.TeamButtonPressUp 0,0 0,0 true", "wait 4");
			// The shop and team handlers are called while the options page is open and change
			// nothing, so the phase stays Option.
			Assert.Equal(LobbyStage.PhaseList.Option, Lobby.m_CurrentPhase);
		}

		[Fact]
		public void EscapeClosesAShownQuestionBeforeOfferingToLeave()
		{
			EnterLobby(TutorialProgress.TutorialProgressComplete);
			Type("click WD_HowToPlay(Clone)/closeButton", "call UIMainPage.CommunityButtonPressUp 0,0 0,0 true", "wait 2");
			// The community button shows the no-Facebook question rather than opening a page.
			Assert.Equal(LanguageParser.GetText("NoFBMessage"), TextOf("CheckMsgTextComponent"));

			Type("key Escape", "wait 1");
			Assert.False(UIManager.Instance.m_UILoading.IsShowCheckWindow);
			// The first Escape only closes the question; the lobby stays on the main menu instead
			// of offering to leave.
			Assert.Equal(LobbyStage.PhaseList.MainMenu, Lobby.m_CurrentPhase);

			// Escape closes a shown message and runs its action once.
			UILoading loading = UIManager.Instance.m_UILoading;
			int closed = 0;
			loading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () => closed++, null);
			// The two-second wait lets the message finish opening before Escape reaches it.
			Type("wait 2", "key Escape", "wait 1");
			Assert.Equal(1, closed);
			// A message closed while it still opens closes on the next try.
			loading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
			loading.CloseMsgWindow();
			Type("wait 2");
			loading.CloseMsgWindow();
			Type("wait 1");
			Assert.False(loading.IsShowMsgWindow);

			Type("key Escape", "wait 1");
			// With no question or message left on screen, Escape now offers to leave.
			Assert.Equal(LanguageParser.GetText("StatusCode-19"), TextOf("CheckMsgTextComponent"));
		}

		// A main-menu page click reaches the analytics stand-ins, and the shop shows the remote config's value.
		[Fact]
		public void ShopClickIsSentToAnalyticsAndTheTipShowsTheRemoteRarity()
		{
			EnterLobby(TutorialProgress.TutorialProgressComplete);
			FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { ConfigKeys.FirstPaymentRewardRarity.ToString(), 5 } });
			// Clearing both logs leaves only the events from this click for the checks below.
			FirebaseAnalytics.LoggedEvents.Clear();
			TapDB.Calls.Clear();

			Type("click WD_HowToPlay(Clone)/closeButton", "call UIMainPage.ShopButtonPressUp 0,0 0,0 true", "wait 3");

			Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.StartsWith("OnGoToPageClicked") && e.EndsWith("Shop"));
			Assert.Contains("onEvent(MainClick, Page=Shop)", TapDB.Calls);
			// The tip reads the rarity from the remote config default set above, so 5 is shown as
			// "5".
			Assert.Equal("5", UIManager.Instance.m_UILobby.m_UIShopPanel.uiFirstPaymentTip.rarityText.text);
		}
	}
}
