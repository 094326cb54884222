/*
 * Builds and runs a shop preview popup. It fills name and description text, purchase buttons, a 3D
 * model and up to two skill icons, either from a product record or from a bare item code. The
 * product overload of InitialWindow stores productData, and ShowWindow, OpenMonsterDataWindow and
 * the monster coroutine read it afterwards. Confirm and Cancel run their stored callback and then
 * HideWindow, which clears both callbacks, plays the close animation and starts DestroyWindow.
 * DestroyWindow waits for the Idle state, unregisters the window from the shop panel's list and
 * destroys it. Update lets Escape close the window, but only once the animator has settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIProductPreviewWindow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public product productData;

    [Header("Runtime Param.")]
    public System.Action userConfirmAciton;
    public System.Action userCancelAction;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Animator windowAnimator;

    [Space(10f)]
    public GameObject itemOrbPreviewObj;
    public GameObject dicePreviewObj;

    [Space(10f)]
    public Transform itemModelTransform;
    public Transform orbModelTransform;
    public Transform diceModelTransform;

    [Space(10f)]
    public Text productNameTextComponent;
    public Text productInfoTextComponent;
    public Text productCountTextComponent;

    [Space(10f)]
    public GameObject goldPurchaseBtnObj;
    public Text goldPurchaseBtnTextComponent;

    public GameObject emeraldPurchaseBtnObj;
    public Text emeraldPurchaseBtnTextComponent;

    public GameObject cashPurchaseBtnObj;
    public Text cashPurchaseBtnTextComponent;

    [Space(10f)]
    public GameObject buffIconObj;
    public GameObject subBuffIconObj;
    public Image buffIconImageComponent;
    public Image subBuffIconImageComponent;

    [Space(10f)]
    public Transform monsterModelTransform;
    public GameObject monsterShowGameObject;
    public Image belongedHeroImageComponent;
    public GameObject[] rarityStarArray;

    [Header("Editor Param.")]
    public bool debugMode;

    public void InitialWindow(product _ProductData, System.Action _UserConfirmAction, System.Action _UserCancelAction = null, string _currencyType = "")
    {
        productData = _ProductData;
        userConfirmAciton = _UserConfirmAction;
        userCancelAction = _UserCancelAction;

        // The preview containers are switched only for item types 3 to 5, so a type 2 product
        // leaves both as they are in the prefab.
        if (productData.item_type == 3 || productData.item_type == 4 || productData.item_type == 5)
        {
            dicePreviewObj.SetActive(productData.item_type == 3);
            itemOrbPreviewObj.SetActive(productData.item_type == 4 || productData.item_type == 5);
        }

        // Currency 1 shows the gold button, 2 the emerald button, and 3 or 4 the cash button. Any
        // other value hides all three.
        goldPurchaseBtnObj.SetActive(productData.currency == 1);
        emeraldPurchaseBtnObj.SetActive(productData.currency == 2);
        cashPurchaseBtnObj.SetActive(productData.currency == 3 || productData.currency == 4);

        goldPurchaseBtnTextComponent.text = ((int)productData.price).ToString();
        emeraldPurchaseBtnTextComponent.text = ((int)productData.price).ToString();
        // The cash button shows the caller's _currencyType string instead of the price, which
        // defaults to empty.
        cashPurchaseBtnTextComponent.text = _currencyType;

        if (productData.item_type == 3)
        {
            string[] contentList = LanguageParser.GetDiceData(IDConverter.GetStringID(productData.item_code));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }
        else if (productData.item_type == 4)
        {
            string[] contentList = LanguageParser.GetItemInfo(IDConverter.GetStringID(productData.item_code));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }
        else if (productData.item_type == 5)
        {
            string[] contentList = LanguageParser.GetOrbData(IDConverter.GetStringID(productData.item_code));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }
        else if (productData.item_type == 2)
        {
            string[] characterParam = LanguageParser.GetCharacterData(IDConverter.GetStringID(productData.item_code));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = characterParam[0];

            // The limited-count row is visible only when limit_number is zero or more, so a
            // negative value hides it. The text is still written either way.
            productCountTextComponent.transform.parent.gameObject.SetActive(productData.limit_number >= 0);
            LanguageParser.GetCurrentFont(productCountTextComponent);
            productCountTextComponent.text = LanguageParser.GetText("LimitedPurchaseCount") + productData.limit_number.ToString();
        }

        // Rarity stars and the hero badge apply only to type 2.
        if (productData.item_type == 2)
            InitialRarity();

        string resourcesFolderPath = "";
        string instantiateTargetName = IDConverter.GetStringID(productData.item_code);
        // For an item_type outside 2 to 5, no case below matches. The path stays empty, only the
        // bare ID is loaded, and the model goes under diceModelTransform.
        Transform instantiateTargetParent= diceModelTransform;

        switch (_ProductData.item_type)
        {
            case 2:
                resourcesFolderPath = "CharacterModel/" + instantiateTargetName + "/";
                instantiateTargetParent = monsterModelTransform;
                break;
            case 3:
                resourcesFolderPath = "Prefab/Dice/";
                instantiateTargetParent = diceModelTransform;
                break;
            case 4:
                resourcesFolderPath = "Prefab/Item/";
                instantiateTargetParent = itemModelTransform;
                break;
            case 5:
                resourcesFolderPath = "Prefab/Orb/" + instantiateTargetName + "/";
                instantiateTargetParent = orbModelTransform;
                break;
        }

        GameObject targetModel = null;

        // Any failure while loading, instantiating or placing the model is swallowed. A missing
        // prefab then leaves the preview empty, and the skill-icon step below still runs.
        try
        {
            targetModel = GameObject.Instantiate(ResourceManager.Instance.LoadAsset(resourcesFolderPath + instantiateTargetName)) as GameObject;
            // The scale is captured before SetParent because SetParent keeps the world transform
            // by default and rewrites localScale. Restoring it keeps the prefab's authored scale
            // relative to the new parent.
            Vector3 originalModelLocalScale = targetModel.transform.localScale;

            targetModel.transform.SetParent(instantiateTargetParent);
            targetModel.transform.localPosition = Vector3.zero;
            targetModel.transform.localScale = originalModelLocalScale;

            // Type 4 items keep whatever local rotation SetParent produced. The other model types
            // are squared to the parent.
            if (_ProductData.item_type == 2
                || _ProductData.item_type == 5
                || _ProductData.item_type == 3)
                targetModel.transform.localRotation = Quaternion.identity;

            // Layer 5 is Unity's built-in UI layer, applied to every child.
            targetModel.SetLayerRecursively(5);
        }
        catch (Exception)
        {
        }

        // Only dice show skill icons. Null sprites are skipped, so later skills fill the gap:
        // skills [A (no sprite), B, C] give B as the main icon and C as the sub icon. Any skills
        // beyond the second are ignored.
        if (productData.item_type == 3)
        {
            List<SkillID> skillArray = MonoSingleton<DataTable>.Instance.GetDiceSkill(IDConverter.GetStringID(productData.item_code));
            List<Sprite> skillIconSpriteList = new List<Sprite>();

            foreach (SkillID skillunit in skillArray)
            {
                Sprite skillIconSprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillunit);
                if (skillIconSprite != null)
                {
                    skillIconSpriteList.Add(skillIconSprite);
                }
            }

            if (skillIconSpriteList.Count > 0)
            {
                buffIconImageComponent.sprite = skillIconSpriteList[0];
                buffIconObj.SetActive(true);

                if (skillIconSpriteList.Count > 1)
                {
                    subBuffIconImageComponent.sprite = skillIconSpriteList[1];
                    // subBuffIconObj is only switched on in this method, never off.
                    subBuffIconObj.SetActive(true);
                }
            }
            else
            {
                buffIconObj.SetActive(false);
            }
        }
        else if (buffIconObj != null)
        {
            buffIconObj.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the character's rarity and bound hero from DataCenter, keyed by the product's
    /// item_code.
    /// </summary>
    private void InitialRarity()
    {
        CharacterParameter characterData = MonoSingleton<DataCenter>.Instance.GetCharacterParam(productData.item_code);

        int rarity = characterData.m_Rarity;

        // The first `rarity` stars are lit. Rarity 3 turns on indices 0–2 and off 3–4, and a
        // rarity above 5 lights all five. rarityStarArray needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            rarityStarArray[i].SetActive(i < rarity);
        }

        // An empty or "Common" bind ID hides the badge image.
        if (string.IsNullOrEmpty(characterData.m_BindHeroID) || characterData.m_BindHeroID == "Common")
        {
            belongedHeroImageComponent.gameObject.SetActive(false);
        }
        else
        {
            //heroImageFolderID
            string belongFolderID = characterData.m_BindHeroID.Substring(3, 2);

            string prefabPath = "UI/Badge/Badge-";

            try
            {
                // The badge is loaded as a prefab and its Image sprite is borrowed. A failed load
                // leaves the current sprite unchanged.
                belongedHeroImageComponent.sprite = (ResourceManager.Instance.LoadAsset(prefabPath + belongFolderID) as GameObject).GetComponent<Image>().sprite;
            }
            catch (Exception)
            {
            }
        }
    }

    private void Start()
    {
        // Opens on the first frame. By then InitialWindow should have set productData, because
        // ShowWindow reads item_type.
        ShowWindow();
    }

    public void ShowWindow()
    {
        windowAnimator.SetBool("InOut", true);

        if (productData.item_type == 2)
            StartCoroutine(MonsterInCoroutine());
    }

    /// <summary>
    /// Needs monsterModelTransform to have a child with an Animator. It waits for that animator to
    /// become active, then inactive, then active again, and only then sets Monster_In. If the
    /// animator is already active at the start, the first wait passes immediately.
    /// </summary>
    private IEnumerator MonsterInCoroutine()
    {
        Animator modelAnimator = monsterModelTransform.GetChild(0).GetComponentInChildren<Animator>();

        while (modelAnimator.isActiveAndEnabled == false)
        {
            yield return null;
        }

        while (modelAnimator.isActiveAndEnabled)
        {
            yield return null;
        }

        while (modelAnimator.isActiveAndEnabled == false)
        {
            yield return null;
        }

        modelAnimator.SetBool("Monster_In", true);
    }

    private void Update()
    {
        // Escape is honoured only after the current state has run past one full cycle and no
        // transition is under way. Presses during the open or close animation are ignored.
        if (IsAnimatorStateReady())
        {
            if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                HideWindow();
        }
    }

    public void HideWindow()
    {
        // The callbacks are cleared first, so a Confirm or Cancel arriving during the close
        // animation invokes nothing. Calling HideWindow again starts a second DestroyWindow
        // coroutine.
        userConfirmAciton = null;
        userCancelAction = null;

        windowAnimator.SetBool("InOut", false);
        StartCoroutine(DestroyWindow());
    }

    private IEnumerator DestroyWindow()
    {
        // Polls layer 0 every frame until it reports the Idle state.
        while (windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == false)
        {
            yield return null;
        }

        // The window is removed from proPreviewWindowList and destroyed only when the lobby and
        // its shop panel exist. Otherwise it stays alive.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel != null)
        {
            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.proPreviewWindowList.Contains(this))
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.proPreviewWindowList.Remove(this);

            Destroy(this.gameObject);
        }
    }

    public void Confirm()
    {
        // The callback runs before HideWindow, while productData and the window are still intact.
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

    public bool IsShowWindow()
    {
        // Reflects the InOut parameter, which turns false as soon as HideWindow runs, before the
        // close animation has finished.
        if (windowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }

    public bool IsAnimatorStateReady()
    {
        // A normalizedTime above 1 means the current state has played past its full length once.
        if (windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && windowAnimator.IsInTransition(0) == false)
            return true;

        return false;
    }

    public void OpenMonsterDataWindow()
    {
        // Looks up the player's owned pet whose code equals the product's item_code.
        UserPet petData = MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find(x =>
        {
            return x.pet_code == productData.item_code;
        });

        if (petData == null)
        {
            // For a pet the player doesn't own, a placeholder UserPet carrying only the code is
            // handed to the data panel.
            petData = new UserPet();
            petData.pet_code = productData.item_code;
        }

        if (monsterShowGameObject != null)
            monsterShowGameObject.SetActive(false);

        // The monster display stays hidden while the data panel is open. The callback given to
        // OpenPage shows it again and replays the entry animation for type 2.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(petData, delegate ()
        {
            if (monsterShowGameObject != null)
            {
                monsterShowGameObject.SetActive(true);

                if (productData.item_type == 2)
                    StartCoroutine(MonsterInCoroutine());
            }
        });
    }

    public void InitialWindow(int _ItemCode)
    {
        // The item type is the code divided by 100000 with integer division. For example, 312345
        // gives 3 (dice) and 498000 gives 4 (item).
        int tableIndex = _ItemCode / 100000;

        dicePreviewObj.SetActive(tableIndex == 3);
        itemOrbPreviewObj.SetActive(tableIndex == 4 || tableIndex == 5);

        // This path has no product or price, so the gold and emerald buttons are hidden and their
        // texts blanked. The cash button is left as it is.
        goldPurchaseBtnObj.SetActive(false);
        emeraldPurchaseBtnObj.SetActive(false);

        LanguageParser.GetCurrentFont(goldPurchaseBtnTextComponent);
        goldPurchaseBtnTextComponent.text = "";

        LanguageParser.GetCurrentFont(emeraldPurchaseBtnTextComponent);
        emeraldPurchaseBtnTextComponent.text = "";

        if (tableIndex == 3)
        {
            string[] contentList = LanguageParser.GetDiceData(IDConverter.GetStringID(_ItemCode));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }
        else if (tableIndex == 4)
        {
            string[] contentList = LanguageParser.GetItemInfo(IDConverter.GetStringID(_ItemCode));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }
        else if (tableIndex == 5)
        {
            string[] contentList = LanguageParser.GetOrbData(IDConverter.GetStringID(_ItemCode));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = contentList[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = contentList[1];
        }

        string resourcesFolderPath = "";
        string instantiateTargetName = IDConverter.GetStringID(_ItemCode);
        Transform instantiateTargetParent = diceModelTransform;

        // Type 2 has no case here, so a character code loads its bare ID under diceModelTransform.
        switch (tableIndex)
        {
            case 3:
                resourcesFolderPath = "Prefab/Dice/";
                instantiateTargetParent = diceModelTransform;
                break;
            case 4:
                resourcesFolderPath = "Prefab/Item/";
                instantiateTargetParent = itemModelTransform;
                break;
            case 5:
                resourcesFolderPath = "Prefab/Orb/" + instantiateTargetName + "/";
                instantiateTargetParent = orbModelTransform;
                break;
        }

        // Old models are cleared from all three parents so a reused window shows only the new
        // model. Destroy is deferred to the end of the frame, so removing children inside these
        // loops does not disturb the enumeration.
        foreach (Transform child in diceModelTransform)
            GameObject.Destroy(child.gameObject);

        foreach (Transform child in itemModelTransform)
            GameObject.Destroy(child.gameObject);

        foreach(Transform child in orbModelTransform)
            GameObject.Destroy(child.gameObject);

        // Unlike the product overload, there is no try/catch here, so a missing asset throws out
        // of this method.
        GameObject targetModel = GameObject.Instantiate(ResourceManager.Instance.LoadAsset(resourcesFolderPath + instantiateTargetName)) as GameObject;
        Vector3 originalModelLocalScale = targetModel.transform.localScale;

        targetModel.transform.SetParent(instantiateTargetParent);
        targetModel.transform.localPosition = Vector3.zero;
        targetModel.transform.localScale = originalModelLocalScale;

        if (tableIndex == 2
            || tableIndex == 5
            || tableIndex == 3)
            targetModel.transform.localRotation = Quaternion.identity;

        targetModel.SetLayerRecursively(5);

        // Both icons are reset first so that icons from an earlier call do not remain for an item
        // that has fewer or no skills.
        buffIconImageComponent.sprite = null;
        subBuffIconImageComponent.sprite = null;

        buffIconObj.SetActive(false);
        subBuffIconObj.SetActive(false);

        if (tableIndex == 3)
        {
            List<SkillID> skillArray = MonoSingleton<DataTable>.Instance.GetDiceSkill(IDConverter.GetStringID(_ItemCode));
            List<Sprite> skillIconSpriteList = new List<Sprite>();

            foreach (SkillID skillunit in skillArray)
            {
                Sprite skillIconSprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillunit);

                if (skillIconSprite != null)
                {
                    skillIconSpriteList.Add(skillIconSprite);
                }
            }

            if (skillIconSpriteList.Count > 0)
            {
                buffIconImageComponent.sprite = skillIconSpriteList[0];
                buffIconObj.SetActive(true);

                if (skillIconSpriteList.Count > 1)
                {
                    subBuffIconImageComponent.sprite = skillIconSpriteList[1];
                    subBuffIconObj.SetActive(true);
                }
            }
            else
            {
                buffIconObj.SetActive(false);
            }
        }
        else
        {
            buffIconObj.SetActive(false);
        }

        // This overload opens the window itself instead of relying on Start.
        ShowWindow();
    }
}
