using System.Linq;
using Packet;
using Xunit;

namespace Game.Tests
{
	// Jobs 6 and 8 on the offline server's side: story stage clearance, versus quick battle against an AI team.
	public class StoryServerTests : GameTest
	{
		const int Stage1 = 1101001, Stage2 = 1101002;

		public StoryServerTests()
		{
			Type("wait 2");
			NewPlayer();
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

		ReplySingleStageRewardClearance Clear(int stage, int score)
		{
			AskSingleStageRewardClearance request = new AskSingleStageRewardClearance { stage_id = stage, stage_score = score };
			request.use_item_data.Add(new UserItem { item_code = 300001, item_amount = 1 });
			return Ask<ReplySingleStageRewardClearance>(PacketType.AskSingleStageRewardClearance, request);
		}
	}
}
