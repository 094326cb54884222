/*
 * Runs a scripted team-edit tutorial in the lobby as one Unity coroutine, moving a cover highlight
 * and a pointer arrow across the team-edit panel and its badge, monster and item windows. It first
 * settles which character the tutorial will feature, stored in the player singleton's
 * m_TutorialGachaCharacter, and later steps read that value back to find the matching team and
 * monster button. Each step either waits for a click anywhere, for the short-lived skip prompt, or
 * for a press on the button under the cover, and then calls the matching panel method itself. The
 * step order matters: each window must be opened and finished animating before its grid children
 * are searched for positions.
 */
using UnityEngine;
using Assets.OO.Scripts.Common;
using Prime31;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;

public partial class LobbyStage : MonoBehaviour
{
	#region TEAM EDIT TUTORIAL
	/// <summary>
	/// Must be started with StartCoroutine, because every pause is a yield. It does not return
	/// until the last message is dismissed. It shares the teach panel, team-edit panel and player
	/// data with the rest of LobbyStage. It leaves the transparent blocker off at the end, matching
	/// the SetActive(true) near the start.
	/// </summary>
	IEnumerator TeamEditTutorial_2 ()
	{
		CheckTeachObject ();

		// The cover is parked at the world origin and the transparent blocker is switched on
		// before the loading fade ends, so the lobby is already covered when it becomes visible.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = Vector3.zero;
		m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive (true);

		// Polls once per frame. No tutorial content appears until the loading screen reports that
		// its fade-out is complete.
		while (!m_UILoading.IsLoadingScreenFadeOutComplete ()) {
			yield return null;
		}

		// First validation pass. Any stored id below 200000, or one with no character parameters,
		// is cleared to 0. For example, 150000 becomes 0, while 200001 survives only if
		// GetCharacterParam finds it.
		if (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter < 200000 || MonoSingleton<DataCenter>.Instance.GetCharacterParam (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter) == null) {
			MonoSingleton<Player>.Instance.m_TutorialGachaCharacter = 0;
		}

		// Second validation pass. A surviving id stays only if its bind hero id is "Common" or
		// equals the string id of some owned team's captain; otherwise it is reset to 0 so the
		// fallback below picks one.
		if (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter != 0) {
			bool _IsActive = false;
			if (MonoSingleton<DataCenter>.Instance.GetCharacterParam (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter) != null) {
				string _GachaBindHeroID = MonoSingleton<DataCenter>.Instance.GetCharacterParam (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter).m_BindHeroID;
				for (int i = 0; i < m_Player.m_LocalData.m_OwnedTeam.Count; i++) {
					// Breaks on the first match. A single matching team is enough to keep the
					// character.
					if (_GachaBindHeroID == "Common" || _GachaBindHeroID == IDConverter.GetStringID (m_Player.m_LocalData.m_OwnedTeam [i].captain)) {
						_IsActive = true;
						break;
					}
				}
			}

			if (!_IsActive) {
				MonoSingleton<Player>.Instance.m_TutorialGachaCharacter = 0;
			}
		}

		// Fallback search over the remote pet list. It only considers pet codes whose last digit
		// is 3 (pet_code % 10 == 3) and that have parameters. The inner break ends only the team
		// loop, so a later qualifying pet overwrites an earlier one and the last match in user_pet
		// wins. If nothing qualifies, the value stays 0.
		if (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter == 0) {
			for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; i++) {
				if (m_Player.m_RemoteData.user_pet [i].pet_code % 10 == 3 && MonoSingleton<DataCenter>.Instance.GetCharacterParam (m_Player.m_RemoteData.user_pet [i].pet_code) != null) {
					string _PetBindHeroID = MonoSingleton<DataCenter>.Instance.GetCharacterParam (m_Player.m_RemoteData.user_pet [i].pet_code).m_BindHeroID;
					for (int j = 0; j < m_Player.m_LocalData.m_OwnedTeam.Count; j++) {
						if (_PetBindHeroID == "Common" || _PetBindHeroID == IDConverter.GetStringID (m_Player.m_LocalData.m_OwnedTeam [j].captain)) {
							MonoSingleton<Player>.Instance.m_TutorialGachaCharacter = m_Player.m_RemoteData.user_pet [i].pet_code;
							break;
						}
					}
				}
			}
		}

		// From here the highlighting begins. The first message uses a widened cover, scaled 2.2 by
		// 3, anchored at (-400, 65).
		yield return new WaitForSeconds(1f);

		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-400f, 65f);
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = new Vector3 (2.2f, 3f, 1f);
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage05");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		// WaitShowKeyManAction is started as a separate coroutine and not awaited. The fixed
		// one-second wait that follows is what gives it time.
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		m_AudioManager.PlayFlowSE (52);
		yield return new WaitForSeconds (1f);

		// The skip indicator is shown only after the one-second wait, and the loop then accepts
		// any left-button press on any frame. GetMouseButtonDown is true only on the frame of the
		// press, so holding the button does not count twice.
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		bool _IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		// Points at the left arrow, then a second later moves the cover to the right arrow while
		// the second key-man animation plays. Both stay on the same message text.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage06");
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		yield return new WaitForSeconds (1f);

		StartCoroutine (WaitShowKeyManAction ("Instruct2"));
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}
		// The key-man panel and skip indicator are both hidden here, before the first
		// click-on-target step.
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		// Clears raycastTarget on every Image under the finger object's first child. With this
		// cleared, those images no longer take pointer raycasts and cannot intercept the press
		// meant for the cover's button.
		foreach (Transform child in m_UILobby.m_UITeachPanel.m_FingerObject.transform.GetChild (0)) {
			child.GetComponent<Image> ().raycastTarget = false;
		}

		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		// The arrow is snapped to the target's world position first, and then the anchored offset
		// is added. Reversing the order would lose the offset. Here (-60, 60) places it up and to
		// the left of the right arrow, tilted 50 degrees.
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().position = m_UILobby.m_UITeamEditPanel.m_RightArrowObject.transform.position;
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (-60f, 60f);
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 50f);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
		// The button two levels under the cover is reused by every click step. RemoveAllListeners
		// drops lambdas from earlier steps (it affects only runtime-added listeners) so a single
		// press completes only the current step. All lambdas share the one captured _IsPress flag.
		Button _Button = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
		_Button.onClick.RemoveAllListeners ();
		bool _IsPress = false;
		_Button.onClick.AddListener (() => {
			_IsPress = true;
		});
		while (!_IsPress) {
			yield return null;
		}
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);

		yield return new WaitForSeconds (0.3f);

		// After a 0.3 second pause that lets the cover animate out, the tutorial advances the team
		// itself rather than relying on the real arrow button. It then allows one second for the
		// panel to move.
		m_UILobby.m_UITeamEditPanel.GoToNextTeam ();
		yield return new WaitForSeconds (1f);

		// The null-conditional leaves _BindHeroID null when no parameters exist for the stored id.
		// A null never equals "Common" or a captain id here, so the back-step below is skipped.
		// The same value is reused later to find the badge.
		string _BindHeroID = MonoSingleton<DataCenter>.Instance.GetCharacterParam (MonoSingleton<Player>.Instance.m_TutorialGachaCharacter)?.m_BindHeroID;
		// Checks the team shown after GoToNextTeam. If the featured character's bind hero is
		// "Common" or that team's captain, the player is led back with the left arrow, mirrored
		// with offset (60, 60) and a -50 degree tilt.
		if (_BindHeroID == "Common" || _BindHeroID == IDConverter.GetStringID (MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.captain)) {
			m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
			m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
			m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
			m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().position = m_UILobby.m_UITeamEditPanel.m_LeftArrowObject.transform.position;
			m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (60f, 60f);
			m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, -50f);
			m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
			Button _Button2 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
			_Button2.onClick.RemoveAllListeners ();
			_IsPress = false;
			_Button2.onClick.AddListener (() => {
				_IsPress = true;
			});
			while (!_IsPress) {
				yield return null;
			}
			m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
			m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);

			yield return new WaitForSeconds (0.3f);

			m_UILobby.m_UITeamEditPanel.GoToPreviousTeam ();
			yield return new WaitForSeconds (1f);
		}

		// The badge highlight is drawn twice with the same 17-unit downward nudge. The first time
		// is with the message and a click-anywhere wait, and the second time with the arrow and a
		// click on the cover button.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, -17f);
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage26");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", false);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, -17f);
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().position = m_UILobby.m_UITeamEditPanel.m_BadgeButtonImage.transform.position;
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (70f, -70f);
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 50f);
		// This arrow uses the "Up" animator flag instead of "Down", and its offset (70, -70)
		// places it below and to the right of the badge button.
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Up", true);
		Button _Button3 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
		_Button3.onClick.RemoveAllListeners ();
		_IsPress = false;
		_Button3.onClick.AddListener (() => {
			_IsPress = true;
		});
		while (!_IsPress) {
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Up", false);
		// The coroutine opens the captain window itself after the press.
		m_UILobby.m_UITeamEditPanel.OpenCaptainWindow ();

		// The half-second wait lets the window animator enter its open state first. After that,
		// the loop waits until that state has played at least once through (normalizedTime above
		// 1) and no transition is running, so the badge grid positions are final.
		yield return new WaitForSeconds (0.5f);

		while (m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime <= 1f || m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_WindowAnimator.IsInTransition (0)) {
			yield return null;
		}

		// Scans the badge grid for the team whose captain's string id equals _BindHeroID. Only the
		// first match is highlighted, selected with SetCurrentTeam and flagged with m_isGoing. If
		// no child matches, no prompt appears and the window still closes below.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.m_BadgeGridTransform) {
			UITeamEditBadgeButton _ChildNeedData = child.GetComponent<UITeamEditBadgeButton> ();
			Packet.team _TeamData = _ChildNeedData.m_TeamData;
			if (_BindHeroID == IDConverter.GetStringID (_TeamData.captain)) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = child.transform.position;
				m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one;
				m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
				m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = child.transform.position;
				m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, 70f);
				m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 0f);
				m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
				Button _Button4 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
				_Button4.onClick.RemoveAllListeners ();
				_IsPress = false;
				_Button4.onClick.AddListener (() => {
					_IsPress = true;
				});
				while (!_IsPress) {
					yield return null;
				}

				yield return new WaitForSeconds (0.1f);

				m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
				m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);
				m_UILobby.m_UITeamEditPanel.SetCurrentTeam (_TeamData);
				m_UILobby.m_UITeamEditPanel.m_isGoing = true;

				break;
			}
		}

		// Closing happens in both cases. The loop after the next wait polls
		// m_isOpenCurrentTeamButton each frame, and that flag is set outside this method.
		m_UILobby.m_UITeamEditPanel.m_UISelectBadgeWindow.CloseWindow ();

		yield return new WaitForSeconds (0.5f);

		while (!m_UILobby.m_UITeamEditPanel.m_isOpenCurrentTeamButton) {
			yield return null;
		}

		yield return new WaitForSeconds (0.7f);

		// For the full-screen messages the cover is centred with localPosition zero and driven by
		// "CoverAll" instead of "CoverSide". Each of these flags is cleared again before the next
		// highlight.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage07");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		m_AudioManager.PlayFlowSE (49);
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", false);
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", false);

		yield return new WaitForSeconds (0.2f);

		// Finds the info panel list whose m_PresentTeam equals the team-edit panel's
		// m_CurrentEditTeam, using the == operator. The cover, scaled 1.76 by 2.66, and the arrow
		// (160 units above) go on element 0 of that list's panel array. Only the first matching
		// list is used.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_InfoPanelGridTransform) {
			UITeamEditInfoPanelList _InfoPanelList = child.GetComponent<UITeamEditInfoPanelList> ();
			if (_InfoPanelList.m_PresentTeam == m_UILobby.m_UITeamEditPanel.m_CurrentEditTeam) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _InfoPanelList.m_UITeamEditInfoPanelAry [0].transform.position;
				m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = new Vector3 (1.76f, 2.66f, 1f);
				m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
				m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = _InfoPanelList.m_UITeamEditInfoPanelAry [0].transform.position;
				m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, 160f);
				m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 0f);
				m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
				Button _Button5 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
				_Button5.onClick.RemoveAllListeners ();
				_IsPress = false;
				_Button5.onClick.AddListener (() => {
					_IsPress = true;
				});
				while (!_IsPress) {
					yield return null;
				}

				yield return new WaitForSeconds (0.1f);

				m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
				m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);
				// Opening the character book is followed by the same animator-settle wait, this
				// time on the monster-select window.
				_InfoPanelList.m_UITeamEditInfoPanelAry [0].OpenCharacterBook ();
				break;
			}
		}

		yield return new WaitForSeconds (1f);
		while (m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime <= 1f || m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_WindowAnimator.IsInTransition (0)) {
			yield return null;
		}

		// The monster icon list is copied into a new list before searching. Find returns the first
		// button whose pet code equals the tutorial character id chosen at the start, and that
		// button's position is used for the 1.2-scale cover.
		List<UIMonsterEditButton> _MonsterIconList = new List<UIMonsterEditButton> (m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_MonsterIconList);
		UIMonsterEditButton _MonsterBtn = _MonsterIconList.Find (x => x.m_CharacterData.pet_code == MonoSingleton<Player>.Instance.m_TutorialGachaCharacter);
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = _MonsterBtn.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one * 1.2f;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = _MonsterBtn.transform.position;
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, 80f);
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 0f);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
		Button _Button6 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
		_Button6.onClick.RemoveAllListeners ();
		_IsPress = false;
		_Button6.onClick.AddListener (() => {
			_IsPress = true;
		});
		while (!_IsPress) {
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		// Performs the monster change through the highlighted button after the press. A
		// half-second wait follows before the OK button is highlighted.
		_MonsterBtn.RefreshChangeMonster ();
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);

		yield return new WaitForSeconds (0.5f);

		// The OK button gets a cover stretched to 1.7 wide and nudged 10 units down, with the
		// arrow 45 units above it.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_OKButtonObject.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, -10f);
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = new Vector3 (1.7f, 1f, 1f);
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.m_OKButtonObject.transform.position;
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, 45f);
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0f, 0f, 0f);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
		Button _Button7 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
		_Button7.onClick.RemoveAllListeners ();
		_IsPress = false;
		_Button7.onClick.AddListener (() => {
			_IsPress = true;
		});
		while (!_IsPress) {
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);
		// Confirms the change through the window after the press rather than through the real OK
		// button.
		m_UILobby.m_UITeamEditPanel.m_UISelectMonsterWindow.ChangeMonsterOK ();

		yield return new WaitForSeconds (0.5f);

		// Reports a Tutorial analytics event with the value 13 once the monster change has been
		// confirmed, before the closing messages.
		MonoSingleton<AnalyticsService>.Instance.SendEvent (Assets.OO.Scripts.Analytics.Models.Enumerations.Event.Tutorial, 13);

		m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage08");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		m_AudioManager.PlayFlowSE (43);
		StartCoroutine (WaitShowKeyManAction ("Happy"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		// A second message is shown without hiding the key-man panel or the full cover. Only the
		// skip indicator is cycled, so the two texts read as one dialogue.
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage09");
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", false);
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", false);

		yield return new WaitForSeconds (0.2f);

		// The item icon highlight sets no arrow rotation, so the arrow keeps the 0 degrees left
		// from the monster-window steps.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_ItemIconImage.transform.position;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_ItemIconImage.transform.position;
		m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0f, 70f);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", true);
		Button _Button8 = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild (0).GetChild (0).gameObject.GetComponent<Button> ();
		_Button8.onClick.RemoveAllListeners ();
		_IsPress = false;
		_Button8.onClick.AddListener (() => {
			_IsPress = true;
		});
		while (!_IsPress) {
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		// After opening the item window, its close button is hidden, and nothing in this method
		// shows it again.
		m_UILobby.m_UITeamEditPanel.OpenChangeItemWindow ();
		m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_CloseButtonComponent.gameObject.SetActive (false);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);
		m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool ("Down", false);

		yield return new WaitForSeconds (0.5f);

		// Same settle test as the other windows: the item grid is searched only after the open
		// animation has finished and no transition is active.
		while (m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime <= 1f || m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_WindowAnimator.IsInTransition (0)) {
			yield return null;
		}

		// The cover moves to the first grid child holding item code 402001. If none holds it, the
		// cover keeps its previous position, since only the position is set inside the loop and
		// the scale and message are applied regardless.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform) {
			if (child.GetComponent<UISelectItemWindowItem> ().m_UserItemData.item_code == 402001) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = child.transform.position;
				break;
			}
		}

		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one * 1.2f;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", true);
		// Moves the key-man panel to (300, -140) for the item explanations. This method does not
		// move it back.
		m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (300f, -140f);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage19");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		// Repeats the lookup-and-explain step for item code 404001, keeping the "CoverSide"
		// highlight active from the previous step. It relies on the same fallback: no match leaves
		// the cover where it was.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform) {
			if (child.GetComponent<UISelectItemWindowItem> ().m_UserItemData.item_code == 404001) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = child.transform.position;
				break;
			}
		}

		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one * 1.2f;
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage20");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct2"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		// Third item step, for code 405001, with the same cover scale and a new message.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform) {
			if (child.GetComponent<UISelectItemWindowItem> ().m_UserItemData.item_code == 405001) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = child.transform.position;
				break;
			}
		}

		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one * 1.2f;
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage21");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);

		// Last item step, for code 409001. After it, the side cover is cleared before the closing
		// full-screen message.
		foreach (Transform child in m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_ItemGridTransform) {
			if (child.GetComponent<UISelectItemWindowItem> ().m_UserItemData.item_code == 409001) {
				m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = child.transform.position;
				break;
			}
		}

		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector3.one * 1.2f;
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage22");
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", true);
		StartCoroutine (WaitShowKeyManAction ("Instruct2"));
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverSide", false);

		yield return new WaitForSeconds (0.2f);

		// The final message recentres the full cover. After the click, it clears every flag this
		// method set and turns off the transparent blocker enabled at the start.
		m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
		m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform> ().localScale = Vector2.one;
		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", true);
		m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText ("LobbyTeachMessage11");
		StartCoroutine (WaitShowKeyManAction ("Instruct2"));
		m_AudioManager.PlayFlowSE (52);
		yield return new WaitForSeconds (1f);

		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", true);
		_IsSkip = false;
		while (!_IsSkip) {
			if (Input.GetMouseButtonDown (0)) {
				_IsSkip = true;
			}
			yield return null;
		}

		yield return new WaitForSeconds (0.1f);

		m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool ("CoverAll", false);
		m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool ("InOut", false);
		m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive (false);
	}
	#endregion
}
