/*
 * Runs the lobby main page. It shows the player's name, portrait, rank, gold and emerald totals,
 * and the mail, team and free-gacha badges. It turns each button's press and release pair into a
 * lobby phase change when the release counts as a tap rather than a drag. After the tutorial, each
 * enable rebuilds the pagesToShow queue of popups and shows only its first entry; each popup's
 * close handler removes itself and shows the next one. The limited-offer popup is built through a
 * chain of server and store callbacks that share one OpenLimitedPresetWindowFlowModel. A purchase
 * from it goes through the store, is confirmed by the server, syncs items and pets under named
 * Invoke timeouts, and may end by replaying gacha results through sv.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Packet;
using System.Linq;
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.Tool;
using UnityEngine.Events;
using System.Threading.Tasks;
using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Common.Utilities;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.RemoteConfig;
using Assets.OO.Scripts.QuickGuide;
using Assets.OO.Scripts.TapjoyPlacement.Flow;
using Assets.OO.Scripts.FirstPaymentNoticeWindow;
using System.Linq.Expressions;
using System.Threading.Tasks.Sources;
using UnityEngine.UI;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public class UIMainPage : MonoBehaviour
{
    #region Private const field
    
    /// <summary>
    /// Prefab paths for the first-payment window. OpenFirstPayWindow picks one by the configured
    /// reward rarity after clamping it to 4..5: 5 selects this path and 4 selects the next.
    /// </summary>
    private const string firstPaymentWindowRarity5PrefabPath = "UI/Prefabs/Lobby/WD_FirstTopup-1";
    private const string firstPaymentWindowRarity4PrefabPath = "UI/Prefabs/Lobby/WD_FirstTopup-2";
    /// <summary>
    /// Prefab for the limited-offer window, loaded in GetProductCurrencyAction once every product
    /// price has arrived.
    /// </summary>
    private const string limitedPresentWindowPrefabPath = "UI/Prefabs/Lobby/WD_PresentDetail_Two";

    #endregion

    #region Public field

    public ScrollRect m_ScrollRect;
    
    public PageMain m_PageMain;

    [Header("Runtime Ref.")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;
    public AudioManager m_AudioManager;
    public Animator m_StoryButtonAnimator;
    public Animator m_VersusButtonAnimator;
    public Animator m_TeamButtonAnimator;
    public Animator m_MailButtonAnimator;
    public Animator m_RankButtonAnimator;
    public Animator m_CommunityButtonAnimator;
    public Animator m_GachaButtonAnimator;
    public Animator m_ShopButtonAnimator;
    public Animator m_OptionButtonAnimator;
    public SceneLobbyMainPanel m_SceneLobbyMainPanel;

    [Space(10)]
    public RectTransform m_SingleStageBtnTrans;
    public RectTransform m_TeamBuildBtnTrans;
    public RectTransform m_GachaBtnTrans;
    public RectTransform m_ShopBtnTrans;
    public RectTransform m_CoinTreeBtnTrans;
    public RectTransform m_CoinTree1BtnTrans;
    public RectTransform m_VersusBtnTrans;
    

    [Header("Editor Ref")]
    public Transform m_MainPanelBtnRotTransform;

    public Text m_PlayerName;
    public Image m_PlayerImage;
    public Text m_PlayerRankTextComponent;
    public Text m_StaminaRemainTimeText;
    public Text m_StaminaRemainText;
    public Text m_GoldTextComponent;
    public Text m_EmeraldTextComponent;
    public GameObject mailStateGameObject;
    public Text mailStateTextComponent;
    public GameObject teamStateGameObject;
    public Text teamStateTextComponent;
    public Text newMessageCount;
    public GameObject m_GachaFreeMessageObj;
    public Text m_GachaFreeMessageText;

    [Header("Editor Param.")]
    [Tooltip("判斷拖拉的最小值, 越小越容易判定為拖動, 越大越容易判定為點擊 Default = 6.0")]
    public float m_DragFactorValue;
    [Tooltip("是否要跟DPI連動? 勾選的話移動距離會再乘上DPI(功能未實作)")]
    public bool m_IsDragAssociateWithDPI;
    
    /// <summary>
    /// Queue of lobby popups. Only the first entry is shown at a time, and every close handler
    /// removes its own window and then calls SetShow(true) on the new first entry, so the popups
    /// appear one after another in insertion order.
    /// </summary>
    public List<IWindowView> pagesToShow = new List<IWindowView>();
    /// <summary>
    /// Filled from a successful purchase response in PurchaseProductReaction, then handed to
    /// DataCenter and played by sv after the pet sync. An empty list means there is nothing to
    /// replay.
    /// </summary>
    List<GashaponRes> waitShowGachaResult = new List<GashaponRes>();

    /// <summary>
    /// Write-only counter display. A value of zero or below hides the text's parent object. If the
    /// text or its parent is missing, the value is dropped silently.
    /// </summary>
    public int newMsgCount
    {
        set
        {
            if (newMessageCount == null || newMessageCount.gameObject.transform.parent == null)
                return;
            newMessageCount.text = value.ToString();
            newMessageCount.gameObject.transform.parent.gameObject.SetActive(value > 0);
        }
    }
    #endregion

    #region Unity function
    /// <summary>
    /// Replaces any inspector-assigned runtime references with the live singletons, and takes every
    /// button animator from the lobby scene's main panel. The press handlers rely on these
    /// animators being set.
    /// </summary>
    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_AudioManager = MonoSingleton<AudioManager>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_SceneLobbyMainPanel = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_MainPanel;
        m_StoryButtonAnimator = m_SceneLobbyMainPanel.m_StoryUIAnimator;
        m_VersusButtonAnimator = m_SceneLobbyMainPanel.m_VersusUIAnimator;
        m_TeamButtonAnimator = m_SceneLobbyMainPanel.m_TeamUIAnimator;
        m_MailButtonAnimator = m_SceneLobbyMainPanel.m_MailUIAnimator;
        m_RankButtonAnimator = m_SceneLobbyMainPanel.m_RankUIAnimator;
        m_CommunityButtonAnimator = m_SceneLobbyMainPanel.m_CommunityUIAnimator;
        
        m_GachaButtonAnimator = m_SceneLobbyMainPanel.m_GachaUIAnimator;
        m_ShopButtonAnimator = m_SceneLobbyMainPanel.m_ShopUIAnimator;
        m_OptionButtonAnimator = m_SceneLobbyMainPanel.m_OptionUIAnimator;

    }

    #endregion

    #region Public function
    /// <summary>
    /// Fetches the player singleton again before filling the currency, rank and name texts, so the
    /// texts reflect the player data at the time of the call.
    /// </summary>
    public void Initial()
    {
        m_Player = MonoSingleton<Player>.Instance;
        RefreshPlayerAttStatus();
        m_PlayerName.text = m_Player.GetPlayerName();
    }

    /// <summary>
    /// Reads straight from the remote attribute data. The emerald text is the sum of both emerald
    /// pools, so 120 account emeralds plus 30 official emeralds shows "150".
    /// </summary>
    private void RefreshPlayerAttStatus()
    {
        m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
        m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();
        m_PlayerRankTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();
    }

    /// <summary>
    /// Refreshes the header and badges on every enable. The name is overwritten only for a bound
    /// account; otherwise the text keeps whatever Initial or an earlier enable set.
    /// </summary>
    private void OnEnable()
    {
        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
        {
            m_PlayerName.text = MonoSingleton<Player>.Instance.GetPlayerName();
        }
        RefreshPlayerImage();
        m_PlayerRankTextComponent.text = m_Player.m_RemoteAttData.battle_rank.ToString();
        RefeshPanelState();

        // The popup queue is cleared and rebuilt only once the tutorial is complete, so popups
        // from an earlier enable do not pile up.
        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
        {
            pagesToShow.Clear();
            // The flag is set before the guide is built, so the guide is queued at most once for
            // this local data, even if the player never closes it.
            if (!m_Player.m_LocalData.hasQuickGuideChecked)
            {
                m_Player.m_LocalData.hasQuickGuideChecked = true;
                GameObject resultObj = GameObject.Instantiate(((GameObject)Resources.Load("UI/WD_HowToPlay")).GetComponent<ResourceLink>().resource);
                QuickGuideView guideView = resultObj.gameObject.AddComponent<QuickGuideView>();
                guideView.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
                guideView.SetLocalPosition(Vector3.zero);
                guideView.SetLocalScale(Vector3.one);
                guideView.ResetOffset();
                pagesToShow.Add(guideView);
                // Closing the guide hides it, drops it from the queue, destroys it and shows
                // whatever is now first, such as the first-payment window or MainMenu.
                guideView.SetCloseButtonAction(delegate {
                    guideView.SetShow(false);
                    pagesToShow.Remove(guideView);
                    Destroy(guideView.gameObject);
                    pagesToShow.FirstOrDefault()?.SetShow(true);
                });
            }          

            if (MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.EnableFirstPaymentNotice).BooleanValue)
            {
                // All three conditions must hold: the pop count is still below the remote limit,
                // the session flag is set (OpenFirstPayWindow clears it), and the player owns no
                // purchased products.
                if (MonoSingleton<Player>.Instance.m_LocalData.firstPaymentPopTimes < MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.FirstPaymentPopLimitTimes).LongValue
                    && MonoSingleton<Player>.Instance.openFirstPaymentFlag
                    && MonoSingleton<Player>.Instance.m_RemoteData.purchased_product.Count <= 0)
                {
                    // Any is false on an empty stage list. The window opens only when stage
                    // 1103001 has an entry with a score above 5000.
                    if (MonoSingleton<Player>.Instance.m_RemoteData.map_stage.Any(_mapStage => _mapStage.map_id == 1103001 && _mapStage.map_score > 5000))
                    {
                        OpenFirstPayWindow();
                    }
                }
            }

            if (MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.EnableLimitedPresentNotice).BooleanValue)
            {
                // Unlike the first-payment check, this one runs no flag and no empty-purchases
                // check; it requires a pet taken through the emerald gacha.
                if (MonoSingleton<Player>.Instance.m_LocalData.specialOfferPopTimes < MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.SpecialOfferPopLimitTimes).LongValue)
                {
                    if (MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Any(_pet => _pet.take_status.ToUserPetTakeStatus() == UserPetTakeStatus.EmeraldGacha))
                    {
                        // All is true on an empty list, so a player with no purchases passes. The
                        // check fails once any purchased product has belong 0, which BuyProduct
                        // can cause by adding the bought main product.
                        if (MonoSingleton<Player>.Instance.m_RemoteData.purchased_product.All(_product => _product.belong != 0))
                        {
                            OpenLimitedPresentWindow();
                        }
                    }
                }
            }

            // MainMenu goes in after the guide and the first-payment window, so it is shown only
            // when it is first or after those close. The limited-offer window is added
            // asynchronously later, so it ends up behind MainMenu unless the queue is empty by
            // then.
            MainMenu mainMenu = new MainMenu();
            pagesToShow.Add(mainMenu);
            pagesToShow.FirstOrDefault()?.SetShow(true);
        }
    }

    void OpenFirstPayWindow()
    {
        // Clearing the flag makes the OnEnable condition fail on later enables until other code
        // sets it again.
        MonoSingleton<Player>.Instance.openFirstPaymentFlag = false;
        // The configured rarity is clamped so one of the two branches below always runs: a
        // configured 3 becomes 4 and a 7 becomes 5.
        int rewardRarity = Mathf.Clamp((int) MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.FirstPaymentRewardRarity).LongValue, 4, 5);
        UIFirstPaymentNoticeWindow firstPaymentPrefab = null;
        if (rewardRarity == 5)
        {
            firstPaymentPrefab = Resources.Load<GameObject>(firstPaymentWindowRarity5PrefabPath)?.GetComponent<ResourceLink>().resource.GetComponent<UIFirstPaymentNoticeWindow>();
        }

        if (rewardRarity == 4)
        {
            firstPaymentPrefab = Resources.Load<GameObject>(firstPaymentWindowRarity4PrefabPath)?.GetComponent<ResourceLink>().resource.GetComponent<UIFirstPaymentNoticeWindow>();
        }
        
        FirstPaymentNoticeWindowView firstPaymentWindow = Instantiate(firstPaymentPrefab).gameObject.AddComponent<FirstPaymentNoticeWindowView>();
        firstPaymentWindow.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);

        // The window is queued but not shown here. OnEnable's SetShow call on the first entry
        // shows it if the queue has no guide ahead of it.
        pagesToShow.Add(firstPaymentWindow);
        // Only closing counts toward the pop limit. The out-animation callback is registered
        // before SetShow(false), so it is in place when the hide animation ends and removes,
        // destroys and advances the queue.
        firstPaymentWindow.SetCloseButtonAction(delegate {
            MonoSingleton<Player>.Instance.m_LocalData.firstPaymentPopTimes++;
            firstPaymentWindow.SetAniOutAction(delegate {
                pagesToShow.Remove(firstPaymentWindow);
                Destroy(firstPaymentWindow.gameObject);
                pagesToShow.FirstOrDefault()?.SetShow(true);
            });
            firstPaymentWindow.SetShow(false);
        });

        // The go-to path switches the lobby to the shop after the out animation. It does not
        // increment firstPaymentPopTimes and does not remove the window from the queue.
        firstPaymentWindow.SetGoToButtonAction(delegate {
            firstPaymentWindow.SetAniOutAction(delegate { m_LobbyStage.ChangePhaseToShopFromMainMenu(); });
            firstPaymentWindow.SetShow(false);
        });
        firstPaymentWindow.SetGoToButtonActive(true);
    }

    /// <summary>
    /// A bound account requests the Facebook picture asynchronously, and RequestUserImageReaction
    /// fills it in later. Otherwise the portrait is the icon of the current team's captain.
    /// </summary>
    void RefreshPlayerImage()
    {
        if (m_Player.m_LocalData.m_IsBind)
        {
            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.RequestFBUserImage(m_Player.m_LocalData.m_FacebookID, RequestUserImageReaction);
        }
        else
        {
            // If the asset is missing or has no Image component, the exception is caught and the
            // portrait keeps its current sprite.
            try
            {
                UnityEngine.Object go = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_Player.m_LocalData.m_CurrentTeam.captain));
                m_PlayerImage.sprite = (go as GameObject).GetComponent<Image>().sprite;
            }
            catch (Exception e)
            {

            }
        }
    }

    /// <summary>
    /// A null sprite is ignored, so a failed Facebook download leaves both the portrait and the
    /// cached player image unchanged.
    /// </summary>
    void RequestUserImageReaction(Sprite _sprite)
    {
        if (_sprite != null)
        {
            m_PlayerImage.sprite = _sprite;
            m_Player.m_FacebookImage = _sprite;
        }
    }

    public void StoryButtonPressDown()
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", true);
    }

    /// <summary>
    /// The release always resets the pressed animation before any check, so a drag or a blocked tap
    /// still releases the button visually.
    /// </summary>
    public void StoryButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        // A locked story mode shows a localized message and stops here, before the phase check.
        if (m_Player.m_RemoteAttData.is_open_story_mode == 0) // player hadn't unlock challenge
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("UnlockChallenge"));
            return;
        }

        // changePahse false lets a caller end the press animation without navigating. The phase
        // guard only moves on when the lobby is still on the main menu.
        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
            m_LobbyStage.ChangePhaseToBrowseMapFromMainMenu();
    }

    public void VersusButtonPressDown()
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void VersusButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_VersusButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        // Same tap and phase rules as the story button, without the unlock check.
        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
            m_LobbyStage.ChangePhaseToSelectTeamFromMainMenu();
    }

    public void TeamButtonPressDown()
    {
        m_TeamButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void TeamButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_TeamButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
            m_LobbyStage.ChangePhaseToTeamEditFromMainMenu();
    }

    public void MailButtonPressDown()
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void MailButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        // Unlike the story, versus, team, gacha and shop buttons, this handler does not check the
        // current lobby phase, and neither do the rank, community, collect-book, option and
        // subscription handlers.
        if (changePahse)
            m_LobbyStage.ChangePhaseToMailFromMainMenu();
    }

    public void RankButtonPressDown()
    {
        m_RankButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void RankButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_RankButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse)
            m_LobbyStage.ChangePhaseToRankFromMainMenu();
    }

    public void CommunityButtonPressDown()
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void CommunityButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse)
            m_LobbyStage.ChangePhaseToCommunityFromMainMenu();
    }

    public void CollectBookButtonPressDown()
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void CollectBookButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_CommunityButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse)
            m_LobbyStage.ChangePhaseToCollectBookFromMainMenu();
    }

    public void GachaButtonPressDown()
    {
        m_GachaButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void GachaButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_GachaButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
            m_LobbyStage.ChangePhaseToGachaFromMainMenu();

    }

    public void ShopButtonPressDown()
    {
        m_ShopButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void ShopButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_ShopButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        // The two analytics events are sent only when the phase change is requested. The second
        // one carries the account emerald count without the official pool.
        if (changePahse && m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            m_LobbyStage.ChangePhaseToShopFromMainMenu();
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGoToPageClicked, Page.Shop);
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGoToShopClicked, m_Player.m_RemoteAttData.account_emerald);
        }

    }

    /// <summary>
    /// pagetype 0 opens the shop at index 1 and logs an analytics event, and pagetype 1 opens it at
    /// index 4. Any other value leaves m_ShopIndex as it was and still opens the shop, but only
    /// from the main-menu phase.
    /// </summary>
    public void GoToShop(int pagetype)
    {
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MainMenu)
        {
            if(pagetype == 0)
            {
                MonoSingleton<StageManager>.Instance.m_ShopIndex = 1;
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGoToPageClicked, Page.AddEmerald);
            }
            else if(pagetype == 1)
            {
                MonoSingleton<StageManager>.Instance.m_ShopIndex = 4;
            }
            m_LobbyStage.ChangePhaseToShopFromMainMenu();
        }
    }

    public void OptionButtonPressDown()
    {
        m_OptionButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void OptionButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_OptionButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        if (changePahse)
            m_LobbyStage.ChangePhaseToOptionFromMainMenu();

    }

    public void SubscriptionButtonPressDown()
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", true);
    }

    public void SubscriptionButtonPressUp(Vector2 _StartPos, Vector2 _EndPos, bool changePahse)
    {
        m_MailButtonAnimator.SetBool("Btn_Pressed", false);

        if (Vector2.Distance(_StartPos, _EndPos) > m_DragFactorValue)
            return;

        // Two analytics events are sent before the phase change, one for the page and one naming
        // the subscription product identifier.
        if (changePahse)
        {
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGoToPageClicked, Page.Subscription);
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnProductClicked, "com.magic.arena_subscription");
            m_LobbyStage.ChangePhaseToSubsctiptionFromMainMenu();
        }

    }

    /// <summary>
    /// Only x is used, tilting the button root and the camera root in opposite directions around z.
    /// x = 0.5 gives 0 degrees, x = 1 gives +10 for the buttons and -10 for the camera, and x = 0
    /// gives the reverse.
    /// </summary>
    public void RotUI(Vector2 _Vec2Value)
    {
        Quaternion temp = Quaternion.identity;
        temp.eulerAngles = new Vector3(0.0f, 0.0f, (_Vec2Value.x - 0.5f) * 20);
        m_MainPanelBtnRotTransform.transform.rotation = temp;

        temp.eulerAngles = new Vector3(0.0f, 0.0f, (_Vec2Value.x - 0.5f) * -20);
        m_SceneLobbyMainPanel.m_CamRotRoot.rotation = temp;
    }

    /// <summary>
    /// SetGold, SetDiamond and PlayDiamondAni forward to PageMain and do not touch the text
    /// components this class fills directly.
    /// </summary>
    public void SetGold(int gold)
    {
        m_PageMain.gold = gold;
    }

    public void SetDiamond(int diamond)
    {
        m_PageMain.diamond = diamond;
    }

    public void PlayDiamondAni()
    {
        m_PageMain.PlayDiamondAni();
    }

    public void RefeshPanelState()
    {
        // Only mail entries with a nonzero message_sid count toward the NEW badge, so an empty
        // mail list hides it.
        var mailCnt = MonoSingleton<DataCenter>.Instance.m_Data.m_MailDataList
            .FindAll(x => x.message_sid != 0).Count;
        mailStateTextComponent.text = "NEW";
        mailStateGameObject.SetActive(mailCnt > 0);

        teamStateTextComponent.text = "NEW";
        teamStateGameObject.SetActive(MonoSingleton<Player>.Instance.m_LocalData.m_NewCharacterIDList.Count > 0);

        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
        {
            m_GachaFreeMessageText.text = "FREE";
            // The FREE badge needs both a positive free-gacha status and remaining free draws.
            m_GachaFreeMessageObj.SetActive(MonoSingleton<Player>.Instance.m_FreeGachaStatus > 0
                && MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes > 0);
        }
        else
        {
            // 還沒完成教學時把抽獎中的通知隱藏
            m_GachaFreeMessageObj.SetActive(false);
        }
    }
    #endregion

    #region Private function
    
    /// <summary>
    /// Starts the limited-offer chain: shop version, then shop data, then store product list, then
    /// per-product prices, then the window. Each step stores its response in the shared flow model.
    /// The loading overlay shown here is hidden in RequestShopDataReaction.
    /// </summary>
    private void OpenLimitedPresentWindow()
    {
        OpenLimitedPresetWindowFlowModel newFlowModel = new OpenLimitedPresetWindowFlowModel();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        MonoSingleton<SocketNetManager>.Instance.RequestShopVersion(_verResp =>
        {
            newFlowModel.verResp = _verResp;
            RequestShopVersionReaction(newFlowModel);
        });
    }

    private void RequestShopVersionReaction(OpenLimitedPresetWindowFlowModel _flowModel)
    {
        // Passes the same model on, so the version response stored by the previous step is still
        // available when the shop data arrives.
        MonoSingleton<SocketNetManager>.Instance.RequestShopData(_shopDataResp =>
        {
            _flowModel.shopDataResp = _shopDataResp;
            RequestShopDataReaction(_flowModel);
        });
    }
    
    private void RequestShopDataReaction(OpenLimitedPresetWindowFlowModel _flowModel)
    {
        // Rebuilds DataCenter's product list from scratch with this response, replacing whatever
        // list was there.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<DataCenter>.Instance.m_ProductList.Clear();
        // Products with belong 0 or below become main entries, added in ascending sequence order.
        foreach (product _IncomeProductData in _flowModel.shopDataResp.product.Where(x => x.belong <= 0).OrderBy(y => y.sequence))
        {
            MonoSingleton<DataCenter>.Instance.m_ProductList.Add(new DataCenter.ProductData
            {
                m_MainProduct = _IncomeProductData,
            });
        }
        // Products with a positive belong are attached to every main entry whose product_sid
        // equals that belong. A child with no matching main entry is dropped.
        foreach (product _IncomeProductData in _flowModel.shopDataResp.product.Where(x => x.belong > 0).OrderBy(y => y.sequence))
        {
            MonoSingleton<DataCenter>.Instance.m_ProductList
                .Where(x => x.m_MainProduct.product_sid == _IncomeProductData.belong).ToList()
                .ForEach(y => y.m_BelongProduct.Add(_IncomeProductData));
        }
        MonoSingleton<DataCenter>.Instance.m_ServerShopVersion = _flowModel.verResp.version_id;
        // Only product_sid values shared by more than one main entry are kept. Of those, a group
        // stays only if some entry's identifier contains "limit" and its status is ReadyToSell.
        // For example, two entries with product_sid 7 form a group of two and stay if either is a
        // ready limited item.
        var groupsByProductSid = MonoSingleton<DataCenter>.Instance.m_ProductList.GroupBy(_productData => _productData.m_MainProduct.product_sid);
        var groupsByPhotoSid = groupsByProductSid.Where(_group => _group.Count() > 1);
        _flowModel.groups = groupsByPhotoSid.Where(_group => _group.Any(_product => _product.m_MainProduct.identifier.Contains("limit") && _product.m_MainProduct.status == (int) ShopStatus.ReadyToSell)).ToList();
        // Store identifiers are collected from every main product whose platform_type matches
        // Google Play, not just from the chosen groups.
        PlatformType type = PlatformType.PlatformType_None;
        type = PlatformType.GooglePlay;
        string[] arr = MonoSingleton<DataCenter>.Instance.m_ProductList.Where(_productData => _productData.m_MainProduct.platform_type == (int)type).Select(_data => _data.m_MainProduct.identifier).ToArray();
        MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetAllProductList(arr, delegate (bool _isSuccess)
        {
            // On store failure the IAP manager is restarted and the chain stops here. No window
            // opens, and the loading overlay is already hidden.
            if (!_isSuccess)
            {
                MonoSingleton<SocketNetManager>.Instance.IAPRestart();
                return;
            }
            GetProductListReactionAsync(_flowModel);
        });
    }

    /// <summary>
    /// Waits for one price lookup per product across all groups, then builds the window. With no
    /// groups, WhenAll completes at once and the window still opens with no priced products.
    /// </summary>
    private async void GetProductListReactionAsync(OpenLimitedPresetWindowFlowModel _flowModel)
    {
        await Task.WhenAll(_flowModel.groups.SelectMany(_group => _group).Select(_product => GetPriceTask(_product, _flowModel)));
        // 取得 currency
        GetProductCurrencyAction(_flowModel);
    }

    private Task GetPriceTask(DataCenter.ProductData _productData, OpenLimitedPresetWindowFlowModel _flowModel)
    {
        // Turns the store's callback into a Task, so the caller can await every price. If the
        // callback never runs, the task never completes and the window is never built.
        TaskCompletionSource<object> taskCompletionSource = new TaskCompletionSource<object>();
        MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetProductCurrency(_productData.m_MainProduct.identifier, (_isSuccess, _priceCurrency, _price, _priceAmountMicros) =>
        {
            // GroupBy puts each product in exactly one group, so each product is priced once and
            // these Add calls do not meet a duplicate key. BuyProduct later reads the price,
            // micros and currency back by the same product.
            _flowModel.priceDic.Add(_productData, _price);
            _flowModel.priceAmountMicrosDic.Add(_productData, _priceAmountMicros);
            _flowModel.currencyDic.Add(_productData, _priceCurrency);
            taskCompletionSource.SetResult(null);
        });
        return taskCompletionSource.Task;
    }

    private void GetProductCurrencyAction(OpenLimitedPresetWindowFlowModel _flowModel)
    {
        UILimitedPresentWindow limitedPresentWindowPrefab = Resources.Load<GameObject>(limitedPresentWindowPrefabPath)?.GetComponent<ResourceLink>().resource.GetComponent<UILimitedPresentWindow>();
        LimitedPresentWindowView limitedPresentWindow = Instantiate(limitedPresentWindowPrefab).gameObject.AddComponent<LimitedPresentWindowView>();
        limitedPresentWindow.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
        // The rarity here reuses the first-payment config and clamp, so the content key is either
        // "Sale_Special_Content_4" or "Sale_Special_Content_5".
        float rewardRarity = Mathf.Clamp((int) MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.FirstPaymentRewardRarity).LongValue, 4, 5);
        string contentKey = $"Sale_Special_Content_{rewardRarity}";
        limitedPresentWindow.SetContent(LanguageParser.GetText(contentKey));
        pagesToShow.Add(limitedPresentWindow);
        // The window is shown at once only if the queue was empty before it was added. Otherwise
        // it waits until the pages ahead of it close and the queue advances to it.
        if (pagesToShow.FirstOrDefault().Equals(limitedPresentWindow))
        {
            pagesToShow.FirstOrDefault()?.SetShow(true);
        }
        
        // Picking a present destroys the window before starting the purchase, without a
        // confirmation step and without updating the pop counter.
        limitedPresentWindow.SetPresents(_flowModel, delegate (DataCenter.ProductData _productData)
        {
            Destroy(limitedPresentWindow.gameObject);
            BuyProduct(_productData, _flowModel);
        });
        // Closing asks for confirmation first. Yes counts a pop, animates out, removes the window
        // from the queue and shows the next page; no only hides the dialog and leaves the window
        // open.
        limitedPresentWindow.SetCloseButtonAction(delegate {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("Sale_Special_Ask_Close"), true, delegate
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
                MonoSingleton<Player>.Instance.m_LocalData.specialOfferPopTimes++;
                limitedPresentWindow.SetAniOutAction(delegate {
                    pagesToShow.Remove(limitedPresentWindow);
                    Destroy(limitedPresentWindow.gameObject);
                    pagesToShow.FirstOrDefault()?.SetShow(true);
                });
                limitedPresentWindow.SetShow(false);
            }, delegate
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
            });

        });
    }
    
    /// <summary>
    /// Buys through the store, reports analytics with the prices fetched earlier, and on success
    /// asks the server to confirm the purchase with the store's signature or receipt and its JSON.
    /// </summary>
    private void BuyProduct(DataCenter.ProductData _productData, OpenLimitedPresetWindowFlowModel _flowModel)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        MonoSingleton<SocketNetManager>.Instance.m_IAPManager.BuyProduct(_productData.m_MainProduct.identifier, delegate (bool _isSuccess, string _iAndroidSignature_OrIosBase64EncodedTransactionReceipt, string _iAndroidOriginalJson)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            // The micros value is scaled by 0.0001 and truncated: 1,990,000 micros gives 199.
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnProductPurchased, _isSuccess, _iAndroidOriginalJson, (int)(_flowModel.priceAmountMicrosDic[_productData] * 0.0001), _flowModel.currencyDic[_productData], _productData.m_MainProduct.item_amount);
            if (_isSuccess)
            {
                // Limitation products send an extra event with the store's localized price string
                // and the product's own price field.
                if (_productData.m_MainProduct.product_type == (int)Product.ProductType.LimitationProduct)
                {
                    MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.BuyJuniorPackage, _productData.m_MainProduct.identifier.ToString(), _flowModel.priceDic[_productData], _productData.m_MainProduct.price);
                }
                MonoSingleton<SocketNetManager>.Instance.RequestPurchaseProduct(_productData.m_MainProduct.product_sid, _iAndroidSignature_OrIosBase64EncodedTransactionReceipt, _iAndroidOriginalJson, _resp =>
                {
                    PurchaseProductReaction(_resp, _productData, _flowModel);
                });
                // The product is added to the local purchase list right away, before the server
                // replies. This makes the first-payment condition fail from then on, since it
                // needs an empty purchase list.
                MonoSingleton<Player>.Instance.m_RemoteData.purchased_product.Add(_productData.m_MainProduct);
            }
            else
            {
                // On store failure the overlay and cover mask are cleared and a purchase-failed
                // dialog is shown, and its button only closes it.
                UILoading tempLoading = MonoSingleton<UIManager>.Instance.m_UILoading;
                tempLoading.HideSmallLoading();
                tempLoading.CloseCoverMask();
                tempLoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, delegate ()
                {
                    tempLoading.HideCheckMsg();
                }, null, true);
            }
        });
    }
    
    private void PurchaseProductReaction(ProductPurchaseRes _RespPak, DataCenter.ProductData _productData, OpenLimitedPresetWindowFlowModel _flowModel)
    {
        UILoading uiLoading = MonoSingleton<UIManager>.Instance.m_UILoading;
        // The UI is updated only if the named purchase-timeout Invoke is still pending, or if the
        // product's currency field is 3 or 4. Otherwise this response changes nothing.
        bool shouldUpdateUI = IsInvoking("PurchaseProductTimeoutAction");

        if (_productData.m_MainProduct.currency == 3 || _productData.m_MainProduct.currency == 4)
        {
            shouldUpdateUI = true;
        }
        if (shouldUpdateUI)
        {
            if (IsInvoking("PurchaseProductTimeoutAction"))
            {
                CancelInvoke("PurchaseProductTimeoutAction");
            }
            uiLoading.HideSmallLoading();
            uiLoading.CloseCoverMask();
            // Status 1 is success. It decrements a positive purchase limit, keeps the gacha
            // results for sv and syncs player data. Any other status shows the localized text for
            // "StatusCode" followed by the code, so code 5 reads key "StatusCode5".
            if (_RespPak.status_code == 1)
            {
                if (_productData.m_MainProduct.limit_number > 0)
                {
                    _productData.m_MainProduct.limit_number--;
                }
                waitShowGachaResult = _RespPak.gashapon_responses;

                SyncPlayerData(_productData);
                return;
            }
            uiLoading.ShowMsg(LanguageParser.GetText("StatusCode" + _RespPak.status_code), true);
        }
    }
    
    private void SyncPlayerData(DataCenter.ProductData _productData)
    {
        // Only fragment products trigger the item and pet sync. Any other item type just clears
        // the loading overlay, so no success dialog or gacha replay follows.
        int productType = _productData.m_MainProduct.item_type;
        if (productType == (int)Packet.ItemType.Fragment)
        {
            SyncPlayerPropAndCharacterData();
            return;
        }
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
    }
    
    private void SyncPlayerPropAndCharacterData()
    {
        // The pending named Invoke acts as the timeout marker. Each reply handler acts only while
        // it is still pending, so a reply that arrives after the timeout has fired is ignored.
        Invoke("SyncPlayerPropAndCharacterDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(PropDataReaction);
    }
    
    private void PropDataReaction(ReplyUserItemData _respPak)
    {
        // The timeout is cancelled and, on success, armed again for the second request, so the
        // pet-data reply is guarded in the same way. On failure only a log line is written and the
        // flow ends with the overlay still shown.
        if (IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction"))
        {
            CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");
            if (_respPak.header_base.status_code == 1)
            {
                Invoke("SyncPlayerPropAndCharacterDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerMonsterData(CharacterDataReaction);
                return;
            }
            Debug.Log("同步物品失敗");
        }
    }
    
    private void CharacterDataReaction(ReplyUserPetData _RespData)
    {

        // A reply that arrives after the timeout fired, or one with a status other than 1, is
        // ignored without clearing the overlay.
        if (IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction"))
        {
            CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");
            if (_RespData.header_base.status_code == 1)
            {
                m_Player.CheckUserPets();
                // Server balances overwrite the local ones. RefreshPlayerFund then redraws only
                // the emerald text; the gold text is left as it was.
                this.m_Player.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
                this.m_Player.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;
                this.m_Player.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                RefreshPlayerFund();
                //物品购买成功特效
                PurchaseSuccessEffect();
                UILoading tempLoading = MonoSingleton<UIManager>.Instance.m_UILoading;
                // With pending gacha results, both buttons of the success dialog close it, publish
                // the results to DataCenter and start the replay in sv. Without results, the
                // dialog just closes.
                if (waitShowGachaResult.Count > 0)
                {
                    Action yesAction = delegate
                        {
                            tempLoading.HideCheckMsg();
                            MonoSingleton<DataCenter>.Instance.lastGachaResultList = waitShowGachaResult;
                            sv();
                        };

                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, yesAction, yesAction);
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, delegate ()
                    {
                        tempLoading.HideCheckMsg();
                    });
                }
                return;
            }
        }
    }

    void RefreshPlayerFund()
    {
        m_EmeraldTextComponent.text = (m_Player.m_RemoteAttData.account_emerald + m_Player.m_RemoteAttData.official_emerald).ToString();
    }

    void PurchaseSuccessEffect()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)SoundType.NoticeCheer);
    }

    //抽慰问品动画
    void sv()
    {
        // Returns without building anything when there are no stored gacha results. Otherwise it
        // clears the lobby stage's gacha data, builds the capsule scene, the result windows and
        // the gacha page, and only then switches the lobby phase.
        if (waitShowGachaResult.Count == 0)
        {
            return;
        }
        LobbyStage lobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        LobbySceneRoot lobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
        UILobby uilobby = MonoSingleton<UIManager>.Instance.m_UILobby;
        lobbyStage.m_GachaData = null;
        lobbyStage.m_GachaCount = 0;

        // The capsule panel is parented under the lobby scene root and registered there with the
        // emerald gacha type and an emptied result list.
        SceneLobbyGachaShowPanel temp2 = UnityEngine.Object.Instantiate(Assets.OO.Scripts.Tool.ResourceLink.Load<SceneLobbyGachaShowPanel>("UI/Prefabs/2.5D/2.5D_Capsule"), (Transform)lobbySceneRoot.transform);
        temp2.transform.Reset();
        temp2.gameObject.SetActive(true);

        lobbySceneRoot.m_GachaShowPanel = temp2;
        lobbySceneRoot.m_GachaShowPanel.m_LastGachaType = UIGacha.GachaTypeList.Emerald;
        lobbySceneRoot.m_GachaShowPanel.lastGachaResultList.Clear();

        // The multi-result window is flagged as coming from the main page.
        UIGetMultipleCharacterWindow tempUGC = GameObject.Instantiate(Assets.OO.Scripts.Tool.ResourceLink.Load<UIGetMultipleCharacterWindow>("UI/Prefabs/Lobby/Capsule_RoleIconX10"), uilobby.windowTransform);
        tempUGC.transform.Reset();
        tempUGC.gameObject.SetActive(true);
        uilobby.m_UIGetMultipleCharacterWindow = tempUGC;
        uilobby.m_UIGetMultipleCharacterWindow.getCharacterFromMain = true;

        UIGetCharacterWindow tempUGCWindow = GameObject.Instantiate(Assets.OO.Scripts.Tool.ResourceLink.Load<UIGetCharacterWindow>("UI/Prefabs/Lobby/Capsule_RoleGet"), uilobby.windowTransform);
        tempUGCWindow.transform.Reset();
        tempUGCWindow.gameObject.SetActive(true);
        uilobby.m_UIGetCharacterWindow = tempUGCWindow;

        UIGetDupeCharWindow tempUGDCWindow = GameObject.Instantiate(Assets.OO.Scripts.Tool.ResourceLink.Load<UIGetDupeCharWindow>("UI/Prefabs/Lobby/Capsule_RoleGetOwn"), uilobby.windowTransform);
        tempUGDCWindow.transform.Reset();
        tempUGDCWindow.gameObject.SetActive(true);


        // Each result icon is linked to the single-result and duplicate-result windows, so those
        // two windows must be instantiated before this loop.
        foreach (UIGetCharacterIcon item in tempUGC.m_UIGetCharacterIconAry)
        {
            item.m_UIGetCharacterWindow = tempUGCWindow;
            item.uiGetDupeCharWindow = tempUGDCWindow;
        }



        UIGachaShow temp1 = UnityEngine.Object.Instantiate(Assets.OO.Scripts.Tool.ResourceLink.Load<UIGachaShow>("UI/Prefabs/Lobby/Page/Capsule"), (Transform)uilobby.pageTransform);
        temp1.transform.Reset();
        temp1.gameObject.SetActive(true);
        uilobby.m_UIGachaShow = temp1;
        // The phase change comes last, after every lobby and scene reference above has been
        // assigned.
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromMainMenu();
    }

    #endregion
    /// <summary>
    /// Carries the responses and prices of one limited-offer flow from the first request through to
    /// the purchase, so every callback in the chain works on the same data.
    /// </summary>
    public class OpenLimitedPresetWindowFlowModel
    {
        public ShoppingMallVersionRes verResp;
        public ProductListRes shopDataResp;
        /// <summary>
        /// Product groups chosen in RequestShopDataReaction. They decide which products get priced
        /// and are passed to the window.
        /// </summary>
        public List<IGrouping<int, DataCenter.ProductData>> groups;
        /// <summary>
        /// Filled by GetPriceTask, one entry per grouped product: the store's price string, its
        /// micros amount and its currency code. BuyProduct reads them back by the same product.
        /// </summary>
        public Dictionary<DataCenter.ProductData, string> priceDic = new Dictionary<DataCenter.ProductData, string>();
        public Dictionary<DataCenter.ProductData, long> priceAmountMicrosDic = new Dictionary<DataCenter.ProductData, long>();
        public Dictionary<DataCenter.ProductData, string> currencyDic = new Dictionary<DataCenter.ProductData, string>();
    }
}
