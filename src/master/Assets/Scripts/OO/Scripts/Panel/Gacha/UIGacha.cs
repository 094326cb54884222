/*
 * Drives one gacha machine card in the lobby. It takes the machine record assigned to m_GachaData
 * and fills in the name, cost, banner and remaining-time texts, and for most machines it spawns
 * one of three pet models. The owning panel must set m_GachaData and call Initial before Unity
 * runs Start, because Start reads the expireTime that Initial computes. A draw request goes from
 * StartGacha to a purchase dialog or an ad, and then to ConfirmGachaAction. ConfirmGachaAction
 * checks the player's balance again before handing the count to the lobby stage. OpenGachaInfo
 * loads a collection book view, keeps it in collecbook and moves the character model while the
 * book is open.
 */
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.CollectBook;
using Assets.OO.Scripts.Subscription;
using Assets.OO.Scripts.Tool;
using Packet;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;
using UnityDebug = UnityEngine.Debug;

public class UIGacha : MonoBehaviour
{
    public enum GachaTypeList
    {
        Emerald,
        Gold,
        Event
    }

    [Header("Editor Param.")]
    public string loadBannerPath;

    /// <summary>
    /// When false, CharacterAnimatorPlay returns without touching the animator.
    /// </summary>
    public bool enableCharacterModelAttackPreview;

    [Header("Runtime Ref.")]
    public GashaponMachine m_GachaData;

    [Header("Runtime Param.")]
    public DateTime expireTime;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;

    [Space(10f)] public Text GachaBannerTextComponent;

    public Text GachaNameTextComponent;
    public Text GachaOneButtonCostNumTextComponent;
    public Text GachaTenButtonCostNumTextComponent;
    public Text GachaRemainTimeTextComponent;

    public Text GachaFreeGet5StarTextComponent;

    public Image gachaBannerImageComponent;

    [Space(10f)] public Transform m_GachaOneButtonTransform;

    public Transform m_GachaTenButtonTransform;

    public GameObject gachaInfoButton;

    [Space(10f)] public Transform characterModelTransform;

    public UINoticeWindow uINoticeWindowPrefab;

    /// <summary>
    /// Number of draws waiting for confirmation; StartGacha sets it and ConfirmGachaAction reads it
    /// when the dialog or ad callback fires.
    /// </summary>
    private int m_WaitConfirmGachaCount;

    public void Initial()
    {
        InitialCharacterModel();
        InitialExpireTime();
        InitialGachaInfoButton();
    }

    private void InitialCharacterModel()
    {
        // Machine codes 200001 and 500001 get no model; Start skips CharacterInCoroutine for the
        // same two codes, because that coroutine reads the model under characterModelTransform.
        if (m_GachaData.machine_code == 200001 || m_GachaData.machine_code == 500001) return;
        //先增加一個暫時性的更新亂數種子機制
        UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
        // Range with int bounds excludes the upper bound, so this yields 1, 2 or 3, one for each
        // pet_code field.
        var randomRepresentPet = UnityEngine.Random.Range(1, 4);
        var petID = "";
        switch (randomRepresentPet)
        {
            case 1:
                petID = m_GachaData.pet_code_one;
                break;
            case 2:
                petID = m_GachaData.pet_code_two;
                break;
            case 3:
                petID = m_GachaData.pet_code_three;
                break;
        }

        // Any exception while loading or setting up the model is caught and ignored, which leaves
        // characterModelTransform without a child.
        try
        {
            var path_body = "CharacterModel/" + petID + "/";
            var model_body =
                Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(path_body + petID)) as GameObject;
            // The prefab's own scale is saved and restored because SetParent without a second
            // argument keeps world scale, which would change the local scale under the UI parent.
            var orgScale = model_body.transform.localScale;
            model_body.transform.SetParent(characterModelTransform);
            model_body.transform.localPosition = Vector3.zero;
            model_body.transform.localScale = orgScale;
            model_body.transform.localRotation = Quaternion.identity;
            // AlwaysAnimate keeps the animator updating even when no camera renders the model.
            model_body.GetComponentInChildren<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            model_body.SetLayerRecursively(5); //UI
        }
        catch (Exception e)
        {
        }
    }

    private void InitialExpireTime()
    {
        // An expiry_date of 0 means no end time; the MaxValue also tells Start not to run the
        // countdown.
        if (m_GachaData.expiry_date == 0)
        {
            expireTime = DateTime.MaxValue;
            expireTime = DateTime.SpecifyKind(expireTime, DateTimeKind.Utc); //強制設定Kind才可以轉換時區...
            return;
        }

        // The free machine shows its remaining free draws instead of a countdown. expireTime is
        // left at its default, which compares equal to DateTime.MinValue, so Start schedules no
        // refresh.
        if (m_GachaData.machine_code == 400001)
        {
            if (MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes > 0)
            {
                LanguageParser.GetCurrentFont(GachaRemainTimeTextComponent);
                GachaRemainTimeTextComponent.text = MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes.ToString();
                GachaRemainTimeTextComponent.transform.parent.gameObject.SetActive(true);
            }

            return;
        }

        //由於GS傳送來的運算是使用GS台灣時間生成的 但是Client端使用的時區是協調世界時UTC+0 故做相差8小時的時間校正
        if (DateTime.TryParseExact(m_GachaData.expiry_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out expireTime))
        {
            // expiry_date is read as a 12-digit yyyyMMddHHmm number and then shifted, so a parsed
            // 20:00 becomes 12:00 UTC.
            expireTime = DateTime.SpecifyKind(expireTime, DateTimeKind.Utc);
            expireTime = expireTime.AddHours(-8);
            return;
        }

        // A value that does not fit the format ends here as MinValue, which Start treats as having
        // no countdown.
        expireTime = DateTime.MinValue;
        expireTime =
            DateTime.SpecifyKind(expireTime, DateTimeKind.Utc); //強制設定Kind才可以轉換時區...
    }

    private void InitialGachaInfoButton()
    {
        gachaInfoButton.SetActive(true);
    }

    void Start()
    {
        LanguageParser.GetCurrentFont(GachaNameTextComponent);
        // machine_name is a text key looked up in the current language.
        GachaNameTextComponent.text = LanguageParser.GetText(m_GachaData.machine_name);

        // The free machine leaves its cost labels unchanged. The others show the single price and
        // ten times it, for example x 300 and x 3000.
        if (m_GachaData.machine_code != 400001)
        {
            GachaOneButtonCostNumTextComponent.text = "x " + m_GachaData.machine_pay_amount.ToString();
            GachaTenButtonCostNumTextComponent.text = "x " + (m_GachaData.machine_pay_amount * 10).ToString();
        }

        InitialBanner();

        if (m_GachaData.machine_code != 200001 && m_GachaData.machine_code != 500001) StartCoroutine(CharacterInCoroutine());

        // With no expiry, the remaining-time box is hidden and no countdown starts.
        if (m_GachaData.expiry_date == 0)
        {
            if (GachaRemainTimeTextComponent != null) GachaRemainTimeTextComponent.transform.parent.gameObject.SetActive(false);

            return;
        }

        // RefreshRemainTime is called by name, once at once and then every second.
        if (GachaRemainTimeTextComponent != null && expireTime != DateTime.MaxValue && expireTime != DateTime.MinValue) InvokeRepeating("RefreshRemainTime", 0f, 1f);
    }

    private void InitialBanner()
    {
        // banner_id is zero-padded to five digits, so 42 becomes A00042. The asset is then loaded
        // from loadBannerPath + A00042/A00042, and its Image supplies the sprite.
        var bannerResourceID = "A" + m_GachaData.banner_id.ToString("00000");
        try
        {
            gachaBannerImageComponent.sprite =
                (MonoSingleton<ResourceManager>.Instance.LoadAsset(loadBannerPath + bannerResourceID + "/" +
                                                                   bannerResourceID) as GameObject)
                .GetComponent<Image>().sprite;

            if (m_GachaData.machine_code == 100001)
            {
                var resourceName = bannerResourceID + "_Capsule";
                LanguageParser.GetCurrentFont(GachaNameTextComponent);
                GachaBannerTextComponent.text = LanguageParser.GetText(resourceName);
            }
            else if (m_GachaData.machine_code == 400001)
            {
                var resourceName = bannerResourceID + "_Capsule";

                GachaFreeGet5StarTextComponent.gameObject.SetActive(false);

                // The five-star note appears only when the player's free-gacha status is positive
                // and equal to this machine's expiry_date.
                if (MonoSingleton<Player>.Instance.m_FreeGachaStatus > 0 &&
                    MonoSingleton<Player>.Instance.m_FreeGachaStatus == m_GachaData.expiry_date)
                    GachaFreeGet5StarTextComponent.gameObject.SetActive(true);

                LanguageParser.GetCurrentFont(GachaNameTextComponent);
                GachaBannerTextComponent.text = LanguageParser.GetText(resourceName);
            }
        }
        catch (Exception ex)
        {
        }
    }

    private IEnumerator CharacterInCoroutine()
    {
        // Reads the first child of characterModelTransform, which InitialCharacterModel created.
        var modelAnimator = characterModelTransform.GetChild(0).GetComponentInChildren<Animator>();

        while (modelAnimator.isActiveAndEnabled == false || modelAnimator.gameObject.activeInHierarchy == false) yield return null;

        // The loop above polls each frame until both the animator and its object are active; only
        // then is the Monster_In flag set.
        modelAnimator.SetBool("Monster_In", true);
    }

    private void RefreshRemainTime()
    {
        // The free machine has no countdown.
        if (m_GachaData.machine_code == 400001)
            return;

        // Only the largest nonzero unit is shown. For example, 1 day 5 hours reads Remain 1 Day, 3
        // hours 10 minutes reads Remain 3 Hour, and anything under a minute reads Remain 0 Minute.
        var remainTime = expireTime - DateTime.UtcNow;
        var result = "";
        if (remainTime.Days > 0)
            result = string.Format("{0}{1}{2}", LanguageParser.GetText("Remain"),
                remainTime.Days.ToString(),
                LanguageParser.GetText("Day"));
        else if (remainTime.Hours > 0)
            result = string.Format("{0}{1}{2}", LanguageParser.GetText("Remain"),
                remainTime.Hours.ToString(),
                LanguageParser.GetText("Hour"));
        else if (remainTime.Minutes > 0)
            result = string.Format("{0}{1}{2}", LanguageParser.GetText("Remain"),
                remainTime.Minutes.ToString(),
                LanguageParser.GetText("Minute"));
        else if (remainTime.Seconds > 0)
            result = string.Format("{0}{1}{2}", LanguageParser.GetText("Remain"), "0",
                LanguageParser.GetText("Minute"));

        else Destroy(gameObject);
        // When no time remains the card is destroyed. Destroy takes effect after the current
        // frame, so the label is still set to the empty result first.
        LanguageParser.GetCurrentFont(GachaRemainTimeTextComponent);
        GachaRemainTimeTextComponent.text = result;
    }

    public void StartGacha(int _GachaCount)
    {
        // machine_currency picks the payment path; a currency matching none of the four cases does
        // nothing.
        var gachaCurrency = m_GachaData.machine_currency;
        switch (gachaCurrency)
        {
            case (int)ItemType.Gold:
                m_WaitConfirmGachaCount = _GachaCount;
                var gachaPurchaseGoldMessage = _GachaCount == 1 ? LanguageParser.GetText("Capsule_once") : LanguageParser.GetText("Capsule_ten");
                // The price goes in the gold slot with -1 in the emerald slot, and
                // ConfirmGachaAction is passed as the gold confirm callback; the emerald case
                // mirrors this.
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(gachaPurchaseGoldMessage, false, null, _GachaCount * m_GachaData.machine_pay_amount, -1, ConfirmGachaAction, null, null);
                MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)FlowSEList.UI_030);
                break;

            case (int)ItemType.Emerald:
                m_WaitConfirmGachaCount = _GachaCount;
                var gachaPurchaseEmeraldMessage = _GachaCount == 1 ? LanguageParser.GetText("Capsule_once") : LanguageParser.GetText("Capsule_ten");
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(gachaPurchaseEmeraldMessage, false, null, -1, _GachaCount * m_GachaData.machine_pay_amount, null, ConfirmGachaAction, null);
                MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)FlowSEList.UI_030);
                break;

            case (int)ItemType.SubscriptionAd:
                // A single draw with no dialog; CheckPlayerResource always passes this currency.
                m_WaitConfirmGachaCount = 1;

                ConfirmGachaAction();
                break;

            case (int)ItemType.Ad:
                MonoSingleton<UIManager>.Instance.ShowConnectSmallLoading();
                // The loading overlay stays up until the ad result arrives. Only a finished ad
                // leads to a draw, and subscribers get two draws instead of one.
                MonoSingleton<Service>.Instance.WatchAdvertisemant(UsageFlow.Gasha, _result =>
                {
                    MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();
                    if (_result != Result.Finished)
                        return;

                    m_WaitConfirmGachaCount = 1;

                    if (MonoSingleton<SubscriptionService>.Instance.IsSubscribed())
                        m_WaitConfirmGachaCount++;

                    ConfirmGachaAction();
                });
                break;
        }
    }

    private void ConfirmGachaAction()
    {
        // Callbacks can arrive after the lobby has left the gacha phase, so nothing happens unless
        // the phase is still Gacha.
        if (MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.Gacha)
            return;

        // The balance is checked again here, after the dialog, against the stored count.
        if (!CheckPlayerResource(m_WaitConfirmGachaCount))
        {
            switch (m_GachaData.machine_currency)
            {
                case (int)ItemType.Emerald:
                    MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"), false, null, null, GoToShop, null, false, "Yes", "No");
                    break;

                case (int)ItemType.Gold:
                    MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
                    // For gold, the first button asks friends when m_IsBind is set and otherwise
                    // shows the NeedConnectFB message; the second button opens the gold shop page.
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, () =>
                    {
                        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
                        {
                            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.OpenAskGoldWindow();
                        }
                        else
                        {
                            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
                            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"), false, null, null);
                        }
                    }, GoToShopGold, null, null, false, LanguageParser.GetText("FromFriends"), LanguageParser.GetText("ToShop"));
                    break;
            }
            return;
        }

        // This flag stops the panel's Update from closing the panel on escape while the draw runs.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaPanel.m_isInGachaFlow = true;
        MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGachaConfirmed, m_GachaData.machine_currency, m_WaitConfirmGachaCount);
        // The stage receives the machine record and the confirmed count.
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromGacha(m_GachaData, m_WaitConfirmGachaCount);
    }

    private void GoToShop()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<StageManager>.Instance.m_ShopIndex = 1; //寶石頁的index
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGacha();
    }

    private void GoToShopGold()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<StageManager>.Instance.m_ShopIndex = 4; //金幣頁的index
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGacha();
    }

    private bool CheckPlayerResource(int _GachaCount)
    {
        bool result;
        var gachaCurrency = m_GachaData.machine_currency;
        switch (gachaCurrency)
        {
            case (int)ItemType.Gold:

                // Gold compares the account balance against count times price; ten draws at 300
                // need 3000.
                result = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold >= _GachaCount * m_GachaData.machine_pay_amount;
                return result;

            case (int)ItemType.Emerald:

                // Both emerald balances count together: 200 + 150 = 350 covers one draw at 300 but
                // not ten.
                result = MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald +
                  MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald >= _GachaCount * m_GachaData.machine_pay_amount;
                return result;

            case (int)ItemType.SubscriptionAd:

                return true;

            case (int)ItemType.Ad:
                return true;
        }

        // Any other currency is treated as unaffordable.
        return false;
    }

    public void OpenGachaInfo()
    {
        var loadingUI = MonoSingleton<UIManager>.Instance.m_UILoading;
        loadingUI.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        // The spinner stays up until the async load returns. The loaded object's ResourceLink
        // gives the prefab that is actually instantiated, and CollectBookView is added to it at
        // runtime.
        MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(GetInfoPath(), _obj =>
        {
            loadingUI.HideSmallLoading();

            var collectBookView = Instantiate(((GameObject)_obj).GetComponent<ResourceLink>().resource).AddComponent<CollectBookView>();

            // Closing the book destroys it, clears collecbook and moves the character model back.
            collectBookView.SetCloseButtonAction(() =>
            {
                Destroy(collecbook.gameObject);
                collecbook = null;

                CharacterModelShow(true);
            });

            collectBookView.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            collectBookView.transform.localPosition = Vector3.zero;
            collectBookView.transform.localScale = Vector3.one;

            collectBookView.ResetOffset();
            collectBookView.SetShow(true);

            collectBookView.SetPetIconClickAction(OpenPetInfo);

            CharacterModelShow(false);

            collecbook = collectBookView;
        });
    }

    /// <summary>
    /// The panel checks this to decide whether escape closes the book or the whole panel.
    /// </summary>
    public CollectBookView collecbook;

    private void CharacterModelShow(bool _show)
    {
        // Does nothing without a model anchor. Otherwise only the z of the anchor's parent
        // changes: -250 when shown and 225 when hidden.
        if (!characterModelTransform)
            return;

        if (_show)
        {
            var oldTransformPos = characterModelTransform.parent.localPosition;
            characterModelTransform.parent.localPosition = new Vector3(oldTransformPos.x, oldTransformPos.y, -250);
        }
        else
        {
            var oldTransformPos = characterModelTransform.parent.localPosition;
            characterModelTransform.parent.localPosition = new Vector3(oldTransformPos.x, oldTransformPos.y, 225);
        }
    }

    private string GetInfoPath()
    {
        // Only currency values 2 and 5 have an info prefab; any other value yields an empty path.
        switch (m_GachaData.machine_currency)
        {
            case 2: return "Prefab/UI/Lobby/WD_RoleBook_Gacha1";
            case 5: return "Prefab/UI/Lobby/WD_RoleBook_Gacha2";
            default: return string.Empty;
        }
    }

    private void OpenPetInfo(UIMonsterButton _button)
    {
        if (MonoSingleton<UIManager>.Instance.m_UILobby == null)
            return;

        if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel == null)
            return;

        // The pet ID is the last underscore-separated part of the icon sprite's name, so a sprite
        // named X_Y_123 gives 123.
        var petID = _button.m_CharacterImageComponent.sprite.name.Split('_').LastOrDefault();
        if (string.IsNullOrEmpty(petID))
            return;

        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(petID);
    }

    public void ReleaseCollectBook()
    {
        // Called by the panel on escape; does nothing when no book is open.
        if (collecbook == null)
            return;

        Destroy(collecbook.gameObject);
        collecbook = null;
    }

    public void CharacterAnimatorPlay()
    {
        if (!enableCharacterModelAttackPreview)
            return;

        var modelAnimator = characterModelTransform.GetChild(0).GetComponentInChildren<Animator>();
        // The attack trigger fires only while layer 0 is in the AttackReady state, so clicks in
        // any other state have no effect.
        if (modelAnimator.GetCurrentAnimatorStateInfo(0).IsName("AttackReady"))
            modelAnimator.SetTrigger("Attack_S1");
    }
}
