/*
 * Shows a single newly obtained character. ShowWithCharacter fills in the name, bound-partner info
 * and rarity stars, spawns the model under m_CharacterPosTransform, stores the finish callback and
 * opens the window. Dragging spins the model about its y axis. The window closes on a release
 * within m_DragFactorValue of the press, or on Escape once the animation has finished, and then
 * invokes the callback. Spawned models are destroyed on disable or when ReleaseCharacter is called
 * from outside.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGetCharacterWindow : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public delegate void CheckFinished();

	[Header("Runtime Param.")]
	public bool m_IsRotating;

	public Vector3 m_MouseRef;

	public Vector3 m_MouseOffset;

	public Vector3 m_Rotation;

	[Header("Editor Ref.")]
	public GameObject[] m_StarObjectAry;

	public Animator m_WindowAnimatorComponent;

	public Transform m_CharacterPosTransform;

	[Space(10f)]
	public Text m_CharacterNameTextComponent;

	public Text m_BindHeroNameTextComponent;

	public Image m_BindHeroIconImageComponent;

	public Sprite[] m_HeroIconSpriteAry;

	[Header("Editor Param.")]
	[Tooltip("角色旋轉靈敏度 Default = 0.4")]
	public float m_CharacterRotateSensitivity;

	[Tooltip("判斷拖拉旋轉的最小值, 越小越容易判定為旋轉, 越大越容易判定為點擊 Default = 0.6f")]
	public float m_DragFactorValue;

	public CheckFinished myCheckFinishedAction;

	private void ShowWindow()
	{
		m_CharacterPosTransform.localRotation = Quaternion.identity;
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}

	private void Update()
	{
		UpdateRotate();
		// Escape is honored only when the current state has fully played, with normalizedTime past
		// 1, no transition is pending and the window is open.
		if (m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !m_WindowAnimatorComponent.IsInTransition(0) && m_WindowAnimatorComponent.GetBool("InOut") && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
		{
			CloseWindow();
		}
	}

	private void OnDisable()
	{
		ReleaseCharacter();
	}

	private void UpdateRotate()
	{
		if (m_IsRotating)
		{
			m_MouseOffset = Input.mousePosition - m_MouseRef;
			// Horizontal and vertical movement both add to the spin: dragging 10 pixels right with
			// sensitivity 0.4 rotates by -4 degrees this frame, and resetting m_MouseRef makes
			// each frame use only its own delta.
			m_Rotation.y = (0f - (m_MouseOffset.x + m_MouseOffset.y)) * m_CharacterRotateSensitivity;
			m_CharacterPosTransform.Rotate(m_Rotation);
			m_MouseRef = Input.mousePosition;
		}
	}

	public void ReleaseCharacter()
	{
		foreach (Transform item in m_CharacterPosTransform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	public void CloseWindow()
	{
		GameObject[] starObjectAry = m_StarObjectAry;
		foreach (GameObject gameObject in starObjectAry)
		{
			gameObject.SetActive(false);
		}
		m_WindowAnimatorComponent.SetBool("InOut", false);
		// Invoked without a null check, so ShowWithCharacter must have set the callback before the
		// window can close.
		myCheckFinishedAction();
	}

	public void ShowWithCharacter(string _CharacterID, int _CharacterRarity, CheckFinished _CheckFinishedAction)
	{
		CharacterParameter characterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(_CharacterID);
		if (characterParam.m_BindHeroID == "Common")
		{
			m_BindHeroIconImageComponent.enabled = false;
			m_BindHeroNameTextComponent.enabled = false;
		}
		else
		{
			// Characters 4 and 5 of the bind ID, parsed as an integer, pick the partner icon and
			// text key: a slice of 02 selects sprite index 2 and key Partner02.
			m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[int.Parse(characterParam.m_BindHeroID.Substring(3, 2))];
			m_BindHeroIconImageComponent.enabled = true;
			LanguageParser.GetCurrentFont(m_BindHeroNameTextComponent);
			m_BindHeroNameTextComponent.text = LanguageParser.GetText("Partner" + characterParam.m_BindHeroID.Substring(3, 2));
			m_BindHeroNameTextComponent.enabled = true;
		}
		LanguageParser.GetCurrentFont(m_CharacterNameTextComponent);
		m_CharacterNameTextComponent.text = LanguageParser.GetCharacterData(_CharacterID)[0];
		// Star i is lit when i is below the rarity, so rarity 3 lights the first three of five;
		// the array needs at least five entries.
		for (int i = 0; i <= 4; i++)
		{
			m_StarObjectAry[i].SetActive(i < _CharacterRarity);
		}
		switch (_CharacterRarity)
		{
		case 0:
			m_WindowAnimatorComponent.SetTrigger("Level_D");
			break;
		case 1:
			m_WindowAnimatorComponent.SetTrigger("Level_C");
			break;
		case 2:
			m_WindowAnimatorComponent.SetTrigger("Level_B");
			break;
		case 3:
			m_WindowAnimatorComponent.SetTrigger("Level_A");
			break;
		case 4:
			m_WindowAnimatorComponent.SetTrigger("Level_S");
			break;
		}
		m_CharacterPosTransform.localRotation = Quaternion.identity;
		MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_CharacterID, m_CharacterPosTransform, Vector3.one, Vector3.zero, true);
		myCheckFinishedAction = _CheckFinishedAction;
		ShowWindow();
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(30);
	}

	public void OnPointerDown(PointerEventData _Data)
	{
		m_IsRotating = true;
		m_MouseRef = Input.mousePosition;
	}

	public void OnPointerUp(PointerEventData _Data)
	{
		m_IsRotating = false;
		// Releases that moved no farther than m_DragFactorValue count as taps and close the
		// window; longer drags only stop rotation.
		if (!(Vector2.Distance(_Data.pressPosition, _Data.position) > m_DragFactorValue))
		{
			CloseWindow();
		}
	}
}
