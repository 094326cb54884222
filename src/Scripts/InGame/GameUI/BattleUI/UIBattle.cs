/*
 * Acts as the battle screen's hub. On Awake it registers itself, its camera and its transform with
 * UIManager. On Start it builds the bonus pickup icons for Bonus2 stages and loads the card
 * sprites used by the last-skill banner. Other battle code calls its Play, Set and Stop methods,
 * which fill Text fields, usually with the current language font, and drive Animator triggers and
 * bools on the stage, battle, item and icon-message animators. A bonus pickup starts a 1.6 second
 * timer that Update counts down and IsShowBonusFinish reports on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UIBattle : MonoBehaviour
{
    public Animator m_StageUIAnimator;
    public Animator m_BattleUIAnimator;

    public Animator m_ItemAniamtorLeft;
    public Animator m_ItemAniamtorRight;
    public Animator m_ItemMsgAniamtorLeft;
    public Animator m_ItemMsgAniamtorRight;

    public Animator m_IconMessageAnimator;

    public UnityEngine.UI.Image m_LastSkillImg;
    public Text m_LastSkillText;
    public Text m_SkillMessageText;
    public Text m_ItemMsgTextLeft;
    public Text m_ItemMsgTextRight;
    public Text m_BonusTitleText;
    public Text m_BonusMessageText;
    public Text m_PriorityText;
    public Text m_PlayerPriorityText;
    public Text m_EnemyPriorityText;
    public Text m_ScoreText;
    public Text m_PlayerIconMessage;
    public Text m_EnemyIconMessage;
    public UIActionPoint m_UIActionPoint;
    public UIHowToPlay m_UIHow2Play;
    public UIResult m_UIResult;
    public UIPause m_UIPause;

    public Camera m_UICamera;
    public UIPlayerInfo m_UIPlayerInfo;
    public UIPlayerInfo m_UIEnemyInfo;
    public UIMonsterInfo m_UIMonsterInfo;
    public UIDiceMsg m_LeftDiceMsg;
    public UIDiceMsg m_RightDiceMsg;

    public GameObject m_BonusGetObj;
    public GameObject m_ShowBonusObj;

    public GameObject m_PlayerPointObject;
    public GameObject m_ItemBtnObject;

    [Space(10)]
    public GameObject m_TeachDummy;

    [Space(10)]
    public Sprite m_GiftMoneyBigSprite;
    public Sprite m_GiftDiamondSprite;
    public Sprite m_GiftItemBagSprite;
    public Sprite m_GiftItem02Sprite;
    public Sprite m_GiftItem04Sprite;
    public Sprite m_GiftItem05Sprite;
    public Sprite m_GiftItem09Sprite;

    [Space(10)]
    float m_ShowBonusTime;

    Sprite m_PlayerLastUISprite;
    Sprite m_EnemyLastUISprite;


    /// <summary>
    /// Assigned in the inspector and exposed read-only through m_UIDice.
    /// </summary>
    [SerializeField]
    UIDice m_UIDiceCache;
    public UIDice m_UIDice
    {
        get { return m_UIDiceCache; }
    }

    List<UIBonusGet> m_BonusGetObjList = new List<UIBonusGet>();

    UIStateGridManager m_BattleStateIconManagerCache;
    /// <summary>
    /// Looks up UIStateGridManager on this GameObject on first use and caches it; if the component
    /// is absent, the lookup repeats on every access and returns null.
    /// </summary>
    public UIStateGridManager BattleStateIconManager
    {
        get
        {
            if (m_BattleStateIconManagerCache != null)
            {
                return m_BattleStateIconManagerCache;
            }

            m_BattleStateIconManagerCache = this.gameObject.GetComponent<UIStateGridManager>();
            return m_BattleStateIconManagerCache;
        }
    }

    public void CharacterButtonDect(int _ChButtonID)
    {
    }

    public void SpiritButtonDect()
    {
    }

    public void PressOrbButton(int _OrbButtonID)
    {
    }

    public void ReleaseOrbButton(int _OrbButtonID)
    {
    }

    public void CheckOrb(int _OrbCount)
    {
    }

    /// <summary>
    /// The true argument asks Unity to apply expensive quality changes such as anti-aliasing
    /// immediately.
    /// </summary>
    public void QualityLevelUp()
    {
        QualitySettings.IncreaseLevel(true);
    }

    public void QualityLevelDown()
    {
        QualitySettings.DecreaseLevel(true);
    }
    /// <summary>
    /// Awake runs before any Start in the scene, so UIManager already holds this instance when
    /// other components start; SetParent keeps the world position while moving this object under
    /// UIManager's GameObject.
    /// </summary>
    void Awake()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
        this.gameObject.transform.SetParent(MonoSingleton<UIManager>.Instance.gameObject.transform);
        MonoSingleton<UIManager>.Instance.m_UIBattle = this;
        MonoSingleton<UIManager>.Instance.SetLoadUIBattleEvent();
    }

    void Start()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage() && MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
        {
            // Clones the template BONUS_STAGE_COUNT minus one times with its parent, position and
            // scale, then appends the template itself, so the list has BONUS_STAGE_COUNT entries
            // addressed by bonus index; with a count of 3, indexes 0 and 1 are clones and 2 is the
            // template. Other stage kinds leave the list empty.
            for (int i = 0; i < GameSetting.BONUS_STAGE_COUNT - 1; i++)
            {
                GameObject bonusObj = Instantiate(m_BonusGetObj) as GameObject;
                bonusObj.transform.SetParent(m_BonusGetObj.transform.parent);
                bonusObj.transform.localPosition = m_BonusGetObj.transform.localPosition;
                bonusObj.transform.localScale = m_BonusGetObj.transform.localScale;
                m_BonusGetObjList.Add(bonusObj.GetComponent<UIBonusGet>());
            }
            m_BonusGetObjList.Add(m_BonusGetObj.GetComponent<UIBonusGet>());
        }

        LoadLastUIResource();
    }

    /// <summary>
    /// The timer may go below zero; IsShowBonusFinish treats any value at or under zero as
    /// finished, and since it starts at zero nothing waits before the first pickup.
    /// </summary>
    void Update()
    {
        if (m_ShowBonusTime > 0)
            m_ShowBonusTime -= Time.deltaTime;
    }

    /// <summary>
    /// Loads the card prefab at UI/Character/Card/CG_id/CG_id for the first owned character's model
    /// id and keeps its Image sprite. The enemy sprite is only loaded when the enemy's first
    /// character's name contains H; otherwise it stays null.
    /// </summary>
    void LoadLastUIResource()
    {
        string modelId = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID;

        GameObject obj = MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("UI/Character/Card/CG_{0}/CG_{0}", modelId)) as GameObject;
        m_PlayerLastUISprite = obj.GetComponent<UnityEngine.UI.Image>().sprite;

        if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].name.Contains("H"))
        {
            modelId = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;
            obj = MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("UI/Character/Card/CG_{0}/CG_{0}", modelId)) as GameObject;
            m_EnemyLastUISprite = obj.GetComponent<UnityEngine.UI.Image>().sprite;
        }
    }

    public bool IsShowBonusFinish()
    {
        if (m_ShowBonusTime <= 0)
            return true;
        return false;
    }

    public void PlayResultUI(bool isPlayerWin)
    {
        if (isPlayerWin)
        {
            m_StageUIAnimator.SetTrigger("Win");
        }
        else
        {
            m_StageUIAnimator.SetTrigger("Lose");
        }
    }

    public void CloseResultUI()
    {
        m_StageUIAnimator.SetTrigger("Idle");
    }

    public void PlaySkillMessage(string strText)
    {
        m_SkillMessageText.text = strText;
        m_StageUIAnimator.SetTrigger("Stage");
    }

    public void PlayItemMessage(string strText, bool isPlayer, bool isOn)
    {
        if (isPlayer)
        {
            LanguageParser.GetCurrentFont(m_ItemMsgTextLeft);
            m_ItemMsgTextLeft.text = strText;
            // isPlayer picks the left-hand text and animator, otherwise the right-hand ones; the
            // InOut bool keeps the message shown until this is called again with isOn false.
            m_ItemMsgAniamtorLeft.SetBool("InOut", isOn);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_ItemMsgTextRight);
            m_ItemMsgTextRight.text = strText;
            m_ItemMsgAniamtorRight.SetBool("InOut", isOn);
        }
    }

    public void PlayItemIcon(bool isPlayer, bool isOn)
    {
        if (isPlayer)
        {
            m_ItemAniamtorLeft.SetBool("InOut", isOn);
        }
        else
        {
            m_ItemAniamtorRight.SetBool("InOut", isOn);
        }
    }

    public void PlayLastSkillUI(PlayerCharacter player)
    {
        // Returns without showing the banner when the first owned character index starts with B.
        if (player.m_OwnedCharacterIndex[0].Substring(0, 1).Equals("B"))
            return;

        // Sides are matched by reference; a PlayerCharacter that is neither the stage's player nor
        // its enemy leaves the image with whatever sprite it already had.
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
        {
            m_LastSkillImg.sprite = m_PlayerLastUISprite;
        }
        else if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy())
        {
            m_LastSkillImg.sprite = m_EnemyLastUISprite;
        }

        string modelID = player.m_OwnedCharacter[0].m_ModelID;
        // The banner text is the localized entry under Last followed by the model id.
        m_LastSkillText.text = LanguageParser.GetText("Last" + modelID);
        m_LastSkillText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_BattleUIAnimator.SetTrigger("Skill");
    }

    public void PlayBonusStageGetUI(int id)
    {
        // id indexes both the stage's bonus info and m_BonusGetObjList, so the list built in Start
        // must hold an entry for it; bonus types other than MoneyBig, Diamond and Item leave the
        // icon's sprite unchanged.
        BonusType gitfType = MonoSingleton<StageManager>.Instance.m_StageData.m_GetBonusInfo[id].type;
        UIBonusGet obj = m_BonusGetObjList[id];

        if (gitfType == BonusType.MoneyBig)
            obj.m_BonusGetImage.sprite = m_GiftMoneyBigSprite;
        if (gitfType == BonusType.Diamond)
            obj.m_BonusGetImage.sprite = m_GiftDiamondSprite;
        if (gitfType == BonusType.Item)
        {
            string itemID = MonoSingleton<StageManager>.Instance.m_StageData.m_GetBonusInfo[id].content;
            // For items, the two characters after the first pick the sprite, so a content of A05B
            // shows the item 05 sprite and any unmatched code shows the bag; content shorter than
            // three characters makes Substring throw.
            if (itemID.Substring(1, 2) == "02")
                obj.m_BonusGetImage.sprite = m_GiftItem02Sprite;
            else if (itemID.Substring(1, 2) == "04")
                obj.m_BonusGetImage.sprite = m_GiftItem04Sprite;
            else if (itemID.Substring(1, 2) == "05")
                obj.m_BonusGetImage.sprite = m_GiftItem05Sprite;
            else if (itemID.Substring(1, 2) == "09")
                obj.m_BonusGetImage.sprite = m_GiftItem09Sprite;
            else
                obj.m_BonusGetImage.sprite = m_GiftItemBagSprite;
        }

        obj.gameObject.GetComponent<Animator>().SetTrigger("InOut");
        m_ShowBonusTime = 1.6f;
    }

    public void SetPlayerIcon()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            m_UIPlayerInfo.SetPlayerIcon(true);
            m_UIEnemyInfo.SetPlayerIcon(false);
        }
    }

    public void SetPlayerName()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            // The first entry of the model's character data is taken as the name; the how-to-play
            // stage replaces it with a fixed character's first entry.
            string playerModelID = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()?.m_OwnedCharacter.ElementAtOrDefault(0).m_ModelID;

            string playerName = (LanguageParser.GetCharacterData (playerModelID)).FirstOrDefault();

            if (MonoSingleton<StageManager>.Instance.IsHow2Play())
            {
                 playerName = (LanguageParser.GetCharacterData ("H00061001"))[0];
            }

            m_UIPlayerInfo.SetPlayerName (playerName);
            
            // A null or empty name is written first and then replaced with the localized Guest
            // text.
            if (playerName == null || playerName == "")
            {
                m_UIPlayerInfo.SetPlayerName (LanguageParser.GetText ("Guest"));
            }

            // Versus matches take the opponent's name from the network manager; other battles use
            // the first character-data entry for the enemy's first character.
            if (MonoSingleton<StageManager>.Instance.m_isVersus)
            {
            	m_UIEnemyInfo.SetPlayerName (MonoSingleton<SocketNetManager>.Instance.m_EnemyName);
            }
            else
            {
                string[] enemyName = LanguageParser.GetCharacterData (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
                .m_OwnedCharacter [0].m_ModelID);

                m_UIEnemyInfo.SetPlayerName (enemyName [0]);

            }
        }
    }

    public void PlaySpecialStageMessage(string strTitle, string strText)
    {
        LanguageParser.GetCurrentFont(m_BonusTitleText);
        LanguageParser.GetCurrentFont(m_BonusMessageText);
        m_BonusTitleText.text = strTitle;
        m_BonusMessageText.text = strText;
        m_StageUIAnimator.SetTrigger("BonusStage");
    }

    public void PlayPriorityMessage(string strText)
    {
        LanguageParser.GetCurrentFont(m_PriorityText);
        m_PriorityText.text = strText;
        m_StageUIAnimator.SetTrigger("Priority");
    }

    public void PlayFirstPriortyMessage(bool isPlayerFirst)
    {
        // PriorityResult stays true until StopFirstPriortyMessage clears it.
        m_StageUIAnimator.SetBool("PriorityResult", true);
        if (isPlayerFirst)
        {
            LanguageParser.GetCurrentFont(m_PlayerPriorityText);
            LanguageParser.GetCurrentFont(m_EnemyPriorityText);
            m_PlayerPriorityText.text = LanguageParser.GetText("FirstActive");
            m_EnemyPriorityText.text = LanguageParser.GetText("LaterActive");
        }
        else
        {
            LanguageParser.GetCurrentFont(m_PlayerPriorityText);
            LanguageParser.GetCurrentFont(m_EnemyPriorityText);
            m_PlayerPriorityText.text = LanguageParser.GetText("LaterActive");
            m_EnemyPriorityText.text = LanguageParser.GetText("FirstActive");
        }
    }

    public void StopFirstPriortyMessage()
    {
        m_StageUIAnimator.SetBool("PriorityResult", false);
    }

    /// <summary>
    /// Shares the icon-message text fields with SetThinkingMessage, so whichever runs last sets the
    /// text; this one fires a one-shot trigger without applying the language font, while
    /// SetThinkingMessage holds a Doing bool until called again with isOn false.
    /// </summary>
    public void PlayLostMessage(bool isEnemy, string msg)
    {
        if (!isEnemy)
        {
            m_PlayerIconMessage.text = msg;
            m_IconMessageAnimator.SetTrigger("Player");
        }
        else
        {
            m_EnemyIconMessage.text = msg;
            m_IconMessageAnimator.SetTrigger("Enemy");
        }
    }

    public void SetThinkingMessage(string strText, bool isEnemy, bool isOn)
    {
        if (!isEnemy)
        {
            LanguageParser.GetCurrentFont(m_PlayerIconMessage);
            m_PlayerIconMessage.text = strText;
            m_IconMessageAnimator.SetBool("Player_Doing", isOn);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_EnemyIconMessage);
            m_EnemyIconMessage.text = strText;
            m_IconMessageAnimator.SetBool("Enemy_Doing", isOn);
        }
    }

    public void PlayBattleUIInOut(bool isIn)
    {
        GetComponent<Animator>().SetBool("InOut", isIn);
    }

    public void PlayScoreUI(int score)
    {
        m_ScoreText.text = score.ToString();
    }

    /// <summary>
    /// Disables the Text component; PlayScoreUI only changes the text, so the score stays hidden
    /// after this.
    /// </summary>
    public void HideScoreUI()
    {
        m_ScoreText.enabled = false;
    }

    public void ShowPauseBtn()
    {
        m_UIPause.ShowPauseBtn();
    }

    public void CloseIconInfo()
    {
        m_UIPlayerInfo.CloseIconInfo();
        m_UIMonsterInfo.CloseAllIconInfo();
    }

}
