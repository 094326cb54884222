using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Start to title, then the Start button logs in through the offline server.
	public class LoginTests : GameTest
	{
		// The connection runs on other threads: the message is waited for, not a fixed time.
		static bool Shows(string text)
		{
			return Engine.RootObjects.SelectMany(root => root.GetComponentsInChildren<Text>()).Any(t => t.text == text);
		}

		[Fact]
		public void NewPlayerSeesTitleLogsInAndGoesToTutorial()
		{
			// "screen" writes the title's objects to Output, where startBtn must be listed as a
			// button.
			Type("wait 2", "screen");
			Assert.Contains("startBtn [button]", Output.ToString());
			// Emptied so the "login" event found below comes from this login.
			FirebaseAnalytics.LoggedEvents.Clear();

			// The Start button's call, without the host's extra frames: checked the frame the stage is reached.
			Find<UITitlePanel>().StartEvent();

			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.TeachStage));
			Assert.Empty(Engine.Exceptions);
			Assert.True(SocketNetManager.Instance.m_IsLoggedIn);
			// The login event may come up to a second after the stage is reached.
			Assert.True(RunUntil(() => FirebaseAnalytics.LoggedEvents.Contains("login"), 1f));
			Assert.Contains("OnStartClicked", FirebaseAnalytics.LoggedEvents);
		}

		[Fact]
		public void SecondStartLogsTheSavedPlayerIntoTheLobby()
		{
			Type("wait 2", "call UITitlePanel.StartEvent");
			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.TeachStage));
			SkipTutorial();
			// Set in the game only; Host.End must save it for the restart to see it.
			Player.Instance.m_LocalData.m_IsMusicOn = false;
			// Leaving the game saves what the player set, as on a phone.
			Host.End();

			Restart();
			// The title opens after the loading screen, and the saved Music Off mutes its music.
			Assert.Empty(Engine.Exceptions);
			// The saved Music Off must mute the title's music at once.
			Assert.True(Find<UIStartPage>().GetComponentInChildren<AudioSource>(true).mute);
			Type("call UITitlePanel.StartEvent");

			Assert.True(RunUntil(() => StageManager.Instance.m_CurrentStage == StageManager.StageList.LobbyStage));
			Assert.Equal(TutorialProgress.TutorialProgressComplete, Player.Instance.m_TutorialProgress);
		}

		[Fact]
		public void MaintenanceShowsTheMaintenanceMessage()
		{
			Type("wait 2");
			// Maintenance on the offline server stops the login at the title.
			TableService.Instance.GetVirtualServerResponseSettings().maintenance = true;

			Type("call UITitlePanel.StartEvent");

			Assert.True(RunUntil(() => Shows(LanguageParser.GetText("StatusCode-4"))));
			Assert.Equal(StageManager.StageList.None, StageManager.Instance.m_CurrentStage);
		}

		[Fact]
		public void NewerServerVersionAsksForTheUpdate()
		{
			Type("wait 2");
			// A server version above the game's own refuses the login and asks for an update.
			TableService.Instance.GetVirtualServerResponseSettings().serverVersion = 2000000000000;

			Type("call UITitlePanel.StartEvent");

			Assert.True(RunUntil(() => Shows(LanguageParser.GetText("ConnectFail03"))));
			Assert.Equal(StageManager.StageList.None, StageManager.Instance.m_CurrentStage);
		}
	}
}
