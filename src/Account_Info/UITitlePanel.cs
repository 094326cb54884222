/*
 * Drives the title screen, where the player starts the game or first links a Facebook account.
 * Awake swaps in a logo for the current language, and OnEnable hides the Facebook button once the
 * local data is already bound. FacebookLogin runs one coroutine that initialises the Facebook
 * agent if needed and then logs in, polling each callback every 0.1 seconds. A successful or
 * skipped login ends in StartEvent, which raises eventStart. A failure shows a message and
 * re-enables the buttons.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITitlePanel : MonoBehaviour
{
	public Button m_FacebookBtnObject;

	public Image m_Logo;

	[SerializeField]
	private GameObject _btnGroup;

	[SerializeField]
	private GameObject _rulePage;

	[SerializeField]
	private Button _startBtn;

	[SerializeField]
	private Text versionLabelText;

	private Coroutine _facebookLoginCoroutine;

	public event System.Action eventStart;

	public event System.Action<bool> eventToggleRuleBox;

	/// <summary>
	/// The getter reads only the start button, but the setter locks or unlocks the start and
	/// Facebook buttons together.
	/// </summary>
	public bool interactiveStart
	{
		get
		{
			return _startBtn.interactable;
		}
		set
		{
			_startBtn.interactable = value;
			m_FacebookBtnObject.interactable = value;
		}
	}

	public bool enableBtns
	{
		set
		{
			_btnGroup.SetActive(value);
		}
	}

	public void OnEnable()
	{
		// Hides the Facebook button when the local data is already bound to an account.
		m_FacebookBtnObject.gameObject.SetActive(!MonoSingleton<Player>.Instance.m_LocalData.m_IsBind);
	}

	private void Awake()
	{
		DebugTool.TryCatch(delegate
		{
			string text = "Prefab/UI/Start_Logo";
			SystemLanguage currentLanguage = MonoSingleton<UIManager>.Instance.m_CurrentLanguage;
			// Traditional Chinese and Taiwanese load the "_TW" logo variant. If the asset or its
			// sprite is missing, the logo set in the editor stays.
			if (currentLanguage == SystemLanguage.ChineseTraditional || currentLanguage == SystemLanguage.Taiwanese)
			{
				text += "_TW";
			}
			SpriteRenderer spriteRenderer = MonoSingleton<ResourceManager>.Instance.LoadAsset<SpriteRenderer>(text);
			if (!(spriteRenderer == null) && !(spriteRenderer.sprite == null))
			{
				m_Logo.sprite = spriteRenderer.sprite;
			}
		});
	}

	private void Start()
	{
		versionLabelText.text = "Ver " + Application.version;
	}

	private void OnDestroy()
	{
		// Only eventStart subscribers are dropped here; eventToggleRuleBox keeps its handlers.
		eventStart = null;
	}

	public void StartEvent()
	{
		if (this.eventStart != null)
		{
			this.eventStart();
		}
	}

	public void Restart()
	{
		_btnGroup.SetActive(true);
	}

	public void ToggleRuleBoxEvent(bool on)
	{
		if (this.eventToggleRuleBox != null)
		{
			this.eventToggleRuleBox(on);
		}
		// The rule-box state also decides whether start and Facebook can be pressed, so unticking
		// it blocks both.
		interactiveStart = on;
	}

	public void GoToMainMenu()
	{
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromTitle();
	}

	public void FacebookLogin()
	{
		// Returns while a login coroutine is already running, so taps during a login start no
		// second attempt.
		if (!(_facebookLoginCoroutine != null))
		{
			interactiveStart = false;
			_facebookLoginCoroutine = StartCoroutine("FacebookLoginCoroutine");
		}
	}

	private IEnumerator FacebookLoginCoroutine()
	{
		// An already bound player skips all Facebook steps and goes straight to StartEvent.
		if (!MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
		{
			bool waiting = true;
			bool state = false;
			if (!MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_IsInitialized)
			{
				MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.InitialFacebook(delegate(bool res)
				{
					waiting = false;
					state = res;
				});
				while (waiting)
				{
					yield return new WaitForSeconds(0.1f);
				}
				if (!state)
				{
					waiting = true;
					MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, delegate
					{
						waiting = false;
						// Clearing the handle when the message is dismissed lets FacebookLogin
						// start a new attempt.
						_facebookLoginCoroutine = null;
					});
					while (waiting)
					{
						yield return new WaitForSeconds(0.1f);
					}
					interactiveStart = true;
					enableBtns = true;
					Debug.Log("FB初始失敗!!");
					yield break;
				}
			}
			else
			{
				waiting = false;
				state = true;
			}
			waiting = true;
			state = false;
			MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.LoginFacebook(delegate(bool logined)
			{
				waiting = false;
				state = logined;
			});
			while (waiting)
			{
				yield return new WaitForSeconds(0.1f);
			}
			if (!state)
			{
				waiting = true;
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, delegate
				{
					waiting = false;
					_facebookLoginCoroutine = null;
				});
				while (waiting)
				{
					yield return new WaitForSeconds(0.1f);
				}
				interactiveStart = true;
				enableBtns = true;
				Debug.Log("FB登入失敗!!");
				yield break;
			}
			else
			{
				// On success the agent's user IDs are copied into local data and the bound flag is
				// set.
				MonoSingleton<Player>.Instance.m_LocalData.m_FacebookID = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_UserID;
				MonoSingleton<Player>.Instance.m_LocalData.m_FacebookMail = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_UserRegenID;
				MonoSingleton<Player>.Instance.m_LocalData.m_IsBind = true;
				Debug.Log("FB登入成功!!");
			}
		}
		StartEvent();
	}

	public void OpenRuleWeb()
	{
		// Reads the device language here, not the UIManager language that Awake uses.
		if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Taiwanese)
		{
			Application.OpenURL("http://download.game.example/web/policy/Term-of-use_TW.html");
		}
		else
		{
			Application.OpenURL("http://download.game.example/web/policy/Term-of-use_EN.html");
		}
	}
}
