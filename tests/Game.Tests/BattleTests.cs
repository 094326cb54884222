using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Packet;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A story stage battle, the bonus egg stage, a versus quick battle against an AI team, items in battle;
	// then the battle rules they rest on.
	public class BattleTests : GameTest
	{
		// A player past the tutorial and 50 points short of rank 2, in the lobby's main menu.
		public BattleTests()
		{
			Type("wait 2");
			NewPlayer();
			SkipTutorial();
			AttributeUnit attribute = StorageService.Instance.LoadRemoteAttData();
			// With 50 points, the one won quick battle in QuickBattleFindsAnAITeam... reaches rank
			// 2.
			attribute.battle_experience = 50;
			StorageService.Instance.SaveRemoteAttData(attribute);
			EnterLobby();
			Assert.True(RunUntil(() => Find<UIMainPage>().isActiveAndEnabled));
		}

		static StageData Stage { get { return StageManager.Instance.m_StageData; } }
		static UIResult Result { get { return UIManager.Instance.m_UIBattle.m_UIResult; } }
		/// <summary>
		/// Taps are sent only while all three hold: the player's own turn, its start phase and
		/// flipping allowed.
		/// </summary>
		static bool PlayerMayFlip { get { return Stage.IsPlayerTurn() && Stage.GetCurrentPhase() == StagePhaseList.PlayerTurnStart && Stage.CanTurnOrbFlag(); } }

		void ToLobbyPhase(string command, LobbyStage.PhaseList phase)
		{
			Type(command);
			// Waits up to 60 seconds of game time, not the default 30.
			Assert.True(RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == phase, 60f));
		}

		// Story map, stage 1 of world 1, its team select, then the battle.
		void StartStoryStage()
		{
			ToLobbyPhase("call UIMainPage.StoryButtonPressUp 0,0 0,0 true", LobbyStage.PhaseList.BrowseMap);
			// 1101001 is the id of stage code "0101", as 1101003 is "0103" in IDConverterTests;
			// the stage tests check that code.
			ToLobbyPhase("call LobbyStage.ChangePhaseToStageDetailFromBrowseMap 1101001", LobbyStage.PhaseList.SelectTeamStory);
			StartBattle("call LobbyStage.ChangeStageToSingleStage");
		}

		void ToMatchMode()
		{
			ToLobbyPhase("call UIMainPage.VersusButtonPressUp 0,0 0,0 true", LobbyStage.PhaseList.SelectTeam);
			ToLobbyPhase("call LobbyStage.ChangePhaseToSelectMatchModeFromSelectTeam", LobbyStage.PhaseList.SelectMatchMode);
		}

		void StartBattle(string command)
		{
			Type(command);
			// The battle counts as started at CameraZoomIn; the how-to-play check comes after it.
			Assert.True(RunUntil(() => StageManager.Instance.m_BattleStage != null && Stage != null && Stage.GetCurrentPhase() == StagePhaseList.CameraZoomIn, 90f));
			CloseHowToPlay();
		}

		// The first stage shows the how-to-play window and waits until it is closed.
		void CloseHowToPlay()
		{
			// Either ends the wait: where the window does not show, the battle reaches
			// WaitDecideTurn instead.
			Assert.True(RunUntil(() => Stage.IsHow2PlayShow() || Stage.GetCurrentPhase() == StagePhaseList.WaitDecideTurn));
			if (Stage.IsHow2PlayShow())
				Type("call UIHow2Play.Click");
		}

		// As the host's tap: pointer down and up on the orb, then a moment.
		static void Tap(OrbSE orb)
		{
			InputSimulation.PointerDown(orb.gameObject);
			// Down and up land in separate frames.
			Engine.Frame();
			InputSimulation.PointerUp();
			// Gives the flip time to act before the next tap or check.
			Engine.Run(0.2f);
		}

		// The orb a player who remembers every orb flips next: the other half of an open one, else a new one.
		static OrbSE NextOrb()
		{
			// Only covered orbs can be flipped.
			OrbSE[] orbs = Stage.GetOrbManager().m_OrbAry.Where(o => o.CurrentState == OrbSE.OrbStateList.Covered).ToArray();
			List<OrbSE> open = Stage.GetPlayer().m_PlayerCurrentSelectOrb;
			// Bonus orbs pair by m_BonusID, and -1 is never matched: first the twin of an open
			// one, then another bonus orb, then any covered orb.
			if (Stage.GetStagePlayKind() == StagePlayKind.Bonus2)
				return orbs.FirstOrDefault(o => o.m_BonusID != -1 && open.Any(x => x.m_BonusID == o.m_BonusID))
					?? orbs.FirstOrDefault(o => o.m_BonusID != -1 && open.All(x => x.m_BonusID != o.m_BonusID)) ?? orbs.FirstOrDefault();
			// With one orb open, only its twin is chosen; null when none is covered, and
			// PlayUntilOver then taps nothing.
			return open.Count == 1 ? orbs.FirstOrDefault(o => o.OrbType == open[0].OrbType) : orbs.FirstOrDefault();
		}

		// Plays the player's turns until the battle is over: flipping pairs, or flipping nothing.
		void PlayUntilOver(bool flipPairs, float seconds = 600f)
		{
			Assert.True(RunUntil(() =>
			{
				// No frame runs between the two NextOrb calls, so both give the same orb.
				if (flipPairs && PlayerMayFlip && NextOrb() != null)
					Tap(NextOrb());
				return Stage.GetCurrentPhase() == StagePhaseList.GameOver;
			}, seconds));
		}

		[Fact]
		public void StoryStageWonShowsStarsAndRewardsSavesTheStageAndOpensTheNext()
		{
			StartStoryStage();
			Assert.Equal("0101", Player.Instance.m_CurrentPlayingStage);
			// Pausing and unpausing before play must leave the battle playable.
			Type("call UIPause.PauseGame");
			Assert.True(Stage.IsInPause());
			Type("call UIPause.UnPause");
			PlayUntilOver(true);
			Assert.True(RunUntil(() => Result.IsResultPlayEnd()));

			Assert.Equal(0, Stage.GetEnemy().m_CurrentHealthPoint);
			Assert.True(Result.m_Star1.activeSelf);
			Assert.Equal("+100", Result.m_StoryMoneyAddText.text);
			// 1000 gold at the start, as the lost stage keeps, plus the 100 won.
			Assert.Equal(1100, StorageService.Instance.LoadRemoteAttData().account_gold);
			Assert.True(StorageService.Instance.LoadRemoteData().map_stage.Single(s => s.map_id == 1101001).map_score >= 5000);

			ToLobbyPhase("call UIResult.NextStageClick", LobbyStage.PhaseList.BrowseMap);
			UIStageButton[] buttons = UIManager.Instance.m_UILobby.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry;
			Assert.True(buttons[2].m_ButtonComponent.interactable);
			Assert.False(buttons[3].m_ButtonComponent.interactable);
			Assert.False(buttons[16].m_ButtonComponent.interactable);

			// The stage-prize window lists the world's 15 stages, the won one marked clear.
			Type("wait 3", "call UISelectMap.OpenPrizeWindow", "wait 2");
			UIPrizeIcon[] prizes = UIManager.Instance.m_UILobby.m_UIMapPanel.m_UIStagePrizeWindow.GetComponentsInChildren<UIPrizeIcon>();
			Assert.Equal(15, prizes.Length);
			Assert.Equal(new[] { "Stage 01", "x 100" }, new[] { prizes[0].m_StageNoText.text, prizes[0].m_CoinAmountText.text });
			Assert.Equal(new[] { true, false }, new[] { prizes[0].m_ClearObj.activeSelf, prizes[1].m_ClearObj.activeSelf });
		}

		[Fact]
		public void BonusEggStagePlaysToItsEndAndGivesTheEggsFound()
		{
			ToMatchMode();
			int emerald = StorageService.Instance.LoadRemoteAttData().account_emerald;
			StartBattle("call LobbyStage.ChangePhaseToBonusStageFromSelectMatchMode");
			Assert.Equal(StagePlayKind.Bonus2, Stage.GetStagePlayKind());
			PlayUntilOver(true);
			Assert.True(RunUntil(() => Result.IsResultPlayEnd()));

			// Two item pairs and two emerald pairs, then a pair of skulls ends the stage.
			Assert.Equal("Bonus x 4", Result.m_BonusGetAmountText.text);
			Assert.Equal(emerald + 2, StorageService.Instance.LoadRemoteAttData().account_emerald);
			Assert.Empty(Engine.Exceptions);
			ToLobbyPhase("call UIResult.NextStageClick", LobbyStage.PhaseList.SelectTeam);
		}

		[Fact]
		public void QuickBattleFindsAnAITeamAndItsResultUpdatesGoldAndRank()
		{
			ToMatchMode();
			StartBattle("call LobbyStage.ChangePhaseToQuickBattleFromSelectMatchMode");
			// The offline server matches the player against an AI team.
			Assert.True(SocketNetManager.Instance.m_EnemyIsAI);
			Assert.Equal(5, Stage.GetEnemy().m_OwnedCharacter.Length);
			PlayUntilOver(true);

			// The rank-up window waits until it is closed.
			Assert.True(RunUntil(() => Result.m_RankUp.m_WindowAnimator.GetBool("InOut")));
			Assert.Equal("+200", Result.m_VersusMoneyAddText.text);
			Assert.Equal("2", Result.m_RankUp.m_NewRankText.text);
			UIRankUpMessageBar coin = Result.m_RankUp.m_MessageGridTransform.GetComponentsInChildren<UIRankUpMessageBar>()[1];
			Assert.Equal(new[] { "100", "200" }, new[] { coin.m_OldValueText.text, coin.m_NewValueText.text });
			AttributeUnit saved = StorageService.Instance.LoadRemoteAttData();
			// 1000 at the start plus the 200 won would be 1300; 1100 leaves 100 taken for the
			// match.
			Assert.Equal(new[] { 1100, 2 }, new[] { saved.account_gold, saved.battle_rank });
			Assert.Equal(100, StorageService.Instance.LoadRemoteData().standing_data.total_score);
			Type("wait 2", "tap NewRankText");
			Assert.True(RunUntil(() => Result.IsResultPlayEnd()));
			ToLobbyPhase("call UIResult.NextStageClick", LobbyStage.PhaseList.SelectTeam);
		}

		[Fact]
		public void TooLittleGoldForTheTariffShowsItsMessage()
		{
			ToMatchMode();
			// Only the game's copy is lowered, and the match is still refused, so the check reads
			// that copy.
			Player.Instance.m_RemoteAttData.account_gold = 99;
			Type("call LobbyStage.ChangePhaseToQuickBattleFromSelectMatchMode");
			// A refused match stays in SelectMatchMode.
			Assert.Equal(LobbyStage.PhaseList.SelectMatchMode, Lobby.m_CurrentPhase);
			Assert.Equal(LanguageParser.GetText("NotenoughGold"), UIManager.Instance.m_UILoading.m_CheckMsgTextComponent.text);
		}

		[Fact]
		public void ItemAndAdItemUsedInBattleApplyTheirEffect()
		{
			StartStoryStage();
			Assert.True(RunUntil(() => PlayerMayFlip, 90f));
			PlayerCharacter player = Stage.GetPlayer();
			int points = player.m_CurrentActionPoint;

			// The dice item rolls the dice again: more action points.
			Type("wait 1", "call UIItem.Click");
			// The item window must be closed and flipping allowed again before the points are
			// compared.
			Assert.True(RunUntil(() => PlayerMayFlip && !Stage.IsItemShow().Item1, 10f));
			Assert.Equal(1, player.m_isItemUsed.Item1);
			Assert.True(player.m_CurrentActionPoint > points);

			// The item the advert gives lets the player see through some covered orbs.
			Type("wait 1", "call UIADItem.Click");
			Assert.True(RunUntil(() => Stage.GetOrbManager().m_OrbAry.Any(o => o.IsTransparent()), 10f));
			Assert.Equal(1, player.m_isItemUsed.Item2);
		}

		[Fact]
		public void TheHigherDiceGoesFirst()
		{
			ToLobbyPhase("call UIMainPage.StoryButtonPressUp 0,0 0,0 true", LobbyStage.PhaseList.BrowseMap);
			ToLobbyPhase("call LobbyStage.ChangePhaseToStageDetailFromBrowseMap 1101001", LobbyStage.PhaseList.SelectTeamStory);
			// Not StartBattle: the dice handler must be attached before the dice are thrown, so
			// only the event processor is waited for.
			Type("call LobbyStage.ChangeStageToSingleStage");
			Assert.True(RunUntil(() => StageManager.Instance.m_BattleEventProc != null, 60f));
			List<int> faces = new List<int>();
			// m_DiceNum counts from 1 and m_DicePoint from 0: a throw of 1 reads m_DicePoint[0].
			StageManager.Instance.m_BattleEventProc.OnGetDice += (sender, e) => faces.Add(e.m_DiceNum - 1);
			Assert.True(RunUntil(() => Stage.GetCurrentPhase() == StagePhaseList.CameraZoomIn, 30f));
			CloseHowToPlay();
			Assert.True(RunUntil(() => Stage.GetCurrentPhase() == StagePhaseList.SetOrbs, 30f));

			// A tie is thrown again: the last two throws decide.
			int player = Stage.GetPlayer().m_DicePoint[faces[faces.Count - 2]];
			int enemy = Stage.GetEnemy().m_DicePoint[faces[faces.Count - 1]];
			Assert.NotEqual(player, enemy);
			Assert.Equal(player > enemy, Stage.IsPlayerTurn());
			Assert.Equal(LanguageParser.GetText(player > enemy ? "FirstActive" : "LaterActive"), UIManager.Instance.m_UIBattle.m_PlayerPriorityText.text);
		}

		[Fact]
		public void AnIdleTurnEndsWhenTheRoundTimeIsUp()
		{
			StartStoryStage();
			Assert.True(RunUntil(() => PlayerMayFlip, 90f));
			// Timed from the moment the turn opens for flips.
			float start = Time.time;
			Assert.True(RunUntil(() => Stage.IsEnemyTurn(), 40f));
			// The round time runs out between 22.5 and 24 seconds, and the turn passes to the
			// enemy.
			Assert.InRange(Time.time - start, 22.5f, 24f);
			Assert.True(Stage.GetRoundTime() <= 0);
		}

		[Fact]
		public void LostStageShowsTheFailResultSavesNothingAndRestartPlaysItAgain()
		{
			StartStoryStage();
			// Every idle turn waits out its round time, about 23 seconds, so a loss needs far more
			// game time than a win.
			PlayUntilOver(false, 1200f);
			Assert.True(RunUntil(() => Result.IsResultPlayEnd()));

			Assert.Equal(0, Stage.GetPlayer().m_CurrentHealthPoint);
			Assert.False(Result.m_Star1.activeSelf);
			Assert.Equal("", Result.m_StoryMoneyAddText.text);
			// The 1000 starting gold is left as it was.
			Assert.Equal(1000, StorageService.Instance.LoadRemoteAttData().account_gold);
			Assert.DoesNotContain(StorageService.Instance.LoadRemoteData().map_stage, s => s.map_id == 1101001 && s.map_score > 0);

			Type("call UIResult.RestartClick");
			Assert.True(RunUntil(() => Stage != null && Stage.GetCurrentPhase() == StagePhaseList.CameraZoomIn, 30f));
			Assert.Equal("0101", Player.Instance.m_CurrentPlayingStage);
		}

		[Fact]
		public void MismatchCoversBothOrbsAgainAndAPairGivesAPointBack()
		{
			StartStoryStage();
			// An enemy that starts may leave a single colour covered: the player's turn with two colours is waited for.
			OrbSE[] orbs = Stage.GetOrbManager().m_OrbAry;
			Assert.True(RunUntil(() => PlayerMayFlip && orbs.Where(o => o.CurrentState == OrbSE.OrbStateList.Covered).Select(o => o.OrbType).Distinct().Count() > 1, 180f));
			PlayerCharacter player = Stage.GetPlayer();
			PlayerCharacter enemy = Stage.GetEnemy();
			// Five points, so the counts below are exact: 5 − 2 = 3 after the mismatch.
			player.m_CurrentActionPoint = 5;
			OrbSE first = orbs.First(o => o.CurrentState == OrbSE.OrbStateList.Covered);
			OrbSE other = orbs.First(o => o.CurrentState == OrbSE.OrbStateList.Covered && o.OrbType != first.OrbType);
			// Counts a hit not yet taken off the health, so the damage shows at once.
			int health = enemy.m_CurrentHealthPoint - enemy.m_NeedSubHealth;

			// Two colours: both points spent, the hero attacks, the enemy's memory keeps both, both turn back over.
			Tap(first);
			Tap(other);
			Assert.Equal(3, player.m_CurrentActionPoint);
			Assert.True(enemy.m_CurrentHealthPoint - enemy.m_NeedSubHealth < health);
			Assert.Contains(StageManager.Instance.m_AIProcess.m_SaveOrbList, s => s.orbID == other.m_OrbID);
			// Both orbs must be covered again before the pair can be flipped.
			Assert.True(RunUntil(() => first.CurrentState == OrbSE.OrbStateList.Covered && other.CurrentState == OrbSE.OrbStateList.Covered, 3f));

			// A pair: one point back, the pet of that colour attacks, the pair leaves the board.
			OrbSE twin = orbs.First(o => o != first && o.OrbType == first.OrbType);
			health = enemy.m_CurrentHealthPoint - enemy.m_NeedSubHealth;
			Tap(first);
			Tap(twin);
			// 3 − 2 + 1 = 2: the pair gives back one of the two points.
			Assert.Equal(2, player.m_CurrentActionPoint);
			Assert.Equal(OrbSE.OrbStateList.Disabled, twin.CurrentState);
			Assert.True(enemy.m_CurrentHealthPoint - enemy.m_NeedSubHealth < health);
		}
	}
}
