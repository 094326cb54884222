/*
 * Exercises the tutorial battle from start to finish and also checks its rules one at a time. Each
 * test logs in from the title screen and waits until the stage reaches camera zoom-in. The long
 * test then feeds scripted waits, taps and calls through the base class's Type helper and checks
 * game state between steps. The shorter tests change the player, enemy and orb objects directly.
 * All state is reached through the StageManager singleton.
 */
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new player's tutorial battle, and the battle rules it rests on.
	public class TutorialTests : GameTest
	{
		/// <summary>
		/// This is an expression-bodied property, so it is read again on every access. That keeps
		/// it pointing at the current stage after Restart.
		/// </summary>
		static StageData Stage => StageManager.Instance.m_StageData;

		// The on-screen prompts up to the player's first move: the story messages, the dice for the first turn,
		// the face-up orbs to remember, the dice roll that grants action points.
		static readonly string[] ToFirstMove =
		{
			"wait 5", "tap PlayerMsgText", "wait 2", "tap KeyManMsgText", "wait 2", "tap EnemyMsgText", "wait 2",
			"tap PlayerMsgText", "wait 2", "tap KeyManMsgText", "wait 2", "tap EnemyMsgText", "wait 2",
			"tap KeyManMsgText", "wait 2", "tap KeyManMsgText", "wait 2", "tap KeyManMsgText", "wait 2",
			"tap KeyManMsgText", "wait 5", "tap KeyManMsgText", "wait 8", "tap KeyManMsgText", "wait 8",
			"tap KeyManMsgText", "wait 8", "tap KeyManMsgText", "wait 2",
		};

		/// <summary>
		/// Each test starts here. It waits up to 60 seconds for a stage to exist and reach camera
		/// zoom-in, so the assertions that follow never run against a null stage.
		/// </summary>
		void LogIn()
		{
			Type("wait 2", "call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => Stage != null && Stage.GetCurrentPhase() == StagePhaseList.CameraZoomIn, 60f));
		}

		[Fact]
		public void NewPlayerPlaysTheTutorialIntoTheLobbyAndIsNotAskedAgain()
		{
			LogIn();
			// After the fixed prompt sequence it must be the player's turn, with points already
			// granted by the dice roll.
			Type(ToFirstMove);
			Assert.Equal(StagePhaseList.PlayerTurnStart, Stage.GetCurrentPhase());
			Assert.True(Stage.GetPlayer().m_CurrentActionPoint > 0);

			// The red pair is the first scripted match. Its pending damage must land before the
			// enemy's health is checked.
			Type("tap O00002_R(Clone)", "wait 1", "tap O00002_R(Clone)#2", "wait 2", "tap KeyManMsgText", "wait 2",
				"tap KeyManMsgText", "wait 4");
			Assert.True(Stage.GetEnemy().m_CurrentHealthPoint < 60);

			Type("tap O00002_G(Clone)", "wait 1", "tap O00002_Y(Clone)", "wait 2", "tap KeyManMsgText", "wait 4",
				"tap KeyManMsgText", "wait 2", "tap KeyManMsgText", "wait 2", "call StageData.SetChangeTurnFlag true", "wait 25",
				"tap O00002_B(Clone)", "wait 1", "tap O00002_G(Clone)#2", "wait 2", "call StageData.SetChangeTurnFlag true", "wait 25");
			// Two forced turn changes, each followed by a 25-second wait, let both sides act
			// before the round count is checked.
			Assert.Equal(2.5f, Stage.GetNowRound());

			Type("tap KeyManMsgText", "wait 2", "tap KeyManMsgText", "wait 2", "call UIItem.Click", "wait 10");
			Assert.Equal(1, Stage.GetPlayer().m_isItemUsed.Item1);

			// Matches the remaining blue, green and yellow pairs, so no orb is left covered.
			Type("tap O00002_B(Clone)", "wait 1", "tap O00002_B(Clone)#2", "wait 3", "tap O00002_G(Clone)", "wait 1",
				"tap O00002_G(Clone)#2", "wait 3", "tap O00002_Y(Clone)", "wait 1", "tap O00002_Y(Clone)#2", "wait 2");
			Assert.Equal(0, Stage.GetOrbManager().CheckCoverdOrbCount());

			Type("tap KeyManMsgText", "wait 12");
			Assert.True(Stage.GetOrbManager().IsAllOrbDisabled());
			Assert.Equal(0, Stage.GetEnemy().m_CurrentHealthPoint);
			Assert.Equal(StagePhaseList.GameOver, Stage.GetCurrentPhase());

			Type("tap EnemyMsgText", "wait 2", "tap KeyManMsgText");
			// Progress past the battle must be saved both on the in-memory player and in the
			// stored remote data.
			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.LobbyStage));
			Assert.Equal(TutorialProgress.TutorialProgressGachaStart, Player.Instance.m_TutorialProgress);
			Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, StorageService.Instance.LoadRemoteData().tutorial_progress);

			// After a restart, the saved progress sends the player straight to the lobby and no
			// tutorial stage is created.
			Restart();
			Type("call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.LobbyStage));
			Assert.Null(StageManager.Instance.m_TeachStage);
		}

		[Fact]
		public void PairStaysOpenAndGivesAPointBackMismatchCoversAgain()
		{
			LogIn();
			PlayerCharacter player = Stage.GetPlayer();
			OrbSE[] orbs = Stage.GetOrbManager().m_OrbAry;
			// Covers all orbs, changes the turn and fixes the points at 5, so every flip below
			// starts from a known state.
			Stage.GetOrbManager().AllOrbSetResetCovered();
			Stage.ChangeTurn();
			player.m_CurrentActionPoint = 5;

			// Orbs 4 and 5 are the two red ones: each flip costs a point, the pair gives one back.
			player.TeachSelectOrb(orbs[4]);
			Assert.Equal(4, player.m_CurrentActionPoint);
			player.TeachSelectOrb(orbs[5]);
			player.CheckTeachOrb();
			// The second flip took the count from 4 to 3, and the matched pair refunded one,
			// bringing it back to 4.
			Assert.Equal(4, player.m_CurrentActionPoint);
			Assert.Equal(OrbSE.OrbStateList.Disabled, orbs[4].CurrentState);
			Assert.True(Stage.GetEnemy().m_NeedSubHealthAry[1] > 0);

			// Green and yellow: both points spent, the hero attacks and the orbs turn back over.
			player.TeachSelectOrb(orbs[2]);
			player.TeachSelectOrb(orbs[6]);
			player.CheckTeachOrb();
			// 4 points minus two flips, with no refund for a mismatch, leaves 2.
			Assert.Equal(2, player.m_CurrentActionPoint);
			Assert.True(Stage.GetEnemy().m_NeedSubHealthAry[0] > 0);
			// The mismatched orbs do not turn back at once, so the test allows up to 3 seconds of
			// frames.
			Assert.True(RunUntil(() => orbs[2].CurrentState == OrbSE.OrbStateList.Covered && orbs[6].CurrentState == OrbSE.OrbStateList.Covered, 3f));
		}

		[Fact]
		public void AttackHitTakesThePendingDamageAndHealthStopsAtZero()
		{
			LogIn();
			PlayerCharacter player = Stage.GetPlayer();
			PlayerCharacter enemy = Stage.GetEnemy();

			enemy.m_NeedSubHealthAry[1] = 7;
			player.m_OwnedCharacter[1].Attack();
			// The enemy starts at 60 health here, so a pending 7 leaves 53 once the hit lands. The
			// pending slot is then cleared.
			Assert.True(RunUntil(() => enemy.m_CurrentHealthPoint == 53, 3f));
			Assert.Equal(0, enemy.m_NeedSubHealthAry[1]);

			// A pending 100 is more than the remaining 53, yet health must stop at zero rather
			// than go negative.
			enemy.m_NeedSubHealthAry[0] = 100;
			player.m_OwnedCharacter[0].Attack();
			Assert.True(RunUntil(() => enemy.m_NeedSubHealthAry[0] == 0, 3f));
			Assert.Equal(0, enemy.m_CurrentHealthPoint);
			Assert.Equal(301, player.m_CurrentHealthPoint);
		}

		[Fact]
		public void GameIsOverOnceThePendingDamageReachesTheHealth()
		{
			LogIn();
			PlayerCharacter enemy = Stage.GetEnemy();
			TeachStage teach = StageManager.Instance.m_TeachStage;

			// Pending damage is summed across slots. 59 against 60 health does not end the game;
			// adding 1 in another slot reaches 60 and does.
			enemy.m_NeedSubHealthAry[2] = 59;
			teach.CheckGameOver();
			Assert.False(Stage.IsGameOver());

			enemy.m_NeedSubHealthAry[3] = 1;
			teach.CheckGameOver();
			Assert.True(Stage.IsGameOver());
		}
	}
}
