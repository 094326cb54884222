/*
 * Controls one farm tree in the lobby. The tree is matched by _id to a lobby button and is driven
 * by farm data from DataCenter. Init, retried every 0.01 seconds until the UIManager lobby exists,
 * binds the button's click, press and timer callbacks and then calls Refresh. Refresh copies the
 * tree type, target time and lock state from the data. While the tree is unlocked, InvokeUpdate
 * runs each second to animate the bowl when the reward is due. Releasing the button on a ripe tree
 * sends a harvest request. The response updates the next target time and the player's gold or
 * emerald.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UICoinTree : MonoBehaviour
{
	[Serializable]
	public enum TreeID
	{
		none = 0,
		one = 1,
		two = 2,
		three = 4
	}

	[Serializable]
	public enum TreeType
	{
		none = 0,
		Coin = 1,
		Diamond = 0x40
	}

	private FingerTouchPlane _uiBtn;

	[SerializeField]
	private GameObject _coinImgPrefab;

	[SerializeField]
	private GameObject _diamondImgPrefab;

	[SerializeField]
	private SpriteRenderer _seedRender;

	[SerializeField]
	private TreeID _id;

	private TreeType _treeType;

	[SerializeField]
	private Animator _btnAnim;

	[SerializeField]
	private Animator _bowlAnim;

	[SerializeField]
	private GameObject _vine;

	[SerializeField]
	private GameObject _sale;

	private bool _lockedCache = true;

	private bool _locked
	{
		get
		{
			return _lockedCache;
		}
		set
		{
			// Each set cancels the one-second update. It restarts only when unlocked, so a locked
			// tree never animates its bowl.
			_lockedCache = value;
			_vine.SetActive(!_lockedCache);
			_sale.SetActive(_lockedCache);
			CancelInvoke("InvokeUpdate");
			if (!_lockedCache)
			{
				InvokeRepeating("InvokeUpdate", 0f, 1f);
			}
		}
	}

	/// <summary>
	/// MaxValue means "no target". awardTime then stays false and the button timer is disabled.
	/// </summary>
	private DateTime _targetDateCache = DateTime.MaxValue;

	private DateTime _targetDate
	{
		get
		{
			return _targetDateCache;
		}
		set
		{
			_targetDateCache = value;
		}
	}

	public TreeType treeType
	{
		get
		{
			return _treeType;
		}
		set
		{
			// Setting the same type again does nothing, so the sprite is not reloaded.
			if (_treeType == value)
			{
				return;
			}
			_treeType = value;
			if (_seedRender == null)
			{
				return;
			}
			Image image = null;
			switch (value)
			{
			case TreeType.Coin:
				if (!(_coinImgPrefab == null))
				{
					image = _coinImgPrefab.GetComponent<Image>();
					break;
				}
				return;
			case TreeType.Diamond:
				if (!(_diamondImgPrefab == null))
				{
					image = _diamondImgPrefab.GetComponent<Image>();
					break;
				}
				return;
			}
			// For none or any other value, no image is chosen and only a warning is logged.
			if (image == null)
			{
				Debug.LogWarning("搖錢樹沒有種子image設定");
			}
			else
			{
				_seedRender.sprite = image.sprite;
			}
		}
	}

	public bool awardTime
	{
		get
		{
			// Due only when unlocked and the UTC target has passed. Target times are stored in
			// UTC.
			return !_locked && _targetDate < DateTime.UtcNow;
		}
	}

	private void Awake()
	{
		_locked = true;
	}

	private void Start()
	{
	}

	public void Refresh()
	{
		DataCenter.FarmTreeData.TreeData treeData = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id];
		if (treeData != null)
		{
			treeType = treeData.treeType;
			_targetDate = treeData.targetDate;
			// A tree counts as locked unless its ID is in the unlocked list.
			_locked = !MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.unlockedTreeID.Contains(_id);
		}
		if (_uiBtn != null)
		{
			_uiBtn.enableTimer = _targetDate != DateTime.MaxValue;
		}
	}

	private void OnEnable()
	{
		Init(true);
		if (_uiBtn != null)
		{
			_uiBtn.locked = false;
			_uiBtn.enableTimer = _targetDate != DateTime.MaxValue;
		}
		// Init may fail before the lobby UI exists, so it is retried every 0.01 seconds until it
		// succeeds.
		InvokeRepeating("InvokeInit", 0f, 0.01f);
	}

	private void OnDisable()
	{
		Init(false);
		CancelInvoke("InvokeInit");
	}

	private void InvokeInit()
	{
		if (Init(true))
		{
			CancelInvoke("InvokeInit");
		}
	}

	private bool Init(bool sw)
	{
		if (MonoSingleton<UIManager>.Instance == null || MonoSingleton<UIManager>.Instance.m_UILobby == null)
		{
			return false;
		}
		switch (_id)
		{
		case TreeID.one:
			_uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree1Btn;
			break;
		case TreeID.two:
			_uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree2Btn;
			break;
		case TreeID.three:
			_uiBtn = MonoSingleton<UIManager>.Instance.m_UILobby.CoinTree3Btn;
			break;
		}
		if (_uiBtn == null)
		{
			// Returns true even when no button is found, which also stops the InvokeInit retries.
			return true;
		}
		// Listeners are always removed first, so repeated Init(true) calls never stack duplicate
		// handlers. Init(false) only unbinds.
		_uiBtn.onClick.RemoveListener(OnPointerUp);
		_uiBtn.onPress.RemoveListener(OnPointerDown);
		_uiBtn.onGetTimespan -= GetTimeSpan;
		if (sw)
		{
			_uiBtn.onClick.AddListener(OnPointerUp);
			_uiBtn.onPress.AddListener(OnPointerDown);
			_uiBtn.onGetTimespan += GetTimeSpan;
		}
		Refresh();
		return true;
	}

	private void InvokeUpdate()
	{
		if (base.gameObject.activeInHierarchy && base.enabled)
		{
			_bowlAnim.SetBool("InOut", awardTime);
		}
	}

	public TimeSpan GetTimeSpan()
	{
		TimeSpan timeSpan = _targetDate - DateTime.UtcNow;
		if (!(timeSpan.TotalSeconds > 0.0))
		{
			// Clamps elapsed targets to zero. A target 30 seconds ahead gives 00:00:30, and one 5
			// seconds past gives zero.
			return TimeSpan.Zero;
		}
		return timeSpan;
	}

	private void OnPointerUp()
	{
		if (_locked)
		{
			// A locked tree offers a dialog whose confirm action hides it and opens the shop.
			MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("Unlockflowerpot"), false, null, null, delegate
			{
				MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
				MonoSingleton<StageManager>.Instance.m_ShopIndex = 6;
				MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromMainMenu();
			}, null, false, "Yes", "No");
		}
		else
		{
			if (!awardTime)
			{
				return;
			}
			List<Packet.FarmingReq> list = new List<Packet.FarmingReq>();
			if (MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id] == null)
			{
				return;
			}
			Packet.FarmingReq farmingReq = new Packet.FarmingReq();
			farmingReq.field_code = (int)_id;
			farmingReq.fruit_status = (int)treeType;
			DebugTool.TryCatch(delegate
			{
				farmingReq.end_date = _targetDate.ToFileTimeUtc();
			});
			list.Add(farmingReq);
			MonoSingleton<SocketNetManager>.Instance.RequestHarvestFarm(list, delegate(Packet.FarmingHarvestResponses response)
			{
				// Each branch ends in break, so only the first response is handled.
				foreach (Packet.FarmingRes farming_response in response.farming_responses)
				{
					DateTime result;
					DateTime.TryParseExact(farming_response.next_end_date.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out result);
					// The parsed time is moved back eight hours before it becomes the target that
					// awardTime compares with DateTime.UtcNow.
					_targetDate = result.AddHours(-8.0);
					DataCenter.FarmTreeData.TreeData treeData = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData[_id];
					if (treeData != null)
					{
						treeData.targetDate = _targetDate;
					}
					if (_uiBtn != null)
					{
						_uiBtn.enableTimer = _targetDate != DateTime.MaxValue;
					}
					// The new target time is stored before this status check, so it is kept even
					// when the harvest is rejected.
					if (farming_response.status_code != 1)
					{
						Debug.Log("領獎錯誤 , code =" + farming_response.status_code);
						break;
					}
					if (_id == TreeID.one)
					{
						// The gain is the server total minus the local total. A server value of
						// 1500 against a local 1200 shows "+300".
						int gainedGold = farming_response.attribute_data.account_gold - MonoSingleton<Player>.Instance.gold;
						MonoSingleton<Player>.Instance.gold = farming_response.attribute_data.account_gold;
						_uiBtn.TextCoin.text = string.Format("+{0}", gainedGold);
						Debug.Log("樹獲得金錢:" + gainedGold);
						_uiBtn.PlayEffect("Add_Coin");
					}
					else
					{
						// Tree three updates only its target time; no currency is shown or
						// changed.
						if (_id != TreeID.two)
						{
							break;
						}
						// Emerald is tracked as account plus official. The gain is that sum minus
						// the player's current emerald.
						int gainedEmerald = farming_response.attribute_data.account_emerald + farming_response.attribute_data.official_emerald - MonoSingleton<Player>.Instance.emerald;
						MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald = farming_response.attribute_data.account_emerald;
						MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald = farming_response.attribute_data.official_emerald;
						MonoSingleton<Player>.Instance.emerald = farming_response.attribute_data.account_emerald + farming_response.attribute_data.official_emerald;
						_uiBtn.TextCoin.text = string.Format("+{0}", gainedEmerald);
						_uiBtn.PlayEffect("Add_Diamond");
						Debug.Log("樹獲得翡翠:" + gainedEmerald);
					}
					break;
				}
			});
			if (_btnAnim != null)
			{
				_btnAnim.SetBool("Btn_Pressed", false);
			}
		}
	}

	private void OnPointerDown()
	{
		if (_btnAnim != null)
		{
			_btnAnim.SetBool("Btn_Pressed", true);
		}
	}

	public void OnPointUpTutorial()
	{
		OnPointerUp();
	}
}
