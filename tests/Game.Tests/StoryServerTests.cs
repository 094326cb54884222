using System;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer;
using Packet;
using Xunit;

namespace Game.Tests
{
	// Jobs 6-8 on the offline server's side: story stage clearance, bonus stage, versus quick battle against an AI team.
	public class StoryServerTests : GameTest
	{
		const int Stage1 = 1101001, Stage2 = 1101002;

		readonly AttributeUnit m_LoggedIn;

		public StoryServerTests()
		{
			Type("wait 2");
			m_LoggedIn = Ask<UserLoginRes>(PacketType.UserLogin, new UserLogin { user_access_token = "", user_access_id = "", user_sns_nickname = "" }).attribute_data;
		}

		[Fact]
		public void WonStageSavesItsScoreGivesStarsAndRewardsAndOpensTheNextStage()
		{
			ReplySingleStageList worlds = Ask<ReplySingleStageList>(PacketType.AskSingleStageListReq, new AskSingleStageListReq());
			Assert.Equal("01", worlds.stage_list[0].ToString().Substring(2, 2));
			Assert.Equal(-44, Ask<CheckSingleStageRes>(PacketType.CheckSingleStageReq, new CheckSingleStageReq { stage_id = Stage2 }).status_code);

			ReplySingleStageRewardClearance lost = Clear(Stage1, 0);
			ReplySingleStageRewardClearance won = Clear(Stage1, 12000);

			Assert.Equal(0, lost.start_number);
			Assert.Empty(lost.stage_reward);
			Assert.Equal(2, won.start_number);
			Assert.Equal(600000, won.stage_reward.Single().reward_code);
			Assert.Equal(1100, won.attribute_data.account_gold);
			MapStage saved = Ask<ReplyUserMapStageData>(PacketType.UserAskGameData, new UserAskGameData { ask_type = (int)PlayerDataType.Map, header_base = new HeaderBase() }).map_stage.Single();
			Assert.Equal(new[] { Stage1, 12000 }, new[] { saved.map_id, saved.map_score });
			Assert.Equal(1, Ask<CheckSingleStageRes>(PacketType.CheckSingleStageReq, new CheckSingleStageReq { stage_id = Stage2 }).status_code);
		}

		[Fact]
		public void QuickBattleMeetsAnAITeamAndItsResultMovesGoldAndRank()
		{
			Assert.Equal(100, Ask<ReplyQuickRankTariffList>(PacketType.AskQuickRankTariffListReq, new AskQuickRankTariffListReq()).tariff_list[0].tickets);

			QuickBattleRes room = Ask<QuickBattleRes>(PacketType.QuickBattle, new QuickBattle { player_name = "", sns_id = "-", team_data = new team() });
			QuickBattleStart start = Ask<QuickBattleStart>(PacketType.AskQuickBattleTeam, new AskQuickBattleTeam { room_id = room.room_id });
			UpdateUserWorldScoreRes lost = Ask<UpdateUserWorldScoreRes>(PacketType.UpdateUserWorldScore, new UpdateUserWorldScore { battle_status = 0 });
			Ask<QuickBattleStart>(PacketType.AskQuickBattleTeam, new AskQuickBattleTeam { room_id = room.room_id });
			Ask<UpdateUserWorldScoreRes>(PacketType.UpdateUserWorldScore, new UpdateUserWorldScore { battle_status = 2 });
			Ask<QuickBattleStart>(PacketType.AskQuickBattleTeam, new AskQuickBattleTeam { room_id = room.room_id });
			UpdateUserWorldScoreRes won = Ask<UpdateUserWorldScoreRes>(PacketType.UpdateUserWorldScore, new UpdateUserWorldScore { battle_status = 2 });

			Assert.Equal(1, room.status_code);
			Assert.Equal(new[] { 2, room.room_id, 900 }, new[] { start.status_code, start.room_id, start.attribute_data.account_gold });
			Assert.Equal(4, start.team_data.pet_list.Count);
			Assert.Equal(900, lost.attribute_data.account_gold);
			Assert.Equal(1100, won.attribute_data.account_gold);
			Assert.Equal(2, won.attribute_data.battle_rank);
			Assert.Equal(new[] { 1, 2 }, new[] { won.rank_up_message.Single().origin_rank, won.rank_up_message.Single().rank });
			Assert.Equal(new[] { 3, 2 }, new[] { won.rank_data.total_timers, won.rank_data.win_timers });
		}

		[Fact]
		public void QuickBattleIsRefusedWhenGoldIsBelowTheStake()
		{
			Find<Assets.OO.Scripts.Network.VirtualServer.Models.PlayerData>().GetLastRemoteAttData().account_gold = 99;

			QuickBattleRes refused = Ask<QuickBattleRes>(PacketType.QuickBattle, new QuickBattle { player_name = "", sns_id = "-", team_data = new team() });

			Assert.NotEqual(1, refused.status_code);
			Assert.Equal(99, refused.attribute_data.account_gold);
		}

		[Fact]
		public void BonusStageStartsAndPaysTheEggsTaken()
		{
			StartBonusStageRes start = Ask<StartBonusStageRes>(PacketType.StartBonusStage, new StartBonusStage());
			ClearBonusStage clear = new ClearBonusStage { bonus_stage_id = start.stage_info.bonus_stage_id };
			clear.rewards_list.Add(new UserReward { reward_type = 1, reward_code = 404001, reward_amount = 1 });
			clear.rewards_list.Add(new UserReward { reward_type = 16, reward_code = 700000, reward_amount = 1 });

			ClearBonusStageRes cleared = Ask<ClearBonusStageRes>(PacketType.ClearBonusStage, clear);

			Assert.Equal(1, start.status_code);
			Assert.Equal(1, cleared.status_code);
			Assert.Equal(2, cleared.rewards_list.Count);
			Assert.Equal(m_LoggedIn.account_emerald + 1, cleared.new_attribute_data.account_emerald);
			Assert.Equal(2, Ask<ReplyUserItemData>(PacketType.UserAskGameData, new UserAskGameData { ask_type = (int)PlayerDataType.Prop, header_base = new HeaderBase() }).user_item.Single(i => i.item_code == 404001).item_amount);
		}

		ReplySingleStageRewardClearance Clear(int stage, int score)
		{
			AskSingleStageRewardClearance request = new AskSingleStageRewardClearance { stage_id = stage, stage_score = score };
			request.use_item_data.Add(new UserItem { item_code = 300001, item_amount = 1 });
			return Ask<ReplySingleStageRewardClearance>(PacketType.AskSingleStageRewardClearance, request);
		}

		// Frames a request as SocketNetManager does; reads the answer as TeldatiaAPIDecode.SetupPacket does.
		static T Ask<T>(PacketType type, object request)
		{
			byte[] id = BitConverter.GetBytes((int)type);
			Array.Reverse(id);
			byte[] data = id.Concat(ProtoLoader.serializeProtoObject(request)).ToArray();
			byte[] size = BitConverter.GetBytes((short)data.Length);
			Array.Reverse(size);
			VirtualServer.Instance.ReceivePacket(size.Concat(data).ToArray());

			byte[] reply = SocketNetManager.Instance.m_PacketByteQueue.Dequeue();
			Assert.Equal(reply.Length - 2, (reply[0] << 8) | reply[1]);
			Assert.Equal(typeof(T).Name, ((PacketType)((reply[2] << 24) | (reply[3] << 16) | (reply[4] << 8) | reply[5])).ToString());
			return ProtoLoader.deserializeProtoObject<T>(reply.Skip(6).ToArray());
		}
	}
}
