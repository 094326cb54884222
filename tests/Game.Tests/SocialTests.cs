/*
 * Covers mail, leaderboards, community, missions and coin tree pots, first through the lobby UI
 * and then through raw server requests sent with Ask. xUnit builds a fresh instance for each test,
 * so every test starts from a new player whose tutorial has already been skipped. The static
 * helpers at the end build request packets for the server-side tests. Attributes reads the
 * server's attribute copy back so those tests can check what a request really changed.
 */
using System;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using UnityEngine;
using Packet;
using Xunit;

namespace Game.Tests
{
	// Mail, leaderboard, community, missions, coin tree.
	public class SocialTests : GameTest
	{
		public SocialTests()
		{
			// The two-second wait comes before NewPlayer and SkipTutorial, as in the other test
			// classes.
			Type("wait 2");
			NewPlayer();
			SkipTutorial();
		}


		static UIMail[] GiftRows(UIMailWindow window)
		{
			// Without the includeInactive flag only visible rows are counted, so a received gift
			// drops out of the count.
			return window.m_GiftMailGrid.GetComponentsInChildren<UIMail>();
		}

		[Fact]
		public void MailboxListsTwoGiftsReceivesOneThenTheRest()
		{
			EnterLobby();
			Lobby.ChangePhaseToMailFromMainMenu();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Mail));
			UIMailWindow window = UIManager.Instance.m_UILobby.m_UIMailWindow;
			Assert.True(RunUntil(() => GiftRows(window).Length == 2));
			// Counting inactive rows too shows that the two visible rows are all the mail there
			// is.
			Assert.Equal(2, window.GetComponentsInChildren<UIMail>(true).Length);

			GiftRows(window)[0].GetMailAttchment();
			Assert.True(RunUntil(() => GiftRows(window).Length == 1));
			// After only the first gift the main panel shows 1500 gold, so the UI updates per
			// gift.
			Assert.Equal("1500", UIManager.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text);
			window.HandleAllGiftMail();
			Assert.True(RunUntil(() => GiftRows(window).Length == 0));
			window.GoToMainMenu();

			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));
			Assert.False(window.rcvAllGiftBtn.gameObject.activeInHierarchy);
			// Taking the rest gives 50 emeralds, and the client's mail list ends empty.
			Assert.Equal(50, Player.Instance.emerald);
			Assert.Empty(DataCenter.Instance.m_Data.m_MailDataList);
		}

		[Fact]
		public void EachLeaderboardShowsThePlayer()
		{
			EnterLobby();
			Lobby.ChangePhaseToRankFromMainMenu();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Rank));
			UIRankPanel panel = UIManager.Instance.m_UILobby.m_UIRankPanel;
			// Each row becomes "name place", and only active rows count.
			Func<string[]> rows = () => panel.leaderboard.content.GetComponentsInChildren<UIIconRank>().Select(r => r.Name + " " + r.Place).ToArray();
			Assert.True(RunUntil(() => rows().Length > 0));

			string[] weekly = rows();
			// The mine range is turned on as a Toggle and then passed to changeRangeType, which
			// mirrors what a UI click does.
			GameObject mine = panel.transform.Find("mineRangeTypeController").gameObject;
			mine.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			panel.changeRangeType(mine);
			string[] mineWeekly = rows();
			panel.clickOnWorkCycleRankTab(false);
			panel.clickOnWorldIntegralRankTab(true);
			string[] mineTotal = rows();
			panel.clickOnWorldIntegralRankTab(false);
			panel.clickOnFriendRankTab(true);

			// The world weekly board has six rows with the player in last place, and the mine
			// range puts the player first.
			Assert.Equal(6, weekly.Length);
			Assert.Equal("KeyMan 6", weekly.Last());
			Assert.Equal("KeyMan 6", mineWeekly[0]);
			// Mine weekly and mine total match row for row.
			Assert.Equal(mineWeekly, mineTotal);
			// On the friend board the player ranks 1.
			Assert.Contains("KeyMan 1", rows());
		}

		[Fact]
		public void CommunityOpensAfterTheFacebookBind()
		{
			EnterLobby();
			Lobby.ChangePhaseToCommunityFromMainMenu();
			// The first visit asks for a bind, and confirming it binds the account.
			Type("wait 1", "click CheckOKButtonComponent", "wait 1");
			Assert.True(Player.Instance.m_LocalData.m_IsBind);
			// A second confirm returns to the title screen, so the lobby has to be entered again.
			Type("click CheckOKButtonComponent");
			Assert.True(RunUntil(() => Find<UITitlePanel>() != null));
			Type("wait 1");
			EnterLobby();

			Lobby.ChangePhaseToCommunityFromMainMenu();

			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Community));
			UICommunityPanel panel = UIManager.Instance.m_UILobby.m_UICommunityPanel;
			// Nothing has been sent yet, so the gold count shows 0 of 5, and the emerald button is
			// shown but disabled.
			Assert.Equal("0/5", panel.sendGoldButtonCountTextComponent.text);
			Assert.True(panel.m_ReceiveEmeraldButtonComponent.gameObject.activeSelf);
			Assert.False(panel.m_ReceiveEmeraldButtonComponent.interactable);
			// The log must have no error lines from this flow.
			Assert.DoesNotContain("error:", Output.ToString());
		}

		[Fact]
		public void MissionsShowProgressAndAFinishedOnePays()
		{
			EnterLobby();
			UIPlayerDataWindow window = UIManager.Instance.m_UILobby.m_UIPlayerDataWindow;
			// The mission grid stays inactive until the player data window is shown.
			Assert.False(window.m_MissionGrid.activeInHierarchy);
			Type("call UIPlayerDataWindow.ShowWindow");
			Func<string[]> rows = () => window.m_MissionGrid.GetComponentsInChildren<UIMissionBar>().Select(b => b.transform.Find("achieve").GetComponent<UnityEngine.UI.Text>().text).ToArray();
			Assert.True(RunUntil(() => rows().Length == 3));
			// Three missions are listed, and only the first, at 1/1, is finished.
			Assert.Equal(new[] { "1/1", "4/6", "0/10" }, rows());
			Assert.Equal("1", window.playedDaysTextComponent.text);

			// Claiming removes the finished row and pays gold, bringing it to 1100.
			Type("click btnForReward");

			Assert.True(RunUntil(() => rows().Length == 2));
			Assert.Equal(new[] { "4/6", "0/10" }, rows());
			Assert.Equal(1100, Player.Instance.gold);
			Assert.Equal("1100", UIManager.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text);

			Type("call UIPlayerDataWindow.HideWindow", "wait 1");
			Assert.False(window.m_MissionGrid.activeInHierarchy);
		}

		[Fact]
		public void RipePotPaysGoldAndALockedPotLeadsToTheShop()
		{
			EnterLobby();
			FingerTouchPlane pot = UIManager.Instance.m_UILobby.CoinTree1Btn;
			// The tap only counts once the pot's timer is off and its farm data has loaded.
			Assert.True(RunUntil(() => pot.enableTimer == false && DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.one] != null));

			Type("tap CoinTree1Btn", "wait 1");

			Assert.NotEqual(LanguageParser.GetText("Unlockflowerpot"), UIManager.Instance.m_UILoading.m_CheckMsgTextComponent.text);
			Assert.Equal(1100, Player.Instance.gold);
			Assert.Equal("+100", pot.TextCoin.text);
			Assert.True(pot.enableTimer);
			// The harvest restarts an eight-hour timer, and the range allows for time that has
			// passed since.
			Assert.InRange((DataCenter.Instance.m_Data.m_FarmData[UICoinTree.TreeID.one].targetDate - DateTime.UtcNow).TotalHours, 7.9, 8.0);

			Type("tap CoinTree2Btn", "wait 1");
			Assert.Equal(LanguageParser.GetText("Unlockflowerpot"), UIManager.Instance.m_UILoading.m_CheckMsgTextComponent.text);
			Type("click CheckOKButtonComponent");
			// Confirming the locked-pot message sets the shop index to 6 before the phase changes
			// to Shop.
			Assert.Equal(6, StageManager.Instance.m_ShopIndex);
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Shop));
			Assert.DoesNotContain("error:", Output.ToString());
		}

		[Fact]
		public void MailTakenAgainAMissionClaimedTwiceAndAnUnripePotAreRefused()
		{
			// Gets the first message's sid for a new player, then acts on it once with action 2,
			// claims mission 1 and harvests pot one, so each later request repeats something
			// already done.
			long mail = Ask<MessageListRes>(PacketType.MessageList, new MessageList { user_access_id = "1" }).message[0].message_sid;
			Ask<MessageActionRes>(PacketType.MessageAction, Action(2, mail));
			Ask<MissionExecutionRes>(PacketType.MissionExecution, new MissionExecution { account_sid = 1, mission_id = 1 });
			// The claim also sends the attributes it changed.
			Reply<UpdateAttributeUnit>();
			Harvest(UICoinTree.TreeID.one);

			// Repeating each request after it has succeeded gives the refusals compared below.
			MessageActionRes again = Ask<MessageActionRes>(PacketType.MessageAction, Action(2, mail));
			MissionExecutionRes twice = Ask<MissionExecutionRes>(PacketType.MissionExecution, new MissionExecution { account_sid = 1, mission_id = 1 });
			FarmingRes unripe = Harvest(UICoinTree.TreeID.one);

			// Taking mail again answers -43, while a second mission claim and an unripe harvest
			// both answer 0.
			Assert.Equal(new[] { -43, 0, 0 }, new[] { again.status_code, twice.status_code, unripe.status_code });
		}

		[Fact]
		public void SendingGoldStopsAtThePresentLimit()
		{
			MessageSendRes three = Ask<MessageSendRes>(PacketType.MessageSend, Gifts(3));
			MessageSendRes threeMore = Ask<MessageSendRes>(PacketType.MessageSend, Gifts(3));

			// Three gifts go through, while a second batch of three is refused as a whole, leaving
			// present_amount at 3.
			Assert.Equal(1, three.status_code);
			Assert.Equal(0, threeMore.status_code);
			Assert.Equal(3, Attributes().present_amount);
		}

		[Fact]
		public void InviteRewardPaysEachFriendOnceUpToTheLimit()
		{
			FriendInvitedClaimRewardResponses two = Ask<FriendInvitedClaimRewardResponses>(PacketType.FriendInvitedClaimRewardRequest, Invited("a", "b"));
			FriendInvitedClaimRewardResponses again = Ask<FriendInvitedClaimRewardResponses>(PacketType.FriendInvitedClaimRewardRequest, Invited("b"));
			FriendInvitedClaimRewardResponses pastLimit = Ask<FriendInvitedClaimRewardResponses>(PacketType.FriendInvitedClaimRewardRequest, Invited("c", "d", "e", "f"));

			// Friends a and b pay, b again is refused, and a batch of four new friends is refused
			// whole.
			Assert.Equal(new[] { 1, 0, 0 }, new[] { two.status_code, again.status_code, pastLimit.status_code });
			// The two accepted friends bring 20 emeralds in total, and the server counts two
			// invites.
			Assert.Equal(20, Attributes().account_emerald);
			Assert.Equal(2, Ask<TakeFriendClaimRewardResponses>(PacketType.TakeFriendClaimRewardRequest, new TakeFriendClaimRewardRequest { user_sid = 1 }).invited_number);
		}

		static FriendInvitedClaimRewardRequest Invited(params string[] friends)
		{
			FriendInvitedClaimRewardRequest request = new FriendInvitedClaimRewardRequest { user_sid = 1 };
			// Each friend uses its id as its name, and the other string fields are set to empty.
			request.friend_data.AddRange(friends.Select(f => new UserFriend { friend_access_id = f, compose_key = "", user_access_id = "", friend_name = f }));
			return request;
		}

		static MessageAction Action(int action, params long[] sids)
		{
			MessageAction request = new MessageAction { message_action = action };
			// Any number of sids can be passed, and they all go into one request.
			request.message_sid.AddRange(sids);
			return request;
		}

		static MessageSend Gifts(int friends)
		{
			MessageSend request = new MessageSend();
			for (int i = 0; i < friends; i++)
				request.message.Add(new message { reciver_access_id = "friend" + i, content = "100Gold", item_type = 2, item_amount = 100, sender_access_id = "" });
			return request;
		}

		static FarmingRes Harvest(UICoinTree.TreeID tree)
		{
			FarmingHarvestRequest request = new FarmingHarvestRequest { user_sid = 1 };
			// The field code is the tree id cast to int, and Single requires the server to answer
			// with exactly one result.
			request.farming_request.Add(new FarmingReq { field_code = (int)tree, fruit_status = 1 });
			return Ask<FarmingHarvestResponses>(PacketType.FarmingHarvestRequest, request).farming_responses.Single();
		}

		static AttributeUnit Attributes()
		{
			// Asks for attribute data only and returns the server's copy.
			return Ask<ReplyUserAttributeUnit>(PacketType.UserAskGameData, new UserAskGameData { ask_type = (int)PlayerDataType.Attribute, header_base = new HeaderBase() }).user_attribute;
		}
	}
}
