/*
 * Runs a pet-swap window for one slot of the player's current team. ShowWindow stores the slot
 * index and calls Initial. Initial rebuilds the grid of pet buttons only when the team object has
 * changed. It then resets both comparison panels, the team HP total and the sort order.
 * RefreshChangeMonster takes a pet code and image, fills the "change" side, sets up/down arrows
 * against the slot's current pet and recomputes the HP total. ChangeMonsterOK swaps two slots or
 * replaces the slot, then hides the window. All of these share m_CurrentTeam, m_NeedChangePetIndex
 * and m_CurrntChangePetCode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UISelectMonsterWindow : MonoBehaviour
{
    [Header("Editor Ref")]
    public Animator                     m_WindowAnimator;
    public RectTransform                m_MonsterGridTransform;
    public UITeamEditPanel              m_UITeamEditPanel;
    public Image                        m_CurrentMonsterImage;
    public Image                        m_CurrentMonsterBuffImage;
    public Text                         m_CurrentMonsterHPText;
    public Text                         m_CurrentMonsterAtkText;
    public Text                         m_CurrentMonsterSpdText;
    public Image                        m_ChangeMonsterImage;
    public Image                        m_ChangeMonsterBuffImage;
    public Text                         m_ChangeMonsterHPText;
    public Text                         m_ChangeMonsterAtkText;
    public Text                         m_ChangeMonsterSpdText;
    public Text                         m_TotalPetAmount;
    public Text                         m_TotalHPText;
    public GameObject                   m_HealthUpObject;
    public GameObject                   m_HealthDownObject;
    public GameObject                   m_AttackUpObject;
    public GameObject                   m_AttackDownObject;
    public GameObject                   m_SpeedUpObject;
    public GameObject                   m_SpeedDownObject;
    public Animator                     m_SortWindowAnimator;
    public GameObject                   m_MonsterPrefab;
    public GameObject                   m_OKButtonObject;

    [Header("Runtime Ref")]
    public Player                   m_Player;
    public UITeamEditInfoPanel      m_UITeamEditInfoPanel;
    public List<UIMonsterEditButton> m_MonsterIconList = new List<UIMonsterEditButton>();
    public List<Transform>          m_UIMonsterButtonTransList;
    public UIFilterWindow.SortTypeEnumList m_CurrentSortType;
    /// <summary>
    /// Index into m_CurrentTeam.pet_list of the slot being edited. ShowWindow must set it before
    /// any refresh method runs, because those methods index pet_list with it.
    /// </summary>
    private int             m_NeedChangePetIndex = -1;
    /// <summary>
    /// Pet code picked to replace the slot, or -1 when nothing is picked. RefreshTotalHP and
    /// ChangeMonsterOK treat -1 as "keep the team as it is".
    /// </summary>
    private int             m_CurrntChangePetCode = -1;
    /// <summary>
    /// Kept so Initial can compare it by reference with the player's current team and skip the
    /// rebuild when the team is the same object.
    /// </summary>
    private Packet.team     m_CurrentTeam;
    /// <summary>
    /// Image of the picked pet, passed on to ChangeMonsterAction when a pet is placed in an empty
    /// slot or replaces a different pet.
    /// </summary>
    private Image           m_CurrentChangePetImage;
    private void Start()
    {
        m_Player                = MonoSingleton<Player>.Instance;
        // The sort type saved in local data becomes the starting sort, which Initial applies
        // through SwitchSortType.
        m_CurrentSortType       = m_Player.m_LocalData.m_SortType;
    }

    private void Initial()
    {
        // Initial Mosnter Management Panel
        if (m_CurrentTeam != m_Player.m_LocalData.m_CurrentTeam)
        {
            // The grid is torn down and rebuilt only for a different team object. Reopening for
            // the same team keeps the existing buttons and only refreshes their state.
            ReleasePanel();
            m_CurrentTeam = m_Player.m_LocalData.m_CurrentTeam;
            int petCounter = 0;

            // The captain's ID as a string is compared with each pet's bind-hero ID. Only pets
            // bound to "Common" or to this captain get a button.
            string staringName = IDConverter.GetStringID(m_CurrentTeam.captain);
            CharacterParameter characterparam = null;
            foreach (Packet.UserPet petData in m_Player.m_RemoteData.user_pet)
            {
                characterparam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(petData.pet_code);
                if (characterparam.m_BindHeroID == "Common" || characterparam.m_BindHeroID == staringName)
                {
                    GameObject newPet = Instantiate(m_MonsterPrefab);
                    // SetParent keeps world scale by default, which can change the local scale, so
                    // the local scale is reset to one after parenting.
                    newPet.transform.SetParent(m_MonsterGridTransform);
                    newPet.transform.localScale = Vector3.one;
                    UIMonsterEditButton monster = newPet.GetComponent<UIMonsterEditButton>();
                    monster.m_UITeamEditPanel = m_UITeamEditPanel;
                    monster.m_CharacterData = petData;
                    monster.m_UISelectMonsterWindow = this;
                    monster.Initial();
                    m_MonsterIconList.Add(monster);
                    petCounter++;
                }
            }
            // Parallel list of the buttons' transforms. The sort methods reorder only this list,
            // and m_MonsterIconList keeps creation order.
            m_UIMonsterButtonTransList = m_MonsterIconList.Select(x => x.transform).ToList();
            // Counts only the pets that passed the captain filter, not every pet the player owns.
            m_TotalPetAmount.text = petCounter.ToString();
        }

        // These run on every open, even without a rebuild, so any earlier pick is cleared and the
        // saved sort is applied again.
        RefreshCurrentMonster();
        RefreshTotalHP();
        SwitchSortType(m_CurrentSortType);
    }

    public void RefreshCurrentMonster()
    {
        // Stats of the pet now in the slot come from the edit panel's dictionary. A missing code
        // throws KeyNotFoundException.
        UICharacterParam currentParam = m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code];
        // Clears any earlier pick, so the total HP and OK button fall back to the unchanged team.
        m_CurrntChangePetCode = -1;

        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].gameObject.SetActive(true);
            // Both sides start out showing the slot's current pet, since nothing has been picked
            // yet.
            if (m_MonsterIconList[i].m_CharacterData.pet_code == m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code)
            {
                m_CurrentMonsterImage.sprite = m_MonsterIconList[i].m_MonsterImage.sprite;
                m_ChangeMonsterImage.sprite = m_MonsterIconList[i].m_MonsterImage.sprite;

                // Buff icons stay hidden unless the pet has a skill other than None.
                m_CurrentMonsterBuffImage.transform.gameObject.SetActive(false);
                m_ChangeMonsterBuffImage.transform.gameObject.SetActive(false);
                if (m_MonsterIconList[i].m_SkillID != SkillID.None)
                {
                    m_CurrentMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[m_MonsterIconList[i].m_SkillID];
                    m_ChangeMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[m_MonsterIconList[i].m_SkillID];

                    m_CurrentMonsterBuffImage.transform.gameObject.SetActive(true);
                    m_ChangeMonsterBuffImage.transform.gameObject.SetActive(true);
                }
            }
            m_MonsterIconList[i].InitialStates();
            if (m_MonsterIconList[i].m_CharacterData.pet_code == m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code)
            {
                // The slot's own pet is made non-interactable so it cannot be picked to replace
                // itself. Every other button is re-enabled.
                m_MonsterIconList[i].GetComponent<Button>().interactable = false;
            }
            else
            {
                m_MonsterIconList[i].GetComponent<Button>().interactable = true;
            }
        }

        m_CurrentMonsterHPText.text  = currentParam.m_HealthPoint.ToString();
        m_ChangeMonsterHPText.text  = currentParam.m_HealthPoint.ToString();
        m_CurrentMonsterAtkText.text = currentParam.m_AttackPoint.ToString();
        m_ChangeMonsterAtkText.text = currentParam.m_AttackPoint.ToString();
        // Speed is held as a string and shown as is.
        m_CurrentMonsterSpdText.text = currentParam.m_SpeedPoint;
        m_ChangeMonsterSpdText.text = currentParam.m_SpeedPoint;

        // With both sides identical, every comparison arrow is hidden.
        m_HealthUpObject.SetActive(false);
        m_HealthDownObject.SetActive(false);

        m_AttackUpObject.SetActive(false);
        m_AttackDownObject.SetActive(false);

        m_SpeedUpObject.SetActive(false);
        m_SpeedDownObject.SetActive(false);
    }

    public void RefreshChangeMonster(int _PetCode, Image _Image)
    {
        // Picking the same pet again does nothing, which avoids redoing the arrows and the total.
        if (m_CurrntChangePetCode == _PetCode) { return; }
        m_CurrntChangePetCode = _PetCode;
        m_CurrentChangePetImage = _Image;
        UICharacterParam changeParam = m_UITeamEditPanel.m_CharacterParamDic[_PetCode];
        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            // Clears the select label and resets state on every button.
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
            m_MonsterIconList[i].InitialStates();
        }

        m_ChangeMonsterImage.sprite = _Image.sprite;
        m_ChangeMonsterHPText.text = changeParam.m_HealthPoint.ToString();
        m_ChangeMonsterAtkText.text = changeParam.m_AttackPoint.ToString();
        m_ChangeMonsterSpdText.text = changeParam.m_SpeedPoint;


        // The skill is read from the stats dictionary here, while RefreshCurrentMonster reads it
        // from the button's m_SkillID.
        SkillID CurrentPetSkill = m_UITeamEditPanel.m_CharacterParamDic[_PetCode].m_SkillID;

        m_ChangeMonsterBuffImage.transform.gameObject.SetActive(false);
        if (CurrentPetSkill != SkillID.None)
        {
            m_ChangeMonsterBuffImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[CurrentPetSkill];
            m_ChangeMonsterBuffImage.transform.gameObject.SetActive(true);
        }

        // Each stat shows an up arrow when the picked pet is higher, a down arrow when lower, and
        // neither when equal. For example, HP 150 against 100 shows only the up arrow.
        UICharacterParam currentParam = m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[m_NeedChangePetIndex].pet_code];
        if (changeParam.m_HealthPoint > currentParam.m_HealthPoint)
        {
            m_HealthUpObject.SetActive(true);
            m_HealthDownObject.SetActive(false);
        }
        else if (changeParam.m_HealthPoint < currentParam.m_HealthPoint)
        {
            m_HealthUpObject.SetActive(false);
            m_HealthDownObject.SetActive(true);
        }
        else
        {
            m_HealthUpObject.SetActive(false);
            m_HealthDownObject.SetActive(false);
        }

        if (changeParam.m_AttackPoint > currentParam.m_AttackPoint)
        {
            m_AttackUpObject.SetActive(true);
            m_AttackDownObject.SetActive(false);
        }
        else if (changeParam.m_AttackPoint < currentParam.m_AttackPoint)
        {
            m_AttackUpObject.SetActive(false);
            m_AttackDownObject.SetActive(true);
        }
        else
        {
            m_AttackUpObject.SetActive(false);
            m_AttackDownObject.SetActive(false);
        }

        // int.Parse throws FormatException on non-numeric speed text, unlike ParseSpeed used for
        // sorting, which yields 0.
        if (int.Parse(changeParam.m_SpeedPoint) > int.Parse(currentParam.m_SpeedPoint))
        {
            m_SpeedUpObject.SetActive(true);
            m_SpeedDownObject.SetActive(false);
        }
        else if (int.Parse(changeParam.m_SpeedPoint) < int.Parse(currentParam.m_SpeedPoint))
        {
            m_SpeedUpObject.SetActive(false);
            m_SpeedDownObject.SetActive(true);
        }
        else
        {
            m_SpeedUpObject.SetActive(false);
            m_SpeedDownObject.SetActive(false);
        }

        RefreshTotalHP();
    }

    public void RefreshTotalHP()
    {
        // The total starts with the captain's HP plus rank minus rank / ADV_RANK_BASE under
        // integer division. With a rank of 25 and a base of 10, that adds 25 - 2 = 23.
        int BattleRank  = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        int health      = MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_CurrentTeam.captain)).m_HealthPoint
                          + (BattleRank - BattleRank / GameSetting.ADV_RANK_BASE);
        bool SwapHappened = false;

        // If the picked pet already sits in another slot, confirming would swap two slots. The
        // team keeps the same pets, so the total must not change.
        if (m_CurrntChangePetCode != -1)
        {
            // Exactly four slots are read, so pet_list needs at least four entries.
            for (int i = 0; i < 4; i++)
            {
                if (i != m_NeedChangePetIndex)
                {
                    if (m_CurrentTeam.pet_list[i].pet_code == m_CurrntChangePetCode)
                    {
                        SwapHappened = true;
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < 4; i++)
        {
            // Example: slot 1 holds pet A with HP 100 and pet B with HP 150 is picked. If B is not
            // in the team, 150 is added in place of 100. If B sits in slot 3, every slot's own pet
            // is added and the total is unchanged.
            if(i == m_NeedChangePetIndex && m_CurrntChangePetCode != -1 && !SwapHappened)
            {
                health += m_UITeamEditPanel.m_CharacterParamDic[m_CurrntChangePetCode].m_HealthPoint;
            }
            else
            {
                health += m_UITeamEditPanel.m_CharacterParamDic[m_CurrentTeam.pet_list[i].pet_code].m_HealthPoint;
            }
        }

        m_TotalHPText.text = health.ToString();
    }

    public void QuitSelectMonster()
    {
        // Leaves without applying the pick, clearing only the select labels. Button interactable
        // states are left as they are.
        for(int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
        }

        HideWindow();
    }

    public void ChangeMonsterOK()
    {
        if(m_CurrntChangePetCode != -1)
        {
            // If the picked pet already sits in another slot, its index is recorded here. When
            // several slots match, the last match wins.
            int oldPetIndex = -1;
            for (int i = 0; i < m_CurrentTeam.pet_list.Count; i++)
            {
                if (i != m_NeedChangePetIndex)
                {
                    if(m_CurrntChangePetCode == m_CurrentTeam.pet_list[i].pet_code)
                    {
                        oldPetIndex = i;
                    }
                }
            }

            // A pet already in the team is swapped with the edited slot. Otherwise it takes the
            // slot's place.
            if(oldPetIndex != -1)
            {
                m_UITeamEditPanel.SwapMonsterAction(m_NeedChangePetIndex, oldPetIndex);
            }
            else
            {
                m_UITeamEditPanel.ChangeMonsterAction(m_CurrntChangePetCode, m_CurrentChangePetImage, m_NeedChangePetIndex);
            }
        }

        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].m_SelectLableObj.SetActive(false);
        }

        // Every button is re-enabled, including the one RefreshCurrentMonster disabled for the
        // slot's own pet.
        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            m_MonsterIconList[i].GetComponent<Button>().interactable = true;
        }

        HideWindow();
    }

    public void ReleasePanel()
    {
        // Both lists are emptied before the children are destroyed. Unity's Destroy is deferred to
        // the end of the frame, so iterating the children here is not disturbed.
        m_UIMonsterButtonTransList.Clear();
        m_MonsterIconList.Clear();
        foreach (Transform child in m_MonsterGridTransform)
        {
            Destroy(child.gameObject);
        }
    }

    public bool IsOpenWindow()
    {
        // The Animator's "InOut" bool doubles as the open/closed state.
        if (m_WindowAnimator.GetBool("InOut")) { return true; }
        return false;
    }

    public void ShowWindow(int _PetIdx)
    {
        // Scrolls the grid back to x = 0 and keeps its vertical position.
        m_MonsterGridTransform.anchoredPosition = new Vector2(0, m_MonsterGridTransform.anchoredPosition.y);

        // Must be set before Initial, which reads it through RefreshCurrentMonster and
        // RefreshTotalHP.
        m_NeedChangePetIndex = _PetIdx;
        Initial();
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

    public bool IsOpenSortWindow()
    {
        if (m_SortWindowAnimator.GetBool("InOut")) { return true; }
        return false;
    }

    public void OpenSortWindow()
    {
        m_SortWindowAnimator.SetBool("InOut", true);
        // Plays a flow sound effect when the sort window opens.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }

    public void CloseSortWindow()
    {
        m_SortWindowAnimator.SetBool("InOut", false);
    }

    public void SwitchSortType(UIFilterWindow.SortTypeEnumList _SortType)
    {
        // The sound plays only while the sort window is open, so picking a sort there gives
        // feedback.
        if (IsOpenSortWindow()) { MonoSingleton<AudioManager>.Instance.PlayFlowSE(15); }
        // Sorting by rarity runs first, then the chosen sort. Because LINQ OrderBy is stable, ties
        // in the chosen stat keep rarity order. Each sort method also sets m_CurrentSortType, so
        // an unhandled enum value leaves it at Rarity.
        SortByRarity();
        switch (_SortType)
        {
            case UIFilterWindow.SortTypeEnumList.ObtainDate:
                SortByObtainDate();
                break;
            case UIFilterWindow.SortTypeEnumList.Rarity:
                SortByRarity();
                break;
            case UIFilterWindow.SortTypeEnumList.HP:
                SortByHP();
                break;
            case UIFilterWindow.SortTypeEnumList.AtkPoint:
                SortByAtkPoint();
                break;
            case UIFilterWindow.SortTypeEnumList.SpdPoint:
                SortBySpdPoint();
                break;
        }
        m_SortWindowAnimator.SetBool("InOut", false);
        // Saves the sort type that was actually applied back to local data.
        m_Player.m_LocalData.m_SortType = m_CurrentSortType;
        for (int i = 0; i < m_MonsterIconList.Count; i++)
        {
            // Each button refreshes its displayed info for the active sort type.
            m_MonsterIconList[i].RefreshMonsterInfo(m_CurrentSortType);
        }
    }

    private void SortByObtainDate()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.ObtainDate;
        // Ascending by create_date. ReorderTrans reverses this on screen.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterData.create_date).ToList();
        ReorderTrans();
    }
    private void SortByRarity()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.Rarity;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_Rarity).ToList();
        ReorderTrans();
    }

    private void SortByHP()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.HP;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_HealthPoint).ToList();
        ReorderTrans();
    }

    private void SortByAtkPoint()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.AtkPoint;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_AttackPoint).ToList();
        ReorderTrans();
    }

    private void SortBySpdPoint()
    {
        m_CurrentSortType = UIFilterWindow.SortTypeEnumList.SpdPoint;
        // Speed strings go through ParseSpeed, so text that fails to parse sorts as 0.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => ParseSpeed(x.GetComponent<UIMonsterEditButton>().m_CharacterParam.m_SpeedPoint)).ToList();
        ReorderTrans();
    }

    private static int ParseSpeed(string _Speed)
    {
        int speed;
        // TryParse leaves speed at 0 when parsing fails, so the return value is 0 in that case.
        int.TryParse(_Speed, out speed);
        return speed;
    }

    private void ReorderTrans()
    {
        // Moving each transform to the front in list order leaves the last one first, so the
        // ascending list shows in descending order. For example, HP values [1, 2, 3] appear as 3,
        // 2, 1.
        foreach (Transform trans in m_UIMonsterButtonTransList)
        {
            trans.SetAsFirstSibling();
        }
        GridLayoutGroup gOut = m_MonsterGridTransform.GetComponent<GridLayoutGroup>();
        // Turning the GridLayoutGroup off and on marks its layout for rebuild, so the grid takes
        // up the new sibling order.
        gOut.enabled = false;
        gOut.enabled = true;
    }
}
