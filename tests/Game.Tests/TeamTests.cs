/*
 * Drives team edit, pet and dice choice, character info, the collection book and the quick guide
 * through the lobby UI. The constructor edits the saved data before each test so that every test
 * starts with two heroes and extra pets. Panel and Current always read the live objects, because a
 * restart replaces them. Several tests then restart and log in again to show that a choice was
 * saved to the server copy rather than kept only in the client.
 */
using System;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// Team edit; character info, collection book and quick guide.
	public class TeamTests : GameTest
	{
		// A player past the tutorial with two heroes (Leo 100601, Mia 100201), the four starting pets in both teams,
		// and three more: Puffcap 200251, Emberfox 200271 (breakthrough reached) and Tidewing 200281 (bound to Mia).
		public TeamTests()
		{
			Type("wait 2");
			NewPlayer();
			// Edits go to storage before any login, so the first lobby entry already loads them.
			UserData saved = StorageService.Instance.LoadRemoteData();
			saved.tutorial_progress = (int)TutorialProgress.TutorialProgressComplete;
			saved.user_role.Add(new UserRole { role_code = 100201 });
			saved.user_pet.Add(new UserPet { pet_code = 200251, create_date = 20240101000000 });
			// cumulative_number 3 and the distinct create_date values give the sort tests
			// different keys to compare.
			saved.user_pet.Add(new UserPet { pet_code = 200271, cumulative_number = 3, create_date = 20240102000000 });
			saved.user_pet.Add(new UserPet { pet_code = 200281, create_date = 20240103000000 });
			StorageService.Instance.SaveRemoteData(saved);
		}

		static UITeamEditPanel Panel { get { return UIManager.Instance.m_UILobby.m_UITeamEditPanel; } }
		static team Current { get { return Player.Instance.m_LocalData.m_CurrentTeam; } }

		void EnterTeamEdit()
		{
			// The phase change is made through a scripted call, and the next step waits until
			// TeamEdit is reached.
			Type("call LobbyStage.ChangePhaseToTeamEditFromMainMenu");
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.TeamEdit));
			Type("wait 1");
		}

		// Opens the pet window for the current team's pet at the index and lists the pets in their shown order.
		static UIMonsterEditButton[] OpenPetWindow(int index)
		{
			// Picks the info panel list holding the current team object, then opens the pet window
			// from the panel at that index.
			Panel.m_InfoPanelGridTransform.GetComponentsInChildren<UITeamEditInfoPanelList>().First(l => l.m_PresentTeam == Current)
				.m_UITeamEditInfoPanelAry[index].OpenCharacterBook();
			// Buttons are read without inactive ones, in the order the grid shows them.
			return Panel.m_UISelectMonsterWindow.m_MonsterGridTransform.GetComponentsInChildren<UIMonsterEditButton>();
		}

		static void Choose(int petCode)
		{
			// First marks the pet with this code in the window's icon list, then confirms the
			// change.
			Panel.m_UISelectMonsterWindow.m_MonsterIconList.First(b => b.m_CharacterData.pet_code == petCode).RefreshChangeMonster();
			Panel.m_UISelectMonsterWindow.ChangeMonsterOK();
		}

		static int[] Pets(team team)
		{
			return team.pet_list.Select(p => p.pet_code).ToArray();
		}

		[Fact]
		public void TeamEditShowsTheTeamAndAChosenPetStaysAfterANewLogin()
		{
			EnterLobby();
			EnterTeamEdit();
			// Leo's team shows 301 total HP before any change.
			Assert.Equal("301", Panel.m_TeamTotalHPText.text);
			Assert.Equal("Team Leo", Panel.m_TeamTitleText.text);

			// Sort type 2 is saved as HP, so the top pet, 200271, replaces the one in the first
			// place.
			Type("call UITeamEditInfoPanel.OpenCharacterBook", "call UIFilterWindow.SwitchSortType 2",
				"call UIMonsterEditButton.RefreshChangeMonster", "call UISelectMonsterWindow.ChangeMonsterOK");

			Assert.Equal(new[] { 200271, 200221, 200231, 200241 }, Pets(Current));
			// With no Selectable left in it, the selection window is known to be closed.
			Assert.Empty(Panel.m_UISelectMonsterWindow.GetComponentsInChildren<Selectable>());
			UITeamEditInfoPanel first = Panel.m_CurrentEditInfoPanel;
			Assert.Equal("550", first.m_RoleHealthPoint.text);
			Assert.Equal("110", first.m_RoleAtkPoint.text);
			Assert.Equal("Icon_ResistAbnormal", first.m_BuffIconImage.sprite.name);
			// The new pet raises the team total from 301 to 801.
			Assert.Equal("801", Panel.m_TeamTotalHPText.text);
			Panel.QuitEdit();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));

			Restart();
			EnterLobby();
			Assert.Equal(new[] { 200271, 200221, 200231, 200241 }, Pets(Current));
			// After the restart both the team and the HP sort order are loaded from the saved
			// data.
			Assert.Equal(UIFilterWindow.SortTypeEnumList.HP, Player.Instance.m_LocalData.m_SortType);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void DiceWindowListsTheOwnedDiceAndTheChosenOneStaysTheTeams()
		{
			UserData saved = StorageService.Instance.LoadRemoteData();
			// Adds a second dice so that the window has one in use and one that can be chosen.
			saved.user_item.Add(new UserItem { item_code = 300002, item_type = 3, item_amount = 1 });
			StorageService.Instance.SaveRemoteData(saved);
			EnterLobby();
			EnterTeamEdit();
			UISelectItemWindow window = Panel.m_UISelectItemWindow;
			// Dice rows exist only while the dice window is open.
			Assert.Empty(window.GetComponentsInChildren<UISelectItemWindowItem>());

			Type("call UITeamEditPanel.OpenChangeDiceWindow", "wait 1");
			UISelectItemWindowItem[] rows = window.GetComponentsInChildren<UISelectItemWindowItem>();
			Assert.Equal(new[] { 300001, 300002 }, rows.Select(r => r.m_UserItemData.item_code));
			Assert.Equal(new[] { "In use", "" }, rows.Select(r => r.m_ItemDisableTextComponent.text));
			// The dice in use, 300001, is labelled and disabled, while 300002 can be clicked and
			// shows an infinite count.
			Assert.Equal(new[] { false, true }, rows.Select(r => r.m_ItemButtonComponent.interactable));
			Assert.Equal("∞", rows[1].m_ItemCountTextComponent.text);

			// The second clone is the row for 300002, and selecting it closes the window.
			Type("call UISelectItemWindowItem(Clone)#2/UISelectItemWindowItem.SelectItem", "wait 1");
			Assert.Equal(300002, Current.dice_code);
			Assert.Empty(window.GetComponentsInChildren<UISelectItemWindowItem>());
			Panel.QuitEdit();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));

			Restart();
			EnterLobby();
			Assert.Equal(300002, Current.dice_code);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void CharacterInfoOpensFromTeamEditAndFromTheCollectionBook()
		{
			EnterLobby();
			EnterTeamEdit();
			UIRoleData hero = UIManager.Instance.m_UILobby.m_UIHeroRoleDataPanel;
			Panel.ShowHeroInfo();
			// Hero info shows the captain, Leo, and pet info shows the first pet.
			Assert.True(hero.IsOpenPage());
			Assert.Equal("Leo", hero.m_CharacterNameUI.text);
			hero.ClosePage();
			UIRoleData pet = UIManager.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
			Type("call UITeamEditInfoPanel.ShowCharacterInfo");
			Assert.True(pet.IsOpenPage());
			Assert.Equal("Flame Pup", pet.m_CharacterNameUI.text);
			pet.ClosePage();
			Panel.QuitEdit();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));

			Lobby.ChangePhaseToCollectBookFromMainMenu();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.CollectBook));
			// The book shows pets outside the team too, here Tidewing with 650 HP.
			Type("click Pet_M00281001");
			pet = UIManager.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
			Assert.True(pet.IsOpenPage());
			Assert.Equal("Tidewing", pet.m_CharacterNameUI.text);
			Assert.Equal("650", pet.m_HealthPointUI.text);
			pet.ClosePage();
			Type("click WD_RoleBook(Clone)/closeButton");
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheQuickGuideShowsOnTheFirstLobbyVisitOnly()
		{
			EnterLobby();
			// The guide has to appear within one second of the first lobby entry.
			Assert.True(RunUntil(() => GameObject.Find("WD_HowToPlay(Clone)") != null, 1f));
			Type("click WD_HowToPlay(Clone)/closeButton");
			Assert.True(RunUntil(() => GameObject.Find("WD_HowToPlay(Clone)") == null, 1f));
			EnterTeamEdit();
			Panel.QuitEdit();
			Assert.True(RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu));
			// Coming back from team edit does not bring the guide back, and neither does a
			// restart.
			Assert.Null(GameObject.Find("WD_HowToPlay(Clone)"));

			Restart();
			EnterLobby();
			Type("wait 1");
			Assert.Null(GameObject.Find("WD_HowToPlay(Clone)"));
		}

		[Fact]
		public void ChoosingAPetOfTheTeamSwapsTheTwoPlacesAnotherPetReplacesTheChosenPlace()
		{
			EnterLobby();
			EnterTeamEdit();
			OpenPetWindow(0);
			Choose(200231);
			// 200231 was already third in the team, so choosing it for the first place swaps the
			// two places.
			Assert.Equal(new[] { 200231, 200221, 200211, 200241 }, Pets(Current));

			OpenPetWindow(1);
			Choose(200251);
			// 200251 is not in the team, so it takes the second place and 200221 drops out.
			Assert.Equal(new[] { 200231, 200251, 200211, 200241 }, Pets(Current));
			Assert.DoesNotContain(200221, Pets(Current));
		}

		[Fact]
		public void EachSortOrderPutsTheHighestFirstAndIsKept()
		{
			EnterLobby();
			EnterTeamEdit();
			OpenPetWindow(0);
			// Each sort order is paired with the value it should order by, and speed is parsed
			// because it is kept as a string.
			var keys = new (UIFilterWindow.SortTypeEnumList order, Func<UIMonsterEditButton, long> key)[]
			{
				(UIFilterWindow.SortTypeEnumList.HP, b => b.m_CharacterParam.m_HealthPoint),
				(UIFilterWindow.SortTypeEnumList.AtkPoint, b => b.m_CharacterParam.m_AttackPoint),
				(UIFilterWindow.SortTypeEnumList.SpdPoint, b => int.Parse(b.m_CharacterParam.m_SpeedPoint)),
				(UIFilterWindow.SortTypeEnumList.Rarity, b => b.m_CharacterParam.m_Rarity),
				(UIFilterWindow.SortTypeEnumList.ObtainDate, b => b.m_CharacterData.create_date),
			};
			foreach (var (order, key) in keys)
			{
				Find<UIFilterWindow>().SwitchSortType((int)order);
				long[] shown = Panel.m_UISelectMonsterWindow.m_MonsterGridTransform.GetComponentsInChildren<UIMonsterEditButton>().Select(key).ToArray();
				// The shown values must match themselves sorted high to low, and the order must be
				// saved at once.
				Assert.Equal(shown.OrderByDescending(x => x), shown);
				Assert.Equal(order, Player.Instance.m_LocalData.m_SortType);
			}
		}

		[Fact]
		public void ThePetWindowListsCommonPetsAndTheCaptainsOwn()
		{
			EnterLobby();
			EnterTeamEdit();
			// Tidewing is bound to Mia, so Leo's window leaves it out and Mia's lists it.
			Assert.DoesNotContain(200281, OpenPetWindow(0).Select(b => b.m_CharacterData.pet_code));
			Panel.m_UISelectMonsterWindow.QuitSelectMonster();

			Panel.GoToNextTeam();
			Assert.True(RunUntil(() => Panel.m_TeamTitleText.text == "Team Mia", 2f));
			Assert.Contains(200281, OpenPetWindow(0).Select(b => b.m_CharacterData.pet_code));
		}

		[Fact]
		public void TheBadgeSwitchesTeams()
		{
			EnterLobby();
			EnterTeamEdit();
			Panel.OpenCaptainWindow();
			UITeamEditBadgeButton[] badges = Panel.m_UISelectBadgeWindow.m_BadgeGridTransform.GetComponentsInChildren<UITeamEditBadgeButton>();
			// There is one badge per owned hero.
			Assert.Equal(2, badges.Length);

			badges[1].ChangeTeam();
			Assert.True(RunUntil(() => Panel.m_TeamTitleText.text == "Team Mia", 2f));
			Assert.Equal(100201, Current.captain);
			Assert.Equal("321", Panel.m_TeamTotalHPText.text);
			// Switching makes the current team the same object as the second owned team.
			Assert.Same(Player.Instance.m_LocalData.m_OwnedTeam[1], Current);
		}

		[Fact]
		public void ACostumeBecomesItsTeamsCaptain()
		{
			UserData saved = StorageService.Instance.LoadRemoteData();
			// Adds role 100602 to the save so that a second costume button appears.
			saved.user_role.Add(new UserRole { role_code = 100602 });
			StorageService.Instance.SaveRemoteData(saved);
			EnterLobby();
			EnterTeamEdit();
			Panel.ShowHeroInfo();
			UIManager.Instance.m_UILobby.m_UIHeroRoleDataPanel.ShowCostumeMenu();

			Type("click CostumeButton(Clone)#2");

			Assert.Equal(100602, Current.captain);
			// The lobby scene loads the matching model under the captain transform within two
			// seconds.
			Assert.True(RunUntil(() => SceneManager.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform.Find("H00061002(Clone)") != null, 2f));
		}
	}
}
