/*
 * Checks two server refusals by sending story and quick-battle requests straight to the offline
 * server and reading the status code and attributes each answer carries.
 */
using Packet;
using Xunit;

namespace Game.Tests
{
	// What the offline server refuses of story stages and versus quick battles.
	public class StoryServerTests : GameTest
	{
		const int Stage2 = 1101002;

		public StoryServerTests()
		{
			Type("wait 2");
			NewPlayer();
		}

		[Fact]
		public void AStageNotYetOpenAndAQuickBattleAboveTheGoldAreRefused()
		{
			// Lowers the server model's own gold to 99, which is less than a quick battle costs.
			Find<Assets.OO.Scripts.Network.VirtualServer.Models.PlayerData>().GetLastRemoteAttData().account_gold = 99;

			CheckSingleStageRes locked = Ask<CheckSingleStageRes>(PacketType.CheckSingleStageReq, new CheckSingleStageReq { stage_id = Stage2 });
			QuickBattleRes refused = Ask<QuickBattleRes>(PacketType.QuickBattle, new QuickBattle { player_name = "", sns_id = "-", team_data = new team() });

			// The second story stage is still locked for a new player, so the server answers -44.
			Assert.Equal(-44, locked.status_code);
			Assert.NotEqual(1, refused.status_code);
			// The refused battle reports gold unchanged at 99, so nothing was charged.
			Assert.Equal(99, refused.attribute_data.account_gold);
		}
	}
}
