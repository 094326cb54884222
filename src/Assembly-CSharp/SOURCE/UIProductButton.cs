/*
 * Drives one shop product tile. Initial fills in the price, icon, count and badges from
 * m_ProductData. A click opens a preview or confirm dialog, and its confirm action buys with
 * in-game currency or through the store IAP manager, depending on the product's currency. Both
 * paths end in the same server purchase request. On success a follow-up sync runs: items then
 * pets, or attributes for token-list products. Each request is guarded by a named Invoke timeout,
 * and a response is handled only while that timer is still pending; the sync ends with fund
 * labels, a buy effect, a success dialog and an optional gacha reveal.
 */
using System;
using System.Collections.Generic;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using static DataCenter;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.Analytics;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public class UIProductButton : MonoBehaviour
{
    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Button productButtonComponent;
    public Image m_ProductImageComponent;
    public Text m_GoldPriceTextComponent;
    public Text m_EmeraldPriceTextComponent;
    public Text m_CashPriceTextComponent;
    public Text m_CountTextComponent;

    /// <summary>
    /// All six badge objects below are null-checked before RefreshProductState or
    /// RefreshProductPurchaseLimit toggles them, so any of them can be left unassigned on a tile
    /// prefab.
    /// </summary>
    [Space(10)]
    public GameObject lockedMark;
    public GameObject limitedTimeSaleMark;
    public GameObject limitedPurchaseMark;
    public GameObject newProductMark;
    public GameObject specialSaleMark;
    public GameObject m_SoldOutMark;

    [Space(10)]
    public UIProductPreviewWindow monsterPreviewWindowPrefab;
    public UIGetDupeCharWindow uIGetDupeCharWindowPrefab;

    [Header("Runtime Ref.")]
    public Player m_Player;
    public UILoading m_UILoading;
    [Space(10)]
    public ProductData m_ProductData;
    /// <summary>
    /// Owning shop panel; needed for fund labels, the buy animation, page switching and the lists
    /// that track opened preview windows.
    /// </summary>
    public UIShopPanel m_UIShopPanel;

    [Header("Runtime Param.")]
    public string m_ProductCurrency;
    public long m_PriceAmountMicros;
    public float m_ProductRealPrice;
    public string cashPriceString;
    private bool m_isReceivePurchaseResult;

    /// <summary>
    /// 抽獎結果預覽
    /// </summary>
    private List<GashaponRes> waitShowGachaResult = new List<GashaponRes>();

    /// <summary>
    /// Runs before Initial, which lets later code use m_Player and m_UILoading without fetching
    /// them again.
    /// </summary>
    void Awake()
    {
        this.m_Player = MonoSingleton<Player>.Instance;
        this.m_UILoading = MonoSingleton<UIManager>.Instance.m_UILoading;
    }

    /// <summary>
    /// Order matters only at the end: RefreshProductState ends by calling
    /// RefreshProductPurchaseLimit, which sets the final sold-out mark and interactable values. The
    /// unlock-handler registration last replaces whatever handler another tile set earlier.
    /// </summary>
    public void Initial()
    {
        this.InitialProductPrice();
        this.InitialProductImage();
        this.InitialProductCount();
        this.RefreshProductState();
        this.InitTheReactionOfPurchased();
    }

    /// <summary>
    /// ITupo, ITiTokenList and IDisplayRechargeReward always show their count. Other types show it
    /// only when the amount is above 1, so a single item hides "x1" and an amount of 3 shows "x3".
    /// </summary>
    private void InitialProductCount()
    {
        this.m_CountTextComponent.text = "x" + this.m_ProductData.m_MainProduct.item_amount.ToString();
        if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.ITupo || this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.ITiTokenList || this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.IDisplayRechargeReward)
        {
            m_CountTextComponent.gameObject.SetActive(true);
        }
        else
        {
            m_CountTextComponent.gameObject.SetActive(this.m_ProductData.m_MainProduct.item_amount > 1);
        }
    }

    /// <summary>
    /// Gold and Emerald show the server price at once. USD and TWD ask the IAP manager for the
    /// store's localized price, so the cash label appears only later, when IAPGetProductCurrency
    /// succeeds. Any other currency shows no price label.
    /// </summary>
    private void InitialProductPrice()
    {
        switch (this.m_ProductData.m_MainProduct.currency)
        {
            case Product.ProductCurrencyType.Gold:
                this.m_GoldPriceTextComponent.text = this.m_ProductData.m_MainProduct.price.ToString();
                this.m_GoldPriceTextComponent.gameObject.SetActive(true);
                break;
            case Product.ProductCurrencyType.Emerald:
                this.m_EmeraldPriceTextComponent.text = this.m_ProductData.m_MainProduct.price.ToString();
                this.m_EmeraldPriceTextComponent.gameObject.SetActive(true);
                break;
            case Product.ProductCurrencyType.USD:
                MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetProductCurrency(this.m_ProductData.m_MainProduct.identifier, new Action<bool, string, string, long>(this.IAPGetProductCurrency));
                break;
            case Product.ProductCurrencyType.TWD:
                MonoSingleton<SocketNetManager>.Instance.m_IAPManager.GetProductCurrency(this.m_ProductData.m_MainProduct.identifier, new Action<bool, string, string, long>(this.IAPGetProductCurrency));
                break;
        }
    }

    /// <summary>
    /// Store price callback. On failure nothing is set, the cash label stays hidden, and
    /// cashPriceString keeps its default, which is later passed to preview windows.
    /// m_ProductRealPrice takes the server's price truncated to int, not the store string.
    /// </summary>
    private void IAPGetProductCurrency(bool result, string priceCurrncy, string price, long priceAmountMicros)
    {
        if (result)
        {
            this.m_ProductRealPrice = (int)this.m_ProductData.m_MainProduct.price;
            this.m_ProductCurrency = priceCurrncy;
            this.m_PriceAmountMicros = priceAmountMicros;
            this.m_CashPriceTextComponent.text = ((object)price).ToString();
            this.cashPriceString = ((object)price).ToString();
            this.m_CashPriceTextComponent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a resource path from the item type and the string ID of item_code, then copies the
    /// Image sprite from the loaded prefab. If loading fails or the asset has no Image component,
    /// the catch clears the sprite instead of throwing.
    /// </summary>
    private void InitialProductImage()
    {
        // These two types keep whatever sprite the prefab already has; no icon is loaded for them.
        if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.ITiTokenList || this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.IDisplayRechargeReward)
        {
            return;
        }

        string iconResKey = "";
        switch (this.m_ProductData.m_MainProduct.item_type)
        {
            case Product.ProductItemType.InOrder:
                iconResKey = "UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
            case Product.ProductItemType.IMonster:
                iconResKey = "UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
            case Product.ProductItemType.ITupo:
                iconResKey = "UI/Dice/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
            case Product.ProductItemType.IItem:
                iconResKey = "UI/Item/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
            case Product.ProductItemType.IStone:
                iconResKey = "UI/Orb/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
            case Product.ProductItemType.IGachaPanel:
                iconResKey = "UI/Box/Icon_" + IDConverter.GetStringID(this.m_ProductData.m_MainProduct.item_code);
                break;
        }

        try
        {
            if (this.m_ProductData.m_MainProduct.item_type != Product.ProductItemType.ITiTokenList && this.m_ProductData.m_MainProduct.item_type != Product.ProductItemType.IDisplayRechargeReward)
            {
                var iconObj = MonoSingleton<ResourceManager>.Instance.LoadAsset(iconResKey) as GameObject;
                m_ProductImageComponent.sprite = iconObj.GetComponent<Image>().sprite;
            }
        }
        catch (Exception)
        {
            m_ProductImageComponent.sprite = null;
        }
    }

    /// <summary>
    /// Each status code turns on at most one badge, and that badge appears only when limit_number
    /// is non-zero. Status 3 instead toggles the limited-purchase and sold-out marks based on
    /// whether limit_number is positive. Other codes change nothing in the switch.
    /// </summary>
    private void RefreshProductState()
    {
        int status = this.m_ProductData.m_MainProduct.status;
        switch (status)
        {
            case 0:
                this.productButtonComponent.interactable = false;
                if (this.lockedMark)
                {
                    this.lockedMark.SetActive(this.m_ProductData.m_MainProduct.limit_number != 0);
                }
                break;
            case 2:
                if (this.limitedTimeSaleMark)
                {
                    this.limitedTimeSaleMark.SetActive(this.m_ProductData.m_MainProduct.limit_number != 0);
                }
                break;
            case 3:
                if (this.m_ProductData.m_MainProduct.limit_number > 0)
                {
                    if (this.m_SoldOutMark)
                    {
                        this.m_SoldOutMark.SetActive(false);
                    }
                    if (this.limitedPurchaseMark)
                    {
                        this.limitedPurchaseMark.SetActive(true);
                    }
                }
                else
                {
                    if (this.limitedPurchaseMark)
                    {
                        this.limitedPurchaseMark.SetActive(false);
                    }
                    this.productButtonComponent.interactable = false;
                    if (this.m_SoldOutMark)
                    {
                        this.m_SoldOutMark.SetActive(true);
                    }
                }
                break;
            case 4:
                if (this.newProductMark)
                {
                    this.newProductMark.SetActive(this.m_ProductData.m_MainProduct.limit_number != 0);
                }
                break;
            case 5:
                if (this.specialSaleMark)
                {
                    this.specialSaleMark.SetActive(this.m_ProductData.m_MainProduct.limit_number != 0);
                }
                break;
        }
        // Runs after the switch, so it overrides the switch's values. For example, status 3 with
        // limit_number -1 leaves the limited mark hidden, but this call then hides the sold-out
        // mark again and keeps the button interactable.
        this.RefreshProductPurchaseLimit();
    }
    /// <summary>
    /// SocketNetManager holds one RequestUnlockFarmReaction delegate, so the last tile that calls
    /// this, or that finishes a store purchase, receives farm unlock responses.
    /// </summary>
    private void InitTheReactionOfPurchased()
    {
        SocketNetManager.Instance.RequestUnlockFarmReaction = new Action<FarmingFieldUnlockResponses>(unlockTree);
    }

    /// <summary>
    /// Only a limit of exactly 0 counts as sold out. The button is enabled when the limit is
    /// non-zero and the status is not 0, so a negative limit acts as unlimited.
    /// </summary>
    private void RefreshProductPurchaseLimit()
    {
        if (this.m_SoldOutMark)
        {
            this.m_SoldOutMark.SetActive(this.m_ProductData.m_MainProduct.limit_number == 0);
        }
        this.productButtonComponent.interactable = (this.m_ProductData.m_MainProduct.limit_number != 0 && this.m_ProductData.m_MainProduct.status != 0);
    }

    /// <summary>
    /// Click entry point. It first rejects products outside their sale window, then picks a dialog:
    /// a purchase message for token lists, an immediate buy for recharge-reward displays, a monster
    /// preview, a generic product preview, or a present preview when belong is 0 or more. Each
    /// dialog calls ConfirmPruchaseProduct when confirmed.
    /// </summary>
    public void CheckPurchaseProduct()
    {
        string productName = this.m_ProductData.m_MainProduct.identifier;
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnProductClicked, new object[]
                         {
                             productName,
                         });

        // The dates are compared against UtcNow, so StartDate and EndDate are treated as UTC.
        // Confirming the timeout dialog asks the shop panel to reload its product data.
        if (DateTime.UtcNow < this.m_ProductData.StartDate || DateTime.UtcNow > this.m_ProductData.EndDate)
        {
            this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ShopTimeOut"), false, null, null, new Action(this.m_UIShopPanel.RefreshProductData), null, false, "Yes", "No");
            return;
        }

        if (this.m_ProductData.m_MainProduct.belong < 0)
        {
            if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.ITiTokenList)
            {
                // The bundle description is the localized "Gold" text followed by "x " and the
                // amount; the -1 passed next is forwarded to ShowPurchaseMsg as-is.
                string bunddleDesc = LanguageParser.GetText("Gold") + "x " + this.m_ProductData.m_MainProduct.item_amount;
                this.m_UILoading.ShowPurchaseMsg(LanguageParser.GetText("BuyMassage"), false, bunddleDesc, -1, (int)this.m_ProductData.m_MainProduct.price, null, new Action(this.ConfirmPruchaseProduct), null);
                return;
            }
            else if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.IDisplayRechargeReward)
            {
                ConfirmPruchaseProduct();
                return;
            }

            if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.IMonster)
            {
                var monsterInfoPanel = UnityEngine.Object.Instantiate<UIProductPreviewWindow>(this.monsterPreviewWindowPrefab);
                // Windows are added to the shop panel's lists so the panel can reach them later;
                // each is re-parented under the lobby window root and reset to zero position and
                // unit scale.
                this.m_UIShopPanel.proPreviewWindowList.Add(monsterInfoPanel);
                monsterInfoPanel.InitialWindow(this.m_ProductData.m_MainProduct, new Action(this.ConfirmPruchaseProduct), null, "");
                monsterInfoPanel.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
                monsterInfoPanel.transform.localPosition = Vector3.zero;
                monsterInfoPanel.transform.localScale = Vector3.one;
                return;
            }

            UIProductPreviewWindow uIProductPreviewWindow = UnityEngine.Object.Instantiate<UIProductPreviewWindow>((MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity") as GameObject).GetComponent<PageCollection>().uIProductPreviewWindowPrefab);
            this.m_UIShopPanel.proPreviewWindowList.Add(uIProductPreviewWindow);
            // Only cash products pass the store price string, so the preview can show it; in-game
            // currency products pass an empty string.
            if (this.m_ProductData.m_MainProduct.currency == Product.ProductCurrencyType.USD || this.m_ProductData.m_MainProduct.currency == Product.ProductCurrencyType.TWD)
            {
                uIProductPreviewWindow.InitialWindow(this.m_ProductData.m_MainProduct, new Action(this.ConfirmPruchaseProduct), null, this.cashPriceString);
            }
            else
            {
                uIProductPreviewWindow.InitialWindow(this.m_ProductData.m_MainProduct, new Action(this.ConfirmPruchaseProduct), null, "");
            }
            uIProductPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            uIProductPreviewWindow.transform.localPosition = Vector3.zero;
            uIProductPreviewWindow.transform.localScale = Vector3.one;
        }
        else
        {
            UIPresentPreviewWindow uIPresentPreviewWindow = UnityEngine.Object.Instantiate<UIPresentPreviewWindow>((MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_PresentDetail") as GameObject).GetComponent<PageCollection>().uIPresentPreviewWindowPrefab);
            this.m_UIShopPanel.prePreviewWindowList.Add(uIPresentPreviewWindow);

            // Present previews receive the whole ProductData, including its belonging items, plus
            // cashPriceString, whatever the currency.
            uIPresentPreviewWindow.InitialWindow(this.m_ProductData, new System.Action(this.ConfirmPruchaseProduct), null, this.cashPriceString);
            uIPresentPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            uIPresentPreviewWindow.transform.localPosition = Vector3.zero;
            uIPresentPreviewWindow.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Routes by currency: Gold and Emerald go to the in-game path, USD and TWD to the store path,
    /// and any other currency does nothing.
    /// </summary>
    private void ConfirmPruchaseProduct()
    {
        switch (this.m_ProductData.m_MainProduct.currency)
        {
            case Product.ProductCurrencyType.Gold:
                this.ConfirmPruchaseNoncashProduct();
                break;
            case Product.ProductCurrencyType.Emerald:
                this.ConfirmPruchaseNoncashProduct();
                break;
            case Product.ProductCurrencyType.USD:
                this.ConfirmPruchaseCashProduct();
                break;
            case Product.ProductCurrencyType.TWD:
                this.ConfirmPruchaseCashProduct();
                break;
        }
    }

    private void ConfirmPruchaseNoncashProduct()
    {
        // These two types arrive here from ShowPurchaseMsg or without a dialog, so that purchase
        // message is hidden first. Other types come from a preview window, which is not closed
        // here.
        if (this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.ITiTokenList || this.m_ProductData.m_MainProduct.item_type == Product.ProductItemType.IDisplayRechargeReward)
        {
            this.m_UILoading.HidePurchaseMsg();
        }
        // Funds are checked before capacity. A capacity failure shows a notice only, while missing
        // funds offer a jump to the matching currency page.
        if (CheckPlayerFunds())
        {
            if (!this.CheckPlayerBackpackCapacity())
            {
                this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ShopItemMax"), false, null, null, new Action(this.CheckOKAction), null, false, "Yes", "No");
            }
            else
            {
                this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
                // Starts the timeout before sending, so PurchaseProductReaction can tell from
                // IsInvoking whether the reply arrived in time. The delay is timeoutSetting, in
                // seconds as Unity's Invoke uses it.
                base.Invoke("PurchaseProductTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                SocketNetManager.Instance.RequestPurchaseProduct(this.m_ProductData.m_MainProduct.product_sid, null, null, new System.Action<ProductPurchaseRes>(this.PurchaseProductReaction));
            }
        }
        else
        {
            switch (this.m_ProductData.m_MainProduct.currency)
            {
                case Product.ProductCurrencyType.Gold:
                    this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, new Action(this.GoToGoldPage), new Action(this.CheckOKAction), null, null, false, "Yes", "No");
                    break;
                case Product.ProductCurrencyType.Emerald:
                    this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"), false, new Action(this.GotoEmeraldPage), new Action(this.CheckOKAction), null, null, false, "Yes", "No");
                    break;
            }
        }
    }

    /// <summary>
    /// Shared by both purchase paths. For in-game currency, a reply that arrives after
    /// PurchaseProductTimeoutAction has fired is dropped. Cash purchases never start that timer, so
    /// their flag is forced true.
    /// </summary>
    private void PurchaseProductReaction(ProductPurchaseRes _RespPak)
    {
        bool flag = base.IsInvoking("PurchaseProductTimeoutAction");
        if (this.m_ProductData.m_MainProduct.currency == Product.ProductCurrencyType.USD || this.m_ProductData.m_MainProduct.currency == Product.ProductCurrencyType.TWD)
        {
            flag = true;
        }
        if (flag)
        {
            if (base.IsInvoking("PurchaseProductTimeoutAction"))
            {
                base.CancelInvoke("PurchaseProductTimeoutAction");
            }
            this.m_isReceivePurchaseResult = true;
            this.m_UILoading.HideSmallLoading();
            this.m_UILoading.CloseCoverMask();
            // Only status 1 is success; any other code shows a localized text keyed "StatusCode"
            // plus the number, for example StatusCode3.
            if (_RespPak.status_code == 1)
            {
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnProductPurchasedWithEmerald, new object[]
                        {
                            this.m_ProductData,
                        });
                // Limits count down locally only when positive. Going from 1 to 0 refreshes the
                // badges and disables the button. A limit of 2 becomes 1 without a refresh, and
                // negative limits are left as they are.
                if (this.m_ProductData.m_MainProduct.limit_number > 0)
                {
                    this.m_ProductData.m_MainProduct.limit_number--;
                    if (this.m_ProductData.m_MainProduct.limit_number == 0)
                    {
                        this.RefreshProductState();
                    }
                }

                // The list is replaced, not appended, so only this purchase's gacha results are
                // offered by CharacterDataReaction.
                waitShowGachaResult = _RespPak.gashapon_responses;
                this.SyncPlayerData();
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode" + _RespPak.status_code), true, null, null);
            }
        }
    }

    /// <summary>
    /// Fires only if no reply cancelled the timer. It drops the socket connection and shows a
    /// connection-failure message; a reply that comes later is ignored by the IsInvoking checks.
    /// </summary>
    private void PurchaseProductTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        SocketNetManager.Instance.DisconnectFromServer();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Picks the follow-up sync by item type: ITiTokenList refreshes only attributes, and the
    /// listed inventory types sync items then pets. Any other type, InOrder for example, just hides
    /// the loading indicator, with no funds refresh or success dialog.
    /// </summary>
    private void SyncPlayerData()
    {
        switch (m_ProductData.m_MainProduct.item_type)
        {
            case Product.ProductItemType.IMonster:
                SyncPlayerPropAndCharacterData();
                break;
            case Product.ProductItemType.ITupo:
                SyncPlayerPropAndCharacterData();
                break;
            case Product.ProductItemType.IItem:
                SyncPlayerPropAndCharacterData();
                break;
            case Product.ProductItemType.IStone:
                SyncPlayerPropAndCharacterData();
                break;
            case Product.ProductItemType.ITiTokenList:
                SyncPlayerAttData();
                break;
            case Product.ProductItemType.IDisplayRechargeReward:
                SyncPlayerPropAndCharacterData();
                break;
            case Product.ProductItemType.IGachaPanel:
                SyncPlayerPropAndCharacterData();
                break;
            default:
                m_UILoading.HideSmallLoading();
                break;
        }
    }
    /// <summary>
    /// Applies a farm unlock response to the shared farm data, casting the raw numbers to
    /// UICoinTree enums. The target date is read as DateTime ticks. Responses with a status other
    /// than 1 are ignored.
    /// </summary>
    private void unlockTree(FarmingFieldUnlockResponses res)
    {
        if (res.status_code != 1)
            return;
        DataCenter.Instance.m_Data.m_FarmData.UnlockTree((global::UICoinTree.TreeID)res.tree_number);
        DataCenter.Instance.m_Data.m_FarmData.UpdateTreeData((global::UICoinTree.TreeID)res.tree_number, new DateTime((long)res.target_date), (global::UICoinTree.TreeType)res.tree_type);
    }

    // 通用型檢查是否讀取資料
    private void SyncPlayerPropAndCharacterData()
    {
        // First of two chained requests. The same timer name covers both steps: PropDataReaction
        // cancels it and restarts it before asking for pet data.
        base.Invoke("SyncPlayerPropAndCharacterDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(new System.Action<ReplyUserItemData>(PropDataReaction), 0);
    }
    //回應查詢物品
    private void PropDataReaction(ReplyUserItemData _respPak)
    {
        // The items reply itself is not stored here; it only gates the pet-data request. With a
        // non-1 status the chain stops after cancelling the timer.
        if (base.IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction"))
        {
            base.CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");
            if (_respPak.header_base.status_code == 1)
            {
                base.Invoke("SyncPlayerPropAndCharacterDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerMonsterData(new Action<ReplyUserPetData>(this.CharacterDataReaction), 0);
            }
            else
            {
                Debug.Log("同步物品失敗");
            }
        }
    }
    /// <summary>
    /// Final step of the item sync. It copies gold and both emerald balances from the pet reply,
    /// refreshes labels, plays the buy effect and shows the success dialog.
    /// </summary>
    private void CharacterDataReaction(ReplyUserPetData _RespData)
    {
        if (base.IsInvoking("SyncPlayerPropAndCharacterDataTimeoutAction"))
        {
            base.CancelInvoke("SyncPlayerPropAndCharacterDataTimeoutAction");

            if (_RespData.header_base.status_code == 1)
            {
                this.m_Player.CheckUserPets();
                this.m_Player.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
                this.m_Player.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;

                this.m_Player.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                this.RefreshPlayerFund();
                this.PurchaseSuccessEffect();

                // Both dialog buttons get the same callback, so either choice closes the dialog
                // and starts the gacha reveal with the stored results.
                if (this.waitShowGachaResult.Count > 0)
                {
                    System.Action showGachaResultCallback = () =>
                    {
                        this.m_UILoading.HideCheckMsg();
                        MonoSingleton<DataCenter>.Instance.lastGachaResultList = this.waitShowGachaResult;
                        this.GachaShowSequence();
                    };
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, showGachaResultCallback, showGachaResultCallback, false, "Yes", "No");
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, new Action(this.CheckOKAction), null, false, "Yes", "No");
                }
            }
        }
    }

    private void SyncPlayerPropAndCharacterDataTimeoutAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        SocketNetManager.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Attribute-only sync for token-list purchases, guarded by its own timer name.
    /// </summary>
    private void SyncPlayerAttData()
    {
        base.Invoke("SyncPlayerAttDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestPlayerAttributeData(new System.Action<ReplyUserAttributeUnit>(SyncPlayerAttDataReaction));
    }

    /// <summary>
    /// A non-1 status is handled like a timeout: loading hidden, socket disconnected and a
    /// connection-failure message shown.
    /// </summary>
    private void SyncPlayerAttDataReaction(ReplyUserAttributeUnit _RespPak)
    {
        if (base.IsInvoking("SyncPlayerAttDataTimeoutAction"))
        {
            base.CancelInvoke("SyncPlayerAttDataTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

                this.RefreshPlayerFund();
                this.PurchaseSuccessEffect();

                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, new Action(this.CheckOKAction), null, false, "Yes", "No");
            }
            else
            {
                this.m_UILoading.HideSmallLoading();
                SocketNetManager.Instance.DisconnectFromServer();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void SyncPlayerAttDataTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        SocketNetManager.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Uses the purchase timer name rather than a sync-specific one. Its reaction replaces the
    /// whole local item list with the server's list and copies the three balances.
    /// </summary>
    private void SyncPlayerPropData()
    {
        base.Invoke("PurchaseProductTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(new System.Action<ReplyUserItemData>(this.SyncPlayerPropDataReaction), 0);
    }

    private void SyncPlayerPropDataReaction(ReplyUserItemData _RespData)
    {
        if (base.IsInvoking("PurchaseProductTimeoutAction"))
        {
            base.CancelInvoke("PurchaseProductTimeoutAction");
            if (_RespData.header_base.status_code == 1)
            {
                this.m_Player.m_RemoteData.user_item.Clear();
                this.m_Player.m_RemoteData.user_item.AddRange(_RespData.user_item);
                this.m_Player.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
                this.m_Player.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;
                this.m_Player.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                this.RefreshPlayerFund();
                this.PurchaseSuccessEffect();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("BuySuccess"), false, null, null, new Action(this.CheckOKAction), null, false, "Yes", "No");
            }
        }
    }

    /// <summary>
    /// The emerald label shows account_emerald plus official_emerald, which is the same total
    /// CheckPlayerFunds compares against the price.
    /// </summary>
    private void RefreshPlayerFund()
    {
        this.m_UIShopPanel.m_GoldTextComponent.text = this.m_Player.m_RemoteAttData.account_gold.ToString();
        this.m_UIShopPanel.m_EmeraldTextComponent.text = (this.m_Player.m_RemoteAttData.account_emerald + this.m_Player.m_RemoteAttData.official_emerald).ToString();
    }

    private void PurchaseSuccessEffect()
    {
        // Fires the shop panel animator's "Buy" trigger and plays flow sound effect 6.
        this.m_UIShopPanel.m_SceneLobbyShopPanel.m_PanelAnimator.SetTrigger("Buy");
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(6);
    }

    /// <summary>
    /// The cover mask is closed in PurchaseProductReaction or on store failure. No timeout is
    /// started on this path, which is why PurchaseProductReaction forces its flag for cash
    /// currencies.
    /// </summary>
    private void ConfirmPruchaseCashProduct()
    {
        this.m_UILoading.HideCheckMsg();
        this.m_UILoading.ShowCoverMask();
        MonoSingleton<SocketNetManager>.Instance.m_IAPManager.BuyProduct(this.m_ProductData.m_MainProduct.identifier, new Action<bool, string, string>(OnBuyProductResult));
    }

    /// <summary>
    /// Store purchase result. Success forwards the receipt string and original JSON to the server
    /// purchase request, whose reply goes to PurchaseProductReaction. The product is also added to
    /// purchased_product locally right after sending, before that reply arrives.
    /// </summary>
    private void OnBuyProductResult(bool _isSuccess, string _iAndroidSignature_OrIosBase64EncodedTransactionReceipt, string _iAndroidOriginalJson)
    {
        SocketNetManager.Instance.RequestUnlockFarmReaction = new Action<FarmingFieldUnlockResponses>(unlockTree);
        // The reported amount is the micros value times 0.0001, truncated to int; for example
        // 1,990,000 micros becomes 199.
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnProductPurchased, new object[]
                        {
                            _isSuccess,
                            _iAndroidOriginalJson,
                            (int)(m_PriceAmountMicros * 0.0001),
                            m_ProductCurrency,
                            m_ProductData.m_MainProduct.item_amount
                        });
        if (_isSuccess)
        {
            // Extra analytics events depend on product_type: Emerald products and
            // LimitationProduct products each send their own event with identifier, currency and
            // m_ProductRealPrice.
            if (this.m_ProductData.m_MainProduct.product_type == Product.ProductType.Emerald)
            {
                //Analytics: Purchased Emerald
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.PurchasedEmerald, new object[]
                        {
                            this.m_ProductData.m_MainProduct.identifier.ToString(),
                            this.m_ProductCurrency,
                            this.m_ProductRealPrice
                        });
            }
            if (this.m_ProductData.m_MainProduct.product_type == Product.ProductType.LimitationProduct)
            {
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.BuyJuniorPackage, new object[]
                                      {
                                            this.m_ProductData.m_MainProduct.identifier.ToString(),
                                            this.m_ProductCurrency,
                                            this.m_ProductRealPrice
                                      });
            }

            SocketNetManager.Instance.RequestPurchaseProduct(this.m_ProductData.m_MainProduct.product_sid, _iAndroidSignature_OrIosBase64EncodedTransactionReceipt, _iAndroidOriginalJson, new System.Action<ProductPurchaseRes>(this.PurchaseProductReaction));
            MonoSingleton<Player>.Instance.m_RemoteData.purchased_product.Add(this.m_ProductData.m_MainProduct);
        }
        else
        {
            this.m_UILoading.HideSmallLoading();
            this.m_UILoading.CloseCoverMask();
            this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("PurchaseFail"), false, null, null, new Action(this.CheckOKAction), null, true, "Yes", "No");
        }
    }

    private void CheckOKAction()
    {
        this.m_UILoading.HideCheckMsg();
    }

    private void GotoEmeraldPage()
    {
        this.m_UILoading.HideCheckMsg();
        this.m_UIShopPanel.SwitchToEmeraldGrid();
        this.m_UIShopPanel.SetEmeraldToggle();
    }

    private void GoToGoldPage()
    {
        this.m_UILoading.HideCheckMsg();
        this.m_UIShopPanel.SwitchToGoldGrid();
        this.m_UIShopPanel.SetGoldToggle();
    }

    /// <summary>
    /// 轉蛋結果順序控制
    /// </summary>
    private void GachaShowSequence()
    {
        List<GashaponRes> _gachaShowTurnList = new List<GashaponRes>();
        if (this.waitShowGachaResult.Count == 0)
        {
            return;
        }
        else
        {
            _gachaShowTurnList = this.waitShowGachaResult;
        }
        LobbyStage lobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        LobbySceneRoot lobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
        UILobby uILobby = MonoSingleton<UIManager>.Instance.m_UILobby;
        DataCenter dataCenter = MonoSingleton<DataCenter>.Instance;
        lobbyStage.m_GachaData = null;
        lobbyStage.m_GachaCount = 0;
        lobbySceneRoot.m_GachaShowPanel.m_LastGachaType = UIGacha.GachaTypeList.Emerald;
        lobbySceneRoot.m_GachaShowPanel.lastGachaResultList.Clear();
        uILobby.m_UIGetMultipleCharacterWindow.getCharacterFromShop = true;
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        this.m_UILoading.HideSmallLoading();
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromShop();
    }

    /// <summary>
    /// Only Gold and Emerald are checked; any other currency returns false. For example, 500 gold
    /// against a price of 600 returns false, which leads to the NotenoughGold dialog.
    /// </summary>
    private bool CheckPlayerFunds()
    {
        switch (this.m_ProductData.m_MainProduct.currency)
        {
            case Product.ProductCurrencyType.Gold:
                return MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold >= this.m_ProductData.m_MainProduct.price;
            case Product.ProductCurrencyType.Emerald:
                return MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald >= this.m_ProductData.m_MainProduct.price;
        }
        return false;
    }

    /// <summary>
    /// ITupo and IItem fail when an owned stack plus the bought amount would exceed 99. Items not
    /// yet owned always pass. IPackageItems check each contained item, and all other types pass.
    /// </summary>
    private bool CheckPlayerBackpackCapacity()
    {
        int item_type = this.m_ProductData.m_MainProduct.item_type;
        switch (item_type)
        {
            case Product.ProductItemType.ITupo:
                UserItem userItem = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find((UserItem x) => x.item_code == this.m_ProductData.m_MainProduct.item_code);
                return null == userItem || userItem.item_amount + this.m_ProductData.m_MainProduct.item_amount <= 99;
            case Product.ProductItemType.IItem:
                UserItem userItem2 = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find((UserItem x) => x.item_code == this.m_ProductData.m_MainProduct.item_code);
                return null == userItem2 || userItem2.item_amount + this.m_ProductData.m_MainProduct.item_amount <= 99;
            case Product.ProductItemType.IPackageItems:
                return this.CheckPresentContentCapacity();
        }
        return true;
    }

    /// <summary>
    /// Checks every ITupo and IItem entry in m_BelongProduct against the same 99 cap without
    /// stopping early. Any one overflow makes the result false; for example, owning 95 with 5 in
    /// the set gives 100, which fails.
    /// </summary>
    private bool CheckPresentContentCapacity()
    {
        bool result = true;
        foreach (product productSetItem in this.m_ProductData.m_BelongProduct)
        {
            if (productSetItem.item_type == Product.ProductItemType.ITupo || productSetItem.item_type == Product.ProductItemType.IItem)
            {
                UserItem userItem = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find((UserItem x) => x.item_code == productSetItem.item_code);
                if (null != userItem && userItem.item_amount + productSetItem.item_amount > 99)
                {
                    result = false;
                }
            }
        }
        return result;
    }
}
