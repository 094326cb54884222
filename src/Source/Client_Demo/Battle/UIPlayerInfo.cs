/*
 * Fills and animates the main-character panel for one side of a battle. SetPlayerIcon picks the
 * icon source by mode: a hero asset in the how-to-play stage, or the Facebook picture when the
 * local account is bound, falling back to the captain's hero icon. For the enemy it uses the
 * versus opponent's picture from the network manager, or a hero or monster asset chosen by the
 * enemy's model ID. It also writes attack, speed, level and skill details for the first owned
 * character. Press and release start timers that Update turns into the "Info_Hero" animator bool
 * after 0.1 s, and the other methods toggle or fire icon animations.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfo : MonoBehaviour
{
    public UIIconInfo       m_IconInfo;
    public Text             m_NameText;

    /// <summary>
    /// Cached in Start and read by the press, release and click handlers, so they expect Start to
    /// have run first.
    /// </summary>
    private StageManager    m_StageManager;
    private float           m_OpenTime;
    private float           m_CloseTime;
    private bool            m_isOpen;

    void Start()
    {
        m_StageManager = MonoSingleton<StageManager>.Instance;
    }

    void Update()
    {
        // Works as a hold delay: the info opens after 0.1 s of pressing and closes 0.1 s after
        // release, and from then on the bool is written every frame.
        if(m_isOpen)
        {
            if(m_OpenTime >= 0.1f)
            {
                m_IconInfo.m_IconAnimator.SetBool("Info_Hero",true);
            }
            else
            {
                m_OpenTime += Time.deltaTime;
            }
        }
        else
        {
            if(m_CloseTime >= 0.1f)
            {
                m_IconInfo.m_IconAnimator.SetBool("Info_Hero", false);
            }
            else
            {
                m_CloseTime += Time.deltaTime;
            }
        }
    }

    public void SetPlayerIcon(bool isPlayer)
    {

       
        if (isPlayer)
        {
            // Left unassigned on the Facebook path, where the sprite arrives later through
            // GetImgAction.
            UnityEngine.Object _Obj;

            if (MonoSingleton<StageManager>.Instance.IsHow2Play())
            {
                _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID);
                InitImageFinAction(_Obj);
            }
            else
            {
                if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
                {
                    // Asynchronous: the sprite comes back through GetImgAction, which also handles
                    // a null result.
                    MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.RequestFBUserImage(MonoSingleton<Player>.Instance.m_LocalData.m_FacebookID, GetImgAction);
                }
                else
                {
                    _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.captain));
                    InitImageFinAction(_Obj);
                }
            }

            // Bonus2 shows no stats; the icon button is disabled instead, so the info cannot be
            // opened.
            if (m_StageManager.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2)
            {
                m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_AttackPointValue.ToString();
                m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_Speed;
                // The level text is left unchanged when no remote data is present.
                if (MonoSingleton<Player>.Instance.m_RemoteAttData != null)
                    m_IconInfo.m_LevelText.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString();

                // The second entry of m_LastSkillAry supplies the skill icon; with fewer than two
                // entries, or no second entry, the skill image is hidden.
                if(m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry[1])
                {
                    SkillID skillID = m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID;
                    m_IconInfo.m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);
                }
                else
                {
                    m_IconInfo.m_SkillImage.enabled = false;
                }
            }
            else
                m_IconInfo.m_PlayerIconButton.enabled = false;
        }
        else
        {
            if (MonoSingleton<StageManager>.Instance.m_isVersus)
            {
                // Versus opponents use the picture and rank held by the network manager rather
                // than a local asset.
                m_IconInfo.m_IconImage.sprite = MonoSingleton<SocketNetManager>.Instance.m_EnemyImage;

                m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_AttackPointValue.ToString();
                m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_Speed;
                m_IconInfo.m_LevelText.text = MonoSingleton<SocketNetManager>.Instance.m_EnemyRank.ToString();
                m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_AttackPointValue.ToString();
                m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_Speed;

                if (m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1])
                {
                    SkillID skillID = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID;
                    m_IconInfo.m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);
                }
                else
                {
                    m_IconInfo.m_SkillImage.enabled = false;
                }
            }
            else
            {
                string _EnemyModelID = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;
                // The first letter of the model ID picks the icon folder: "H" reads Hero and "M"
                // reads Monster, and any other letter leaves the icon as it was. Substring(0, 1)
                // needs a non-empty ID.
                string _EnemyCharacterType = _EnemyModelID.Substring(0, 1);

                if(_EnemyCharacterType.Equals("H"))
                {
                    UnityEngine.Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID);
                    InitImageFinAction(_Obj);
                }
                else if(_EnemyCharacterType.Equals("M"))
                {
                    UnityEngine.Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID);
                    InitImageFinAction(_Obj);
                }

                // Bonus stages hide the enemy stats and disable its icon button.
                if (!m_StageManager.m_StageData.IsPlayBonusStage())
                {
                    m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_AttackPointValue.ToString();
                    m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_Speed;

                    if(m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1])
                    {
                        SkillID skillID = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID;
                        m_IconInfo.m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);
                    }
                    else
                    {
                        m_IconInfo.m_SkillImage.enabled = false;
                    }
                }
                else
                {
                    m_IconInfo.m_PlayerIconButton.enabled = false;
                }


            }


        }
        
    }

    private void InitImageFinAction(UnityEngine.Object _Obj)
    {
        // A null asset, or one that is not a GameObject, gives a null sprite; a GameObject asset
        // is expected to carry an Image component.
        m_IconInfo.m_IconImage.sprite = (_Obj as GameObject)?.GetComponent<Image>().sprite;
    }

    private void GetImgAction(Sprite _Sprite)
    {
        // Null means the Facebook picture was not obtained, so the captain's hero icon is used,
        // the same as for an unbound account.
        if(_Sprite == null)
        {
            UnityEngine.Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.captain));
            InitImageFinAction(_Obj);
            return;
        }
        m_IconInfo.m_IconImage.sprite = _Sprite;
    }
    public void SetPlayerName(string name)
    {
        // The font is applied before the text so the name renders in the current language's font.
        LanguageParser.GetCurrentFont(m_NameText);
        m_NameText.text = name;
    }

    public void PressPlayerIcon()
    {
        // In a Bonus2 battle, icon input is ignored, matching the button that SetPlayerIcon
        // disables.
        if (m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return;
        m_isOpen=true;
        // Resetting the close timer means a later release must wait a full 0.1 s again before the
        // info closes.
        m_CloseTime = 0;
    }

    public void ReleasePlayerIcon()
    {
        if (m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return;

        m_isOpen=false;
        m_OpenTime = 0;
    }

    public void ClickPlayerIcon()
    {
        if (m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return;

        if(m_IconInfo.m_IconAnimator.GetBool("Info_Hero"))
        {
            m_IconInfo.m_IconAnimator.SetBool("Info_Hero" , false);
        }
        else
        {
            m_IconInfo.m_IconAnimator.SetBool("Info_Hero", true);
        }
    }

    public void CloseIconInfo()
    {
        if (m_IconInfo.m_IconAnimator.GetBool("Info_Hero"))
        {
            m_IconInfo.m_IconAnimator.SetBool("Info_Hero", false);
        }
        // Disabling the button keeps the info from being opened again.
        m_IconInfo.m_PlayerIconButton.enabled = false;
    }

    public void PlayIconHPDown()
    {
        m_IconInfo.m_IconAnimator.SetTrigger("HP_Down");
    }

    public void PlayIconHPUp()
    {
        m_IconInfo.m_IconAnimator.SetTrigger("HP_Up");
    }
    public void PlayIconDead()
    {
        // Set only once; nothing in this class clears it.
        if(!m_IconInfo.m_IconAnimator.GetBool("HP_Dead"))
            m_IconInfo.m_IconAnimator.SetBool("HP_Dead",true);
    }



    public void PlayIconAttack()
    {
        m_IconInfo.m_IconAnimator.SetTrigger("Atk");
    }
}
