using Assets.OO.Scripts.FirstPaymentNoticeWindow;
using Assets.OO.Scripts.RemoteConfig;
using Assets.OO.Scripts.Shop;
using Assets.OO.Scripts.TapjoyPlacement.Flow;
using Assets.OO.Scripts.Tool;

using Firebase.Analytics;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class UIShopPanel : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public DataCenter m_DataCenter;
	public SceneLobbyShopPanel m_SceneLobbyShopPanel;
	public FirstPaymentTipView firstPaymentTipView;

	[Header("Runtime Param.")]
	private FirstPageEnumLList _firstPage;
	public FirstPageEnumLList firstPage
	{
		get { return _firstPage; }
		set {
			_firstPage = value;
		}
	}

	public List<UIProductPreviewWindow> proPreviewWindowList = new List<UIProductPreviewWindow>();
	public List<UIPresentPreviewWindow> prePreviewWindowList = new List<UIPresentPreviewWindow>();
	private List<string> m_ProductIds = new List<string>();
	private List<DataCenter.ProductData> m_ProductPacket = new List<DataCenter.ProductData>();
	public enum FirstPageEnumLList
	{
		None,
		Emerald,
		Item,
		Monster,
		Gold,
		Dice,
		Hot,
		Orb
	}

	[Header("Editor Ref.")]
	public RectTransform m_MonsterGridRectTransform;
	public RectTransform m_EmeraldGridRectTransform;
	public RectTransform m_GoldGridRectTransform;
	public RectTransform m_DiceGridRectTransform;
	public RectTransform m_ItemGridRectTransform;
	public RectTransform m_HotGridRectTransform;
	public RectTransform m_OrbGridRectTransform;
	[Space(10)]
	public Toggle m_MonsterToggle;
	public Toggle m_EmeraldToggle;
	public Toggle m_GoldToggle;
	public Toggle m_DiceToggle;
	public Toggle m_ItemToggle;
	public Toggle m_HotToggle;
	public Toggle m_OrbToggle;
	[Space(10)]
	public Text m_GoldTextComponent;
	public Text m_EmeraldTextComponent;
	[Space(10)]
	public Animator m_DicePreviewWindow;
	public UIFirstPaymentTip uiFirstPaymentTip;
	[Space(10)]
	public UIProductButton m_ProductButtonPrefab;
	public UIProductButton m_CashProductButtonPrefab;
	public UIProductButton m_EmeraldProductButtonPrefab;

	private bool m_isStopPlaySound = false;
	bool m_isBackToLobby = true;

	private void OnEnable()
	{
		// 更新第一儲值資訊
		RefreshFirstPaymentTipView();

		// 進入商城埋點 Tapjoy
		new StoreOpen().Start();
	}

	public void RefreshFirstPaymentTipView()
	{
		// 已儲值過
		if ( MonoSingleton<Player>.Instance.m_RemoteData.purchased_product.Count > 0 )
		{
			uiFirstPaymentTip.gameObject.SetActive( false );
			return;
		}

		var rarity = (int)MonoSingleton<RemoteConfigService>.Instance.GetConfig( ConfigKeys.FirstPaymentRewardRarity ).LongValue;

		firstPaymentTipView = uiFirstPaymentTip.gameObject.AddComponent<FirstPaymentTipView>();
		firstPaymentTipView.gameObject.SetActive( true );
		firstPaymentTipView.SetRarity( rarity );
		firstPaymentTipView.SetInfoButtonAction( OpenFirstPaymentWindow );
	}

	private void OpenFirstPaymentWindow()
	{
		float rarity = Mathf.Clamp( (float)MonoSingleton<RemoteConfigService>.Instance.GetConfig( ConfigKeys.FirstPaymentRewardRarity ).LongValue, 4f, 5f );
		GameObject resourceGameObject = null;

		if ( rarity == 5f )
		{
			resourceGameObject = (GameObject)MonoSingleton<ResourceManager>.Instance.LoadAsset( "Prefab/UI/Lobby/WD_FirstTopup-1" );
		}

		if ( rarity == 4f )
		{
			resourceGameObject = (GameObject)MonoSingleton<ResourceManager>.Instance.LoadAsset( "Prefab/UI/Lobby/WD_FirstTopup-2" );
		}

		ResourceLink resource = resourceGameObject?.GetComponent<ResourceLink>();

		if ( resource == null )
		{
			throw new System.NullReferenceException();
		}

		GameObject windowPrefab = resource.resource;

		FirstPaymentNoticeWindowView firstPaymentWindow = Instantiate( windowPrefab ).gameObject.AddComponent<FirstPaymentNoticeWindowView>();

		firstPaymentWindow.SetParent( MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform );
		firstPaymentWindow.SetGoToButtonActive( false );
		firstPaymentWindow.SetShow( true );
		firstPaymentWindow.SetAniOutAction( () => Destroy( firstPaymentWindow.gameObject ) );
		firstPaymentWindow.SetCloseButtonAction( () => { firstPaymentWindow.SetShow( false ); } );
	}

	private void Update()
	{
		if ( MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() )
		{
			if ( proPreviewWindowList.Count > 0 ||
				prePreviewWindowList.Count > 0 )
			{
				MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape();
			}
			else if ( !m_isBackToLobby && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() )
			{
				Release();
				ShopEnd();
			}
		}
	}

	public void Initial()
	{
		m_isBackToLobby = false;
		m_DataCenter = MonoSingleton<DataCenter>.Instance;
		m_SceneLobbyShopPanel = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_ShopPanel;
		m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
		m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();

		PlatformType platformType = PlatformType.PlatformType_None;
#if UNITY_ANDROID
		platformType = PlatformType.GooglePlay;
#elif UNITY_IOS
		platformType = PlatformType.Apple;
#endif

		m_ProductIds.Clear();
		m_ProductPacket.Clear();
		foreach (DataCenter.ProductData productData in m_DataCenter.m_ProductList)
		{
			if (DateTime.UtcNow > productData.StartDate && DateTime.UtcNow < productData.EndDate)
			{
				switch (productData.m_MainProduct.product_type)
				{
					case (int)DataCenter.dsProductType.pdtCash:
						if (productData.m_MainProduct.platform_type == (int)platformType)
						{
							m_ProductIds.Add(productData.m_MainProduct.identifier);
							m_ProductPacket.Add(productData);
						}
						break;
					case (int)DataCenter.dsProductType.pdtEmerald:
						if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
						{
							if (productData.m_MainProduct.platform_type == (int)platformType)
							{
								m_ProductIds.Add(productData.m_MainProduct.identifier);
								m_ProductPacket.Add(productData);
							}
						}
						else
						{
							UIProductButton _ProductButton = UnityEngine.Object.Instantiate(m_EmeraldProductButtonPrefab);
							_ProductButton.m_UIShopPanel = this;
							_ProductButton.m_ProductData = productData;
							_ProductButton.transform.SetParent(m_GoldGridRectTransform);
							_ProductButton.transform.localScale = Vector3.one;
							_ProductButton.transform.localPosition = Vector3.zero;
							_ProductButton.Initial();
						}
						break;
					case (int)DataCenter.dsProductType.pdtDice:
						if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
						{
							if (productData.m_MainProduct.platform_type == (int)platformType)
							{
								m_ProductIds.Add(productData.m_MainProduct.identifier);
								m_ProductPacket.Add(productData);
							}
						}
						else
						{
							UIProductButton _ProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
							_ProductButton.m_UIShopPanel = this;
							_ProductButton.m_ProductData = productData;
							_ProductButton.transform.SetParent(m_DiceGridRectTransform);
							_ProductButton.transform.localScale = Vector3.one;
							_ProductButton.transform.localPosition = Vector3.zero;
							_ProductButton.Initial();
						}
						break;
					case (int)DataCenter.dsProductType.pdtItem:
						if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
						{
							if (productData.m_MainProduct.platform_type == (int)platformType)
							{
								m_ProductIds.Add(productData.m_MainProduct.identifier);
								m_ProductPacket.Add(productData);
							}
						}
						else
						{
							UIProductButton _ProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
							_ProductButton.m_UIShopPanel = this;
							_ProductButton.m_ProductData = productData;
							_ProductButton.transform.SetParent(m_ItemGridRectTransform);
							_ProductButton.transform.localScale = Vector3.one;
							_ProductButton.transform.localPosition = Vector3.zero;
							_ProductButton.Initial();
						}
						break;
					case (int)DataCenter.dsProductType.pdHot:
						if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
						{
							if (productData.m_MainProduct.platform_type == (int)platformType)
							{
								m_ProductIds.Add(productData.m_MainProduct.identifier);
								m_ProductPacket.Add(productData);
							}
						}
						else
						{
							UIProductButton _ProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
							_ProductButton.m_UIShopPanel = this;
							_ProductButton.m_ProductData = productData;
							_ProductButton.transform.SetParent(m_HotGridRectTransform);
							_ProductButton.transform.localScale = Vector3.one;
							_ProductButton.transform.localPosition = Vector3.zero;
							_ProductButton.Initial();
						}
						break;
					case (int)DataCenter.dsProductType.pdtOrb:
						if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
						{
							if (productData.m_MainProduct.platform_type == (int)platformType)
							{
								m_ProductIds.Add(productData.m_MainProduct.identifier);
								m_ProductPacket.Add(productData);
							}
						}
						else
						{
							Debug.Log("Instantiate Orb");
							UIProductButton _ProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
							_ProductButton.m_UIShopPanel = this;
							_ProductButton.m_ProductData = productData;
							_ProductButton.transform.SetParent(m_OrbGridRectTransform);
							_ProductButton.transform.localScale = Vector3.one;
							_ProductButton.transform.localPosition = Vector3.zero;
							_ProductButton.Initial();
						}
						break;
				}
			}
		}
		MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetAllProductList(m_ProductIds.ToArray(), IAPGetAllProductList);

		if (MonoSingleton<StageManager>.Instance.m_ShopIndex >= 0 && MonoSingleton<StageManager>.Instance.m_ShopIndex <= 7)
		{
			firstPage = (FirstPageEnumLList)MonoSingleton<StageManager>.Instance.m_ShopIndex;
		}
		else
		{
			firstPage = FirstPageEnumLList.Emerald;
		}
		m_isStopPlaySound = true;
		switch (firstPage)
		{
			case FirstPageEnumLList.None:
				SwitchToEmeraldGrid(false);
				SetEmeraldToggle();
				break;
			case FirstPageEnumLList.Emerald:
				SwitchToEmeraldGrid(false);
				SetEmeraldToggle();
				break;
			case FirstPageEnumLList.Item:
				SwitchToItemGrid(false);
				SetItemToggle();
				break;
			case FirstPageEnumLList.Monster:
				SwitchToMonsterGrid(false);
				SetMonsterToggle();
				break;
			case FirstPageEnumLList.Gold:
				SwitchToGoldGrid(false);
				SetGoldToggle();
				break;
			case FirstPageEnumLList.Dice:
				SwitchToDiceGrid(false);
				SetDiceToggle();
				break;
			case FirstPageEnumLList.Hot:
				SwitchToHotGrid(false);
				SetHotToggle();
				break;
			case FirstPageEnumLList.Orb:
				SwitchToOrbGrid(false);
				SetOrbToggle();
				break;
		}

		firstPage = FirstPageEnumLList.None;
		m_isStopPlaySound = false;
	}

	private void IAPGetAllProductList(bool result)
	{
		Debug.Log("(UIShopPanel) IAP Get All List : " + result);
		if (result)
		{
			for (int i = 0; i < m_ProductPacket.Count; i++)
			{
				switch (m_ProductPacket[i].m_MainProduct.product_type)
				{
					case (int)DataCenter.dsProductType.pdtCash:
						UIProductButton _CashProductButton = UnityEngine.Object.Instantiate(m_CashProductButtonPrefab);
						_CashProductButton.m_UIShopPanel = this;
						_CashProductButton.m_ProductData = m_ProductPacket[i];
						_CashProductButton.transform.SetParent(m_EmeraldGridRectTransform);
						_CashProductButton.transform.localScale = Vector3.one;
						_CashProductButton.transform.localPosition = Vector3.zero;
						_CashProductButton.Initial();
						break;
					case (int)DataCenter.dsProductType.pdtDice:
						UIProductButton _DiceProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
						_DiceProductButton.m_UIShopPanel = this;
						_DiceProductButton.m_ProductData = m_ProductPacket[i];
						_DiceProductButton.transform.SetParent(m_DiceGridRectTransform);
						_DiceProductButton.transform.localScale = Vector3.one;
						_DiceProductButton.transform.localPosition = Vector3.zero;
						_DiceProductButton.Initial();
						break;
					case (int)DataCenter.dsProductType.pdHot:
						UIProductButton _HotProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
						_HotProductButton.m_UIShopPanel = this;
						_HotProductButton.m_ProductData = m_ProductPacket[i];
						_HotProductButton.transform.SetParent(m_HotGridRectTransform);
						_HotProductButton.transform.localScale = Vector3.one;
						_HotProductButton.transform.localPosition = Vector3.zero;
						_HotProductButton.Initial();
						break;
					case (int)DataCenter.dsProductType.pdtOrb:
						UIProductButton _OrbProductButton = UnityEngine.Object.Instantiate(m_ProductButtonPrefab);
						_OrbProductButton.m_UIShopPanel = this;
						_OrbProductButton.m_ProductData = m_ProductPacket[i];
						_OrbProductButton.transform.SetParent(m_OrbGridRectTransform);
						_OrbProductButton.transform.localScale = Vector3.one;
						_OrbProductButton.transform.localPosition = Vector3.zero;
						_OrbProductButton.Initial();
						break;

					case (int)DataCenter.dsProductType.pdtMember:
						break;
					default:
						Debug.Log("參數無效");
						break;
				}
			}
			m_ProductIds.Clear();
			m_ProductPacket.Clear();
		}
		else
		{
			MonoSingleton<SocketNetManager>.Instance.IAPRestart();
		}
	}

	public void Release()
	{
		foreach (Transform _RectTransform in m_DiceGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_EmeraldGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_GoldGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_HotGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_ItemGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_MonsterGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
		foreach (Transform _RectTransform in m_OrbGridRectTransform)
		{
			Destroy(_RectTransform.gameObject);
		}
	}

	public void ShopEnd()
	{
		m_isBackToLobby = true;
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromShop();
	}

	public void SwitchToEmeraldGrid()
	{
		SwitchToEmeraldGrid(true);
	}

	private void SwitchToEmeraldGrid(bool _isButtonCall)
	{
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(true);
		if (m_EmeraldToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 1;
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Emerald );
			}
		}
	}

	public void SetEmeraldToggle()
	{
		m_GoldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_EmeraldToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void SwitchToGoldGrid()
	{
		SwitchToGoldGrid(true);
	}

	private void SwitchToGoldGrid(bool _isButtonCall)
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(true);

		if (m_GoldToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 4;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopGold );
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Gold );
			}
		}
	}

	public void SetGoldToggle()
	{
		m_EmeraldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_GoldToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void SwitchToDiceGrid()
	{
		SwitchToDiceGrid(true);
	}

	public void SwitchToDiceGrid( bool _isButtonCall )
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(true);
		if (m_DiceToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 5;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopDice );

			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Dice );
			}
		}

	}


	public void SetDiceToggle()
	{
		m_EmeraldToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_GoldToggle.isOn = false;
		m_DiceToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void SwitchToItemGrid()
	{
		SwitchToItemGrid(true);
	}

	private void SwitchToItemGrid(bool _isButtonCall)
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(true);
		if (m_ItemToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 2;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopItem );
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Item );
			}
		}
	}

	public void SetItemToggle()
	{
		m_EmeraldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_GoldToggle.isOn = false;
		m_ItemToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void SwitchToHotGrid()
	{
		SwitchToHotGrid(true);
	}

	private void SwitchToHotGrid(bool _isButtonCall)
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(true);
		if (m_HotToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 6;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopHot );
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Hot );
			}
		}
	}

	public void SetHotToggle()
	{
		Debug.Log("SetHOT");
		m_EmeraldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_GoldToggle.isOn = false;
		m_HotToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void SwitchToOrbGrid()
	{
		SwitchToOrbGrid(true);
	}

	private void SwitchToOrbGrid(bool _isButtonCall)
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(true);
		if (m_OrbToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 7;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopOrb );
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Orb );
			}
		}
	}

	public void SetOrbToggle()
	{
		m_EmeraldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_MonsterToggle.isOn = false;
		m_GoldToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_OrbToggle.isOn = true;
	}

	public void SwitchToMonsterGrid()
	{
		SwitchToMonsterGrid(true);
	}

	private void SwitchToMonsterGrid(bool _isButtonCall)
	{
		m_EmeraldGridRectTransform.parent.gameObject.SetActive(false);
		m_GoldGridRectTransform.parent.gameObject.SetActive(false);
		m_ItemGridRectTransform.parent.gameObject.SetActive(false);
		m_DiceGridRectTransform.parent.gameObject.SetActive(false);
		m_HotGridRectTransform.parent.gameObject.SetActive(false);
		m_OrbGridRectTransform.parent.gameObject.SetActive(false);
		m_MonsterGridRectTransform.parent.gameObject.SetActive(true);
		if (m_MonsterToggle.isOn)
		{
			if (!m_isStopPlaySound)
			{
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
			}

			MonoSingleton<StageManager>.Instance.m_ShopIndex = 3;
			MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
				.Instance
				.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectShopPet );
			
			if (_isButtonCall)
			{
				MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>
					.Instance
					.SendEvent( Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnShopLabelClicked, UIShopPanel.FirstPageEnumLList.Monster );
			}
		}

	}

	public void SetMonsterToggle()
	{
		m_EmeraldToggle.isOn = false;
		m_DiceToggle.isOn = false;
		m_ItemToggle.isOn = false;
		m_HotToggle.isOn = false;
		m_GoldToggle.isOn = false;
		m_MonsterToggle.isOn = true;
		m_OrbToggle.isOn = false;
	}

	public void RefreshProductData()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null);

		Invoke("RequestShopVerTimeoutAction", 8);
		MonoSingleton<SocketNetManager>.Instance.RequestShopVersion(RequestShopVerReaction);
	}

	private void RequestShopVerReaction(Packet.ShoppingMallVersionRes _respPak)
	{
		if (IsInvoking("RequestShopVerTimeoutAction"))
		{
			CancelInvoke("RequestShopVerTimeoutAction");
			if (_respPak.status_code == 1)
			{
				m_DataCenter.m_ServerShopVersion = _respPak.version_id;

				RequestShopData();
			}
		}
	}

	private void RequestShopVerTimeoutAction()
	{
		MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null);
	}

	private void RequestShopData()
	{
		Invoke("RequestShopDataTimeoutAction", 8);
		MonoSingleton<SocketNetManager>.Instance.RequestShopData(RequestShopDataReaction);
	}

	private void RequestShopDataReaction(Packet.ProductListRes _respPak)
	{
		if (IsInvoking("RequestShopDataTimeoutAction"))
		{
			CancelInvoke("RequestShopDataTimeoutAction");
			MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
			if (_respPak.status_code == 1)
			{
				m_DataCenter.m_ProductList.Clear();

				var mainProducts = from x in _respPak.product where x.belong <= 0 orderby x.sequence select x;
				foreach (var item in mainProducts)
				{
					m_DataCenter.m_ProductList.Add(
						new DataCenter.ProductData()
						{
							m_MainProduct = item
						});
				}

				var belongProducts = from x in _respPak.product where x.belong > 0 orderby x.sequence select x;
				foreach (var _IncomeProductData in belongProducts)
				{
					m_DataCenter.m_ProductList.Where(
							x => x.m_MainProduct.product_sid == _IncomeProductData.belong
					).ToList()
					.ForEach( y => y.m_BelongProduct.Add( _IncomeProductData ) );
				}

				m_DataCenter.m_LocalShopVersion = m_DataCenter.m_ServerShopVersion;
				RefreshProductIcon();

			}
			else
			{
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null);
			}
		}
	}

	private void RequestShopDataTimeoutAction()
	{
		MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null);
	}

	private void RefreshProductIcon()
	{
		firstPage = FirstPageEnumLList.None;
		Release();
		Initial();
	}
}
