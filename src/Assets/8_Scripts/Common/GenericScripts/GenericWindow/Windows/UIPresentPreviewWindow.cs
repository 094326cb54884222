/*
 * Shows a product bundle for confirmation before purchase and runs the caller's confirm or cancel
 * callback. The caller fills the view through InitialWindow: name, purchase-limit info, one price
 * button picked by currency, an icon, and one UIPresentContent entry per bundled product. Start
 * plays the opening animation by setting the animator bool "InOut". Update lets Escape close the
 * window only once that animation has settled. HideWindow clears both callbacks and plays the
 * closing animation, then a coroutine waits for the "Idle" state, removes the window from the shop
 * panel's preview list and destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Packet;

/// <summary>
/// Class <c>UIPresentPreviewWindow</c> 限時禮物包確認視窗元件
/// </summary>
public class UIPresentPreviewWindow : MonoBehaviour {

    //////////////////////////////////////////////////////////////////
    #region || --- Runtime Param.
    
    [Header("Runtime Ref.")] 
    public DataCenter.ProductData productData;

    [Header("Runtime Param.")] 
    public System.Action userConfirmAciton;
    public System.Action userCancelAction;

    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- Editor Ref.

    [Header("Editor Ref.")]
    public Animator windowAnimator;
    
    [Space(10f)]
    public Text presentNameTextComponent;
    public GameObject presentInfoIconObj;
    public GameObject presentInfoObj;
    public Text presentInfoTextComponent;
    public Image presentIconImageComponent;
    
    [Space(10f)]
    public GameObject goldPurchaseBtnObj;
    public GameObject emeraldPurchaseBtnObj;
    public GameObject cashPurchaseBtnObj;
    
    public Text goldPurchaseBtnTextComponent;
    public Text emeraldPurchaseBtnTextComponent;
    public Text cashPurchaseBtnTextComponent;

    [Space(10f)]
    public RectTransform contentGridTransform;
    public UIPresentContent contentPrefab;

    [Space(10)]
    [SerializeField] private Text originalPriceText;
    [SerializeField] private Text secialPriceText;

    /// <summary>
    /// The price text references are optional; when one is unassigned, its setter returns without
    /// doing anything.
    /// </summary>
    public void SetOriginalPrice(string _originalPrice)
    {
        if (originalPriceText == null)
        {
            return;
        }

        originalPriceText.text = _originalPrice;
    }

    public void SetSpecialPrice(string _price)
    {
        if (secialPriceText == null)
        {
            return;
        }

        secialPriceText.text = _price;
    }
    
    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- 初始化 & 視窗更新

    public void InitialWindow(DataCenter.ProductData _ProductData, System.Action _UserConfirmAction, System.Action _UserCancelAction = null, string _currencyType = "")
    {
        // Can run before or after Start, since Start only drives the animator; the product data
        // must carry m_MainProduct and m_BelongProduct.
        productData = _ProductData;

        userConfirmAciton = _UserConfirmAction;
        userCancelAction = _UserCancelAction;
        
        if (presentInfoIconObj != null)
        {
            // The limit icon and info panel both show only when limit_number is positive, so a
            // limit of 0 hides them.
            presentInfoIconObj?.SetActive(productData.m_MainProduct.limit_number > 0);
        }

        if (presentInfoObj != null)
        {
            presentInfoObj?.SetActive(productData.m_MainProduct.limit_number > 0);
        }

        if (presentInfoTextComponent != null)
        {
            LanguageParser.GetCurrentFont(presentInfoTextComponent);
        }

        if (presentInfoTextComponent != null)
        {
            // The number is appended directly after the localized label, so a limit of 3 ends the
            // text with "3".
            presentInfoTextComponent.text = LanguageParser.GetText("LimitedPurchaseCount") + productData.m_MainProduct.limit_number;
        }
        
        
        // Only one button is active: currency 1 for gold, 2 for emerald, and 3 or 4 for cash; any
        // other code leaves all three hidden.
        goldPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 1);
        emeraldPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 2);
        cashPurchaseBtnObj.SetActive(productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4);


        LanguageParser.GetCurrentFont(goldPurchaseBtnTextComponent);
        // The int cast drops the fraction, so a price of 99.9 shows "99"; both texts are filled
        // whichever button is visible.
        goldPurchaseBtnTextComponent.text = ((int)productData.m_MainProduct.price).ToString();
        
        LanguageParser.GetCurrentFont(emeraldPurchaseBtnTextComponent);
        emeraldPurchaseBtnTextComponent.text = ((int)productData.m_MainProduct.price).ToString();
        // Cash buttons show the caller's _currencyType string instead of a numeric price.
        if (productData.m_MainProduct.currency == 3 || productData.m_MainProduct.currency == 4)
        {
            LanguageParser.GetCurrentFont(cashPurchaseBtnTextComponent);
            cashPurchaseBtnTextComponent.text = _currencyType;
        }
        

        // The key uses the last three digits of product_sid, zero-padded: sid 12045 gives 12045 %
        // 1000 = 45, so the key is "Product045".
        string _productKey = "Product" + ((productData.m_MainProduct.product_sid) % 1000).ToString("000");
        LanguageParser.GetCurrentFont(presentNameTextComponent);
        presentNameTextComponent.text = LanguageParser.GetProductName(_productKey);

        try
        {
			// Any failure (missing asset, missing Image, null result) is swallowed, and the icon
			// keeps the sprite it already had.
			presentIconImageComponent.sprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Box/Icon_" + IDConverter.GetStringID(productData.m_MainProduct.item_code)) as GameObject).GetComponent<Image>().sprite;
        }
        catch (Exception)
        {
        
        }


        foreach (product _productData in productData.m_BelongProduct)
        {
            UIPresentContent _content = GameObject.Instantiate(contentPrefab);
            _content.Initial(_productData);
            // SetParent keeps world position by default, so local position and scale are reset to
            // zero and one right after it.
            _content.transform.SetParent(contentGridTransform);
            _content.transform.localPosition = Vector3.zero;
            _content.transform.localScale = Vector3.one;
        }
    }

    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- 生命週期

    void Start()
    {
        ShowWindow();
    }

    void Update()
    {
        // Escape is ignored until the current state has played through and no transition is
        // running, so the window can't close mid-animation.
        if (IsAnimatorStateReady() == false)
        {
            return;
        }

        if( MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() == true )
        {   
            HideWindow();
        }        
    }

    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- 視窗事件

    private void ShowWindow()
    {
        if (!windowAnimator)
        {
            return;
        }
        windowAnimator.SetBool("InOut", true);
    }

    private void HideWindow()
    {
        if (!windowAnimator)
        {
            return;
        }

        // The callbacks are cleared before the exit animation starts, so Confirm or Cancel pressed
        // during it can't run them a second time.
        userConfirmAciton = null;
        userCancelAction = null;

        windowAnimator.SetBool("InOut", false);
        StartCoroutine(DestroyWindow());
    }

    private IEnumerator DestroyWindow()
    {
        // This polls once per frame; the object is destroyed only after the base layer reaches the
        // state named "Idle".
        while (windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == false)
        {
            yield return null;
        }
        
        if(MonoSingleton<UIManager>.Instance.m_UILobby != null)
        {
            // Removing itself is conditional, so this works when the window was never added to the
            // list or no lobby exists.
            if(MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.prePreviewWindowList.Contains(this))
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.prePreviewWindowList.Remove(this);
            }
        }
        
        GameObject.Destroy(this.gameObject);
    }
    
    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- 按鈕事件
    
    public void Confirm()
    {
        // The callback runs before HideWindow, while the window and its productData are still
        // intact.
        if (userConfirmAciton != null)
        {
            userConfirmAciton();
        }
        
        HideWindow();
    }

    public void Cancel()
    {
        if (userCancelAction != null)
        {
            userCancelAction();
        }
        
        HideWindow();
    }
    
    #endregion

    //////////////////////////////////////////////////////////////////
    #region || --- Getter / Setter

    public bool IsShowWindow()
    {
        // Reports the requested "InOut" value, not whether the animation has finished.
        if (windowAnimator.GetBool("InOut") == true)
        {
            return true;
        }

        return false;
    }

    public bool IsAnimatorStateReady()
    {
        if (!windowAnimator)
        {
            return false;
        }

        // A normalizedTime above 1 means the current state has played past one full cycle.
        if (windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
            !windowAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }


    #endregion

}
