/*
 * Fills a character detail panel and lets the user spin the character's 3D model. One OpenPage
 * path takes a hero (UserRole) and another takes a pet (UserPet, which can also be built from a
 * string code). Each path loads the character asset, spawns its model under the shared model
 * transform, fills the name, skill, stat, star and bound-hero widgets, and then sets the
 * animator's InOut flag. Pointer down and up toggle a drag flag that Update reads to rotate the
 * model. ClosePage destroys the model, clears the collected sprites and fires, then drops, the
 * stored callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Packet;

public class UIRoleData : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    #region Runtime Ref
    [Header("Runtime Ref.")]
    public ModelManager         m_ModelManager;
    #endregion

    /// <summary>
    /// Stored by the hero OpenPage, invoked at the end of ChangeHero with the newly chosen role,
    /// and set to null by ClosePage.
    /// </summary>
    public Action<UserRole> m_ChangeHeroAction;

    #region Runtime Probeties
    [Space(10)]
    public Character            m_CharacterData;
    /// <summary>
    /// Assigned only by the hero OpenPage; ShowCostumeMenu and InitialCostumeButton read it, so
    /// they depend on a hero page having been opened.
    /// </summary>
    public UserRole             HeroUserData;
    /// <summary>
    /// Assigned only by the pet OpenPage; InitialExpInfo and InitialBuffPanel read its
    /// cumulative_number.
    /// </summary>
    public UserPet              MonsterUserData;
    /// <summary>
    /// Set only by the pet OpenPage, before InitialBuffPanel and InitialExpInfo read its m_Rarity;
    /// the hero path uses a local copy and leaves this field untouched.
    /// </summary>
    public CharacterParameter   m_CharacterParam;
    /// <summary>
    /// Set by the pet OpenPage and run at most once, because ClosePage nulls it right after
    /// invoking it.
    /// </summary>
    public Action               closeAction;
    #endregion

    #region Runtime Param.
    /// <summary>
    /// The drag state below is written by OnPointerDown and OnPointerUp and consumed every frame by
    /// UpdateRotate.
    /// </summary>
    [Header("Runtime Param.")]
    public bool                 m_IsRotating;
    public Vector3              m_MouseRef;
    public Vector3              m_MouseOffset;
    public Vector3              m_Rotation;
    #endregion

    #region Editor Ref.
    [Header("Editor Ref.")]
    public Animator             m_PanelAnimator;
    public UICostumeMenu        m_CostumeMenu;

    public SkillIconMapping     m_SkillIconMapping;

    [Space(10)]
    public Text                 m_CharacterNameUI;
    public Text                 m_CharacterescriptionUI;
    public Transform            m_CharacterModelTransform;
    public Image                m_BindHeroIconImageComponent;

    [Space(10)]
    public Text                 m_HealthPointUI;
    public Text                 m_AttackPointUI;
    public Text                 m_SpeedPointUI;
    public Slider               m_ExpSliderComponent;
    public Text                 m_ExpTextComponent;
    public Image[]              m_EquipFruitImageComponentAry;
    /// <summary>
    /// Index 0 is never switched on; the rarity loops in both OpenPage paths enable indices 1
    /// through m_Rarity, so the array needs more than m_Rarity entries.
    /// </summary>
    public GameObject[]         m_StarObjectAry;

    [Space(10)]
    public Text                 m_ActiveSkillNameUI;
    public Text                 m_ActiveSkillDescriptionUI;
    public Text                 m_PassiveSkillNameUI;
    public Text                 m_PassiveSkillDescriptionUI;
    public Image                m_SkillIconImageComponent;

    [Space(10)]
    public Image                m_DiceSkillIconImageComponent;
    public Image                m_LastSkillIconImageComponent;

    [Space(10)]
    public Sprite[]             m_HeroIconSpriteAry;

    /// <summary>
    /// Skill icons gathered by the pet OpenPage; it only appends, and the list is emptied only by
    /// ReleaseResources during ClosePage.
    /// </summary>
    [Space(10)]
    public List<Sprite>         m_SpriteList = new List<Sprite>();
    #endregion

    public UIBuffInfo[] buffInfoAry;

    [Space(10)]
    public GameObject           m_HeroCostumeButtonGameObject;
    public Text                 m_HeroCostumeButtonTextComponent;
    #region Editor Param.
    [Header("Editor Param.")]
    public RectTransform        m_ScrollRectTransform;

    /// <summary>
    /// Hero shows the active skill name and description texts; Monster shows the rarity stars. Both
    /// paths check this field rather than which OpenPage overload was called.
    /// </summary>
    public CharacterType m_RoleType;

    [Tooltip("角色旋轉靈敏度 Default = 0.4")]
    public float m_CharacterRotateSensitivity;
    #endregion

    public enum CharacterType {
        Hero,
        Monster,
    }

    #region Before Unity, MonoFuntion
    /// <summary>
    /// Caches the ModelManager singleton before any OpenPage call uses it to load models.
    /// </summary>
    void Awake () {
        m_ModelManager          = MonoSingleton<ModelManager>.Instance;

        m_IsRotating = false;
    }

    void Update()
    {
        this.UpdateRotate();
    }
    #endregion

    #region Update, No MonoFunction

    /// <summary>
    /// While dragging, the model turns about Y by the summed X and Y mouse movement since the last
    /// frame, scaled and negated. For example, moving 10 right and 5 up with sensitivity 0.4
    /// rotates it by -6 degrees. Resetting m_MouseRef afterwards means each frame applies only its
    /// own movement.
    /// </summary>
    private void UpdateRotate()
    {
        if (m_IsRotating)
        {
            m_MouseOffset       = Input.mousePosition - m_MouseRef;
            m_Rotation.y        = -(m_MouseOffset.x + m_MouseOffset.y) * m_CharacterRotateSensitivity;
            m_CharacterModelTransform.Rotate(m_Rotation);

            m_MouseRef          = Input.mousePosition;
        }
    }
    #endregion

    #region Open && Close Page Function
    /// <summary>
    /// Hero path. It stores the change callback and role data, loads the character asset and model,
    /// and picks the first dice skill icon and the first last-skill icon. It then writes the
    /// localized texts and the rank-adjusted attack and health values. Finally it resets the
    /// scroll, prepares the costume button when costumes are enabled, and slides the panel in.
    /// </summary>
    public void OpenPage (UserRole _CharacterData, Action<UserRole> _changeHeroAction = null)
    {
        m_ChangeHeroAction = _changeHeroAction;

        // 伺服器傳回來的資料
        HeroUserData           = _CharacterData;
        
        // The numeric role_code becomes the string ID that is used for the asset path, the model,
        // the language data and the parameter lookup alike.
        string CharacterNumericID = IDConverter.GetStringID(_CharacterData.role_code);
        GameObject asset        = MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("Character/{0}.asset", CharacterNumericID)) as GameObject;
        // The loaded asset has to be a GameObject carrying a Character component; otherwise the
        // cast or GetComponent leaves nothing to read below.
        m_CharacterData         = asset.GetComponent<Character>();

        m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(CharacterNumericID, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);

        //骰子技能-------------------------------------------------------------------
        List<SkillID> _diceSkill = MonoSingleton<DataTable>.Instance.GetDiceSkill(string.Format("D{0}001", CharacterNumericID.Substring(3, 2)));
        // Dice skills come from a key built from the fourth and fifth characters of the string ID,
        // so characters "12" give "D12001". Skills without an icon are skipped, and only the first
        // icon found is shown.
        List<Sprite> _diceIconList = new List<Sprite>();
        foreach(SkillID item in _diceSkill){
            Sprite _icon = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(item);
            if (_icon != null)
            {
                _diceIconList.Add(_icon);
            }
        }
        //角色技能icon--------
        List<Sprite> _skillIconList = new List<Sprite>();
       
        foreach (SkillBase _item in m_CharacterData.m_LastSkillAry)
        {
            // Entries with the placeholder ID I00000, or with no mapped icon, are left out of the
            // last-skill icon list.
            if (_item.m_ID != SkillID.I00000 && m_SkillIconMapping[_item.m_ID] != null)
            {
                _skillIconList.Add(m_SkillIconMapping[_item.m_ID]);
            }
        }
        // Each icon's parent object is hidden when its list came out empty, so no blank slot is
        // left showing.
        if (_skillIconList.Count > 0)
        {
            m_LastSkillIconImageComponent.transform.parent.gameObject.SetActive(true);
            m_LastSkillIconImageComponent.sprite = _skillIconList[0];
        }
        else
        {
            m_LastSkillIconImageComponent.transform.parent.gameObject.SetActive(false);
        }
        if (_diceIconList.Count > 0)
        {
            m_DiceSkillIconImageComponent.transform.parent.gameObject.SetActive(true);
            m_DiceSkillIconImageComponent.sprite = _diceIconList[0];
        }
        else
        {
            m_DiceSkillIconImageComponent.transform.parent.gameObject.SetActive(false);
        }
        // The language entries are taken by position: 0 is the name, 1 the description, 2 and 3
        // the active skill name and text (heroes only), and 4 and 5 the passive skill name and
        // text.
        string[] talent = LanguageParser.GetCharacterData(CharacterNumericID);
        LanguageParser.GetCurrentFont(m_CharacterNameUI);
        m_CharacterNameUI.text          = talent[0];
        LanguageParser.GetCurrentFont(m_CharacterescriptionUI);
        m_CharacterescriptionUI.text    = talent[1];
        if (m_RoleType == CharacterType.Hero)
        {
            LanguageParser.GetCurrentFont(m_ActiveSkillNameUI);
            m_ActiveSkillNameUI.text        = talent[2];
            LanguageParser.GetCurrentFont(m_ActiveSkillDescriptionUI);
            m_ActiveSkillDescriptionUI.text = talent[3];
        }
        LanguageParser.GetCurrentFont(m_PassiveSkillNameUI);
        m_PassiveSkillNameUI.text       = talent[4];
        LanguageParser.GetCurrentFont(m_PassiveSkillDescriptionUI);
        var _passiveSkillDescription = talent[5];
        // Battle rank raises both values below. Attack gains rank / ADV_RANK_BASE, using integer
        // division. Health gains the rest of the rank, rank minus that quotient.
        var _rank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        // This local holds the low end of the attack range. With m_LastAtkPoint 10, rank 25 and a
        // base of 10, it is 10 + 2 = 12. A range of 5 then gives "12 ~ 17"; a range of 0 or less
        // shows 12 alone.
        int _healthPoint = m_CharacterData.m_LastAtkPoint + _rank / GameSetting.ADV_RANK_BASE;
        if ( m_CharacterData.m_LastAtkPointRange > 0){
            int _attackPointEnd = m_CharacterData.m_LastAtkPoint + m_CharacterData.m_LastAtkPointRange + _rank / GameSetting.ADV_RANK_BASE;
            _passiveSkillDescription += "\n" + LanguageParser.GetText( "AtkPoint" ) + " " + _healthPoint.ToString() + " ~ " + _attackPointEnd.ToString();
        }
        else
        {
            _passiveSkillDescription += "\n" + LanguageParser.GetText( "AtkPoint" ) + " " + _healthPoint.ToString();
        }
        m_PassiveSkillDescriptionUI.text = _passiveSkillDescription;

        foreach (GameObject starObject in m_StarObjectAry)
        {
            starObject.SetActive(false);
        }

        CharacterParameter para = MonoSingleton<DataCenter>.Instance.GetCharacterParam(CharacterNumericID);
        if (m_RoleType == CharacterType.Monster)
        {
            // Stars are enabled from index 1 up to the rarity inclusive, so rarity 3 lights stars
            // 1, 2 and 3.
            for (int i = 1; i <= para.m_Rarity; i++)
            {
                m_StarObjectAry[i].SetActive(true);
            }
        }

        // With healthPoint 100, rank 25 and a base of 10, the displayed health is 100 + (25 - 2) =
        // 123.
        int _hp = m_CharacterData.healthPoint + ( _rank - _rank / GameSetting.ADV_RANK_BASE);
        LanguageParser.GetCurrentFont(m_HealthPointUI);
        m_HealthPointUI.text = _hp.ToString();
        LanguageParser.GetCurrentFont(m_AttackPointUI);
        m_AttackPointUI.text = m_CharacterData.m_AttackPointValue.ToString();
        LanguageParser.GetCurrentFont(m_SpeedPointUI);
        m_SpeedPointUI.text = m_CharacterData.m_Speed;

        // "Common" means no bound hero, so the icon's parent is hidden. Any other ID must have two
        // digits at positions 3 and 4 that index m_HeroIconSpriteAry, so "07" selects sprite 7.
        if (para.m_BindHeroID == "Common"){
            m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive( false );
        }else{
            int _heroIconIndex = int.Parse(para.m_BindHeroID.Substring(3, 2));
            m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[_heroIconIndex];
            m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive( true );
        }

        // Scrolls the detail content back to the top each time the page opens.
        m_ScrollRectTransform.anchoredPosition = Vector2.zero;

        if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled)
        {
            InitialCostumeButton();
        }
        m_PanelAnimator.SetBool("InOut",true);
    }

    /// <summary>
    /// Shows the costume button as the game setting says, then fills its label from the character's
    /// language XML under the "CostumeName" key. Any failure, such as a missing file or key, is
    /// swallowed and the earlier label stays.
    /// </summary>
    private void InitialCostumeButton()
    {
        m_HeroCostumeButtonGameObject.SetActive(MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled);

        try
        {
            string language = "/Character/";
            string _languageName = IDConverter.GetStringID(HeroUserData.role_code);
            var _dict = LanguageParser.LoadLangXML(language + _languageName);
            m_HeroCostumeButtonTextComponent.text = _dict["CostumeName"];
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Only pet_code is set on the new UserPet before it is handed to the data overload below.
    /// </summary>
    public void OpenPage(string _petCode, Action _closeAction = null)
    {
        Debug.Log(_petCode);

        UserPet pet = new UserPet();
        pet.pet_code = IDConverter.GetNumericID(_petCode);

        OpenPage(pet, _closeAction);
    }

    /// <summary>
    /// Pet path. It loads the asset and model, collects normal- and last-skill icons into
    /// m_SpriteList and shows the first. It fills the texts, stars and base stats, stores the
    /// character parameters, and builds the buff slots and battle progress. Then it resets the
    /// scroll and slides the panel in.
    /// </summary>
    public void OpenPage(UserPet _CharacterData, Action _closeAction = null)
    {
        closeAction = _closeAction;

        // 伺服器傳回來的資料
        MonsterUserData           = _CharacterData;
        
        string CharacterNumericID = IDConverter.GetStringID(_CharacterData.pet_code);
        GameObject asset        = MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("Character/{0}.asset", CharacterNumericID)) as GameObject;
        m_CharacterData         = asset.GetComponent<Character>();

        m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(CharacterNumericID, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);

        foreach(SkillBase _item in m_CharacterData.m_NormalSkillAry)
        {
            if(m_SkillIconMapping[_item.m_ID] != null)
            {
                m_SpriteList.Add(m_SkillIconMapping[_item.m_ID]);
            }
        }
        foreach (SkillBase _item in m_CharacterData.m_LastSkillAry)
        {
            if(m_SkillIconMapping[_item.m_ID] != null)
            {
                m_SpriteList.Add(m_SkillIconMapping[_item.m_ID]);
            }
        }

        // Because m_SpriteList keeps entries until ClosePage, index 0 is the first icon added
        // since the last close.
        if (m_SpriteList.Count > 0)
        {
            m_SkillIconImageComponent.sprite = m_SpriteList[0];
            m_SkillIconImageComponent.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            m_SkillIconImageComponent.transform.parent.gameObject.SetActive(false);
        }

        string[] talent         = LanguageParser.GetCharacterData(CharacterNumericID);
        LanguageParser.GetCurrentFont(m_CharacterNameUI);
        m_CharacterNameUI.text  = talent[0];
        LanguageParser.GetCurrentFont(m_CharacterescriptionUI);
        m_CharacterescriptionUI.text = talent[1];
        if (m_RoleType == CharacterType.Hero)
        {
            LanguageParser.GetCurrentFont(m_ActiveSkillNameUI);
            m_ActiveSkillNameUI.text        = talent[2];
            LanguageParser.GetCurrentFont(m_ActiveSkillDescriptionUI);
            m_ActiveSkillDescriptionUI.text = talent[3];
        }
        LanguageParser.GetCurrentFont(m_PassiveSkillNameUI);
        m_PassiveSkillNameUI.text = talent[4];
        LanguageParser.GetCurrentFont(m_PassiveSkillDescriptionUI);
        m_PassiveSkillDescriptionUI.text = talent[5];

        foreach(GameObject starObject in m_StarObjectAry)
        {
            starObject.SetActive(false);
        }

        CharacterParameter para = MonoSingleton<DataCenter>.Instance.GetCharacterParam(CharacterNumericID);
        // Stored in the field because InitialBuffPanel and InitialExpInfo read the rarity from it.
        m_CharacterParam        = para;
        if(m_RoleType == CharacterType.Monster)
        {
            for(int i = 1; i <= para.m_Rarity; i++)
            {
                m_StarObjectAry[i].SetActive(true);
            }
        }

        // These are the base stats, with no rank adjustment; InitialBuffPanel may overwrite health
        // and attack with a bonus suffix.
        m_HealthPointUI.text    = m_CharacterData.healthPoint.ToString();
        m_AttackPointUI.text    = m_CharacterData.m_AttackPointValue.ToString();
        m_SpeedPointUI.text     = m_CharacterData.m_Speed;

        if (para.m_BindHeroID == "Common"){
            m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive( false );
        }else{
            int _heroIconIndex = int.Parse(para.m_BindHeroID.Substring(3, 2));
            m_BindHeroIconImageComponent.sprite = m_HeroIconSpriteAry[_heroIconIndex];
            m_BindHeroIconImageComponent.transform.parent.gameObject.SetActive( true );
        }

        // Must run after the stats are written and m_CharacterParam is set, since the buff panel
        // reads the rarity and overwrites the health and attack texts.
        InitialBuffPanel();
        InitialExpInfo();

        m_ScrollRectTransform.anchoredPosition = Vector2.zero;
        m_PanelAnimator.SetBool("InOut",true);
    }

    /// <summary>
    /// Shows battle progress toward the next buff level, with battle count equal to
    /// cumulative_number + 1. When advanced skills are off, it shows just that count with an empty
    /// bar. A rarity outside rarityBuffLevelSetting, or a level setting with no LevelStart entries,
    /// shows "1 / 1" with a full bar.
    /// </summary>
    private void InitialExpInfo()
    {
        if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
        {
            m_ExpTextComponent.text = string.Format("{0}", MonsterUserData.cumulative_number + 1);
            m_ExpSliderComponent.value = 0;
            return;
        }

        OZGameSetting _ozSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting();

        int _battleCount = MonsterUserData.cumulative_number + 1;

        OZGameSetting.BuffLevel _buffLevel;
        if (m_CharacterParam.m_Rarity < _ozSetting.rarityBuffLevelSetting.Length)
        {
            _buffLevel = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[m_CharacterParam.m_Rarity];
        }
        else
        {
            m_ExpTextComponent.text = "1 / 1";
            m_ExpSliderComponent.value = 1;
            return;
        }

        if (_buffLevel.LevelStart.Length == 0)
        {
            m_ExpTextComponent.text = "1 / 1";
            m_ExpSliderComponent.value = 1;
            return;
        }

        //超過當前Rarity最高等級的數量顯示上限
        if (_battleCount >= _buffLevel.GetMaxCount())
        {
            int _startValue = _buffLevel.LevelStart[_buffLevel.LevelStart.Length - 1];
            int _displayValue = 0;
            if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
            {
                _displayValue = _startValue;
            }
            else
            {
                _displayValue = MonsterUserData.cumulative_number + 1 - _buffLevel.GetMaxCount() + _startValue;
            }

            m_ExpTextComponent.text = _displayValue + " / " + _startValue;
            m_ExpSliderComponent.value = 1;
            return;
        }

        // Otherwise, progress is the battle count minus the total required for the current level,
        // measured against LevelStart[level + 1]. A progress of 2 against 4 shows "2 / 4" and sets
        // the slider to 0.5.
        int _level = _buffLevel.GetCurrentBuffLevelAlt(_battleCount);
        int _updateValue = 0;
        int _updateMaxValue = 0;


        _updateMaxValue = _buffLevel.GetTotalRequiredCountAlt(_level);
        _updateValue = _battleCount - _updateMaxValue;

        Debug.Log("Start Velue: " + _updateValue);
        int _updatCount = 0;
        _updatCount = _buffLevel.LevelStart[_level + 1];

        m_ExpTextComponent.text = string.Format("{0} / {1}", _updateValue, _updatCount);
        m_ExpSliderComponent.value = (float)_updateValue / _updatCount;
    }

    /// <summary>
    /// When advanced skills are on and a buff setting exists for the rarity, the first
    /// advancedSetting.Count slots show their entries and the remaining slots are hidden. Slots are
    /// display-only: their buttons are not interactable. DisTransparent gets true for each slot up
    /// to the current level.
    /// </summary>
    private void InitialBuffPanel()
    {
        if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
        {
            return;
        }
        OZGameSetting.BuffLevel _buffLevel = MonoSingleton<DataTable>.Instance.GetOZGameSetting().GetBuff(m_CharacterParam.m_Rarity);
        if (_buffLevel == null)
        {
            return;
        }
        int _level = _buffLevel.GetCurrentBuffLevelAlt(MonsterUserData.cumulative_number + 1);

        for (int i = 0; i < buffInfoAry.Length ; i++)
        {
            if (i < m_CharacterData.advancedSetting.Count)
            {
                buffInfoAry[i].Initial(m_CharacterData.advancedSetting[i]);
                buffInfoAry[i].gameObject.SetActive(true);

                buffInfoAry[i].buttonComponent.interactable = false;
                buffInfoAry[i].DisTransparent(i <= _level);
            }
            else
            {
                buffInfoAry[i].gameObject.SetActive(false);
            }
        }

        //UI顯示
        if (_level >= 0)
        {
            // Adds up the hp and atk of unlocked entries 0 through level. For example, level 1
            // with hp 10 and 5 shows "(+15)" after the m_HealthPoint value. A total of zero leaves
            // that text as OpenPage wrote it. Any exception here is swallowed.
            try
            {
                List<AbilitySetting> _list = new List<AbilitySetting>();
                for (int i = 0; i <= _level && i < m_CharacterData.advancedSetting.Count; i++)
                {
                    _list.Add(m_CharacterData.advancedSetting[i]);
                }

                int _addHP = 0;
                int _addAtk = 0;
                foreach (var item in _list)
                {
                    _addHP += item.hp;
                    _addAtk += item.atk;
                }

                if (_addHP != 0)
                {
                    LanguageParser.GetCurrentFont(m_HealthPointUI);
                    m_HealthPointUI.text = string.Format("{0}({1})", m_CharacterData.m_HealthPoint, _addHP.ToString("+##;-##; "));
                }
                if (_addAtk != 0)
                {
                    LanguageParser.GetCurrentFont(m_AttackPointUI);
                    m_AttackPointUI.text = string.Format("{0}({1})", m_CharacterData.m_AttackPoint, _addAtk.ToString("+##;-##; "));
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Opens the costume selection only when costumes are enabled. It passes ChangeHero as the
    /// selection handler and subscribes HideCostumeMenu to changeHeroAction on each call.
    /// </summary>
    public void ShowCostumeMenu()
    {
        if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isHeroCostumeEnabled)
        {
            m_CostumeMenu.Initial(HeroUserData, ChangeHero);
            m_CostumeMenu.changeHeroAction += HideCostumeMenu;
            //插入角色裝扮資料
            m_PanelAnimator.SetBool("SelectPage", true);
        }
    }

    /// <summary>
    /// The team code is role_code / 100. For example, role 10203 gives 102, so an owned team whose
    /// captain is 10201 gets 10203 as its new captain. The model is then swapped, its rotation
    /// reset, and the stored hero callback told.
    /// </summary>
    private void ChangeHero(UserRole _heroData)
    {
        var _teamCode = _heroData.role_code / 100;
        team _team = MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Find(x => x.captain / 100 == _teamCode);
        if (_team != null)
        {
            _team.captain = _heroData.role_code;
        }

        // Object.Destroy takes effect at the end of the frame, so the old model objects still
        // exist while the new one is loaded this frame.
        ReleaseModel();
        string _charaterCode = IDConverter.GetStringID(_heroData.role_code);
        m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_charaterCode, m_CharacterModelTransform, Vector3.one, Vector3.zero, true);
        m_CharacterModelTransform.localRotation = Quaternion.identity;
        if(m_ChangeHeroAction != null)
        {
            m_ChangeHeroAction(_heroData);
        }
    }

    public void HideCostumeMenu()
    {
        m_PanelAnimator.SetBool("SelectPage", false);
    }

    /// <summary>
    /// Accepts and ignores a UserRole so it can serve as a handler that is passed a role.
    /// </summary>
    public void HideCostumeMenu(UserRole _role)
    {
        HideCostumeMenu();
    }

    /// <summary>
    /// Resets the rotation, destroys the model and clears the icons, then drives both animator
    /// flags off. The hero callback is dropped, and the close callback is fired once and then
    /// cleared.
    /// </summary>
    public void ClosePage()
    {
        m_CharacterModelTransform.localRotation = Quaternion.identity;
        ReleaseResources();
        m_PanelAnimator.SetBool("InOut",false);
        m_PanelAnimator.SetBool("SelectPage", false);

        m_ChangeHeroAction = null;
        if (closeAction != null)
        {
            closeAction();
            closeAction = null;
        }
    }

    /// <summary>
    /// Open state is read straight from the animator's InOut flag, which only OpenPage and
    /// ClosePage set.
    /// </summary>
    public bool IsOpenPage ()
    {
        if (m_PanelAnimator.GetBool("InOut") == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ready once layer 0's current state has played past one full length (normalized time above 1)
    /// and no transition is running.
    /// </summary>
    public bool IsAnimatorStateReady()
    {
        if (m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_PanelAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Other Function
    private void InitialDataPage()
    {
    }

    /// <summary>
    /// Destroys every child of the model holder and empties m_SpriteList; ClosePage is the only
    /// caller that resets that list.
    /// </summary>
    private void ReleaseResources()
    {
        foreach (Transform child in m_CharacterModelTransform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        m_SpriteList.Clear();
    }

    /// <summary>
    /// Taking the reference here makes the first rotation frame measure from the press point, not
    /// from a stale position.
    /// </summary>
    public void OnPointerDown(PointerEventData _Data)
    {
        m_IsRotating    = true;
        m_MouseRef      = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData _Data)
    {
        m_IsRotating    = false;
    }

    /// <summary>
    /// Destroys only the model children and leaves m_SpriteList as it is, which is why ChangeHero
    /// uses it instead of ReleaseResources.
    /// </summary>
    private void ReleaseModel()
    {
        foreach (Transform child in m_CharacterModelTransform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
    #endregion
}
