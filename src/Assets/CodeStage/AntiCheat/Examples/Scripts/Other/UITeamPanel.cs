/*
 * Drives a team-editing screen in the lobby, where the player pages through owned teams laid out
 * 1280 units apart on a scroll dummy. For the team being edited, the player fills a captain, four
 * pet seats, an item, an orb and a dice. The m_CurrentEditTeam setter is the hub: assigning a
 * different team clears the pet grid, re-marks which item, orb and dice buttons are in use, and
 * rewrites the HP, attack and speed texts. RefreshMonsterGridButton then rebuilds the pet grid for
 * that team's captain as a coroutine. Edits are written straight into the team object taken from
 * the player's owned list and mirrored on the displayed boat. Update animates team changes and
 * sends the escape input to whichever open window should close first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UITeamPanel : MonoBehaviour
{
    //Component
    [Header("Runtime Ref.")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;
    public UITeamBoatList m_UITeamBoatList;
    /// <summary>
    /// Set by QuitEdit and cleared by Initial; while true, escape in Update no longer calls
    /// QuitEdit, so repeated presses cannot request the phase change again.
    /// </summary>
    private bool m_isBackToLobby = true;

    //Data
    private bool m_isLoadFinish = true;
    /// <summary>
    /// Backing field for m_CurrentEditTeam. OnDisable nulls it directly, bypassing the setter, so
    /// the next OnEnable finds null and reassigns the player's current team through the setter,
    /// which runs all the refreshes.
    /// </summary>
    private Packet.team _CurrentEditTeam;
    public Packet.team m_CurrentEditTeam
    {
        get { return _CurrentEditTeam; }
        set
        {
            // The refreshes run only when a different team object is assigned; reassigning the
            // same team skips them.
            if (_CurrentEditTeam != value)
            {
                _CurrentEditTeam = value;

                // This clears the pet grid rather than rebuilding it; OnEnable,
                // UpdateDummyPosition and ChangeHero start RefreshMonsterGridButton afterwards to
                // fill it for the new captain.
                RefreshMonsterGridButtonStates();
                RefreshItemGridButtonStates();
                RefreshOrbGridButtonStates();
                RefreshDiceGridButtonStates();
                RefreshGridCountInfo();
                // RefreshTotalHP and UpdateTeamInfomation read the captain and pet_list[0] to
                // pet_list[3], so the team needs four non-null pet entries here.
                RefreshTotalHP();
                CloseCharacterParam();
                UpdateTeamInfomation();
            }

            // Runs on every assignment, changed or not, so the player's current team follows the
            // last value set, including null.
            m_Player.m_LocalData.m_CurrentTeam = _CurrentEditTeam;
        }
    }
    public UIMonsterButton[] m_ButtonAry;
    public List<UIMonsterButton> m_UIMonsterButtonList;
    /// <summary>
    /// Rebuilt at the end of RefreshMonsterGridButton from the UIMonsterButtons under the pet grid,
    /// inactive ones included; the transform list is what the Sort methods reorder.
    /// </summary>
    public List<Transform> m_UIMonsterButtonTransList;
    /// <summary>
    /// Pet buttons created for the current captain: filled by RefreshMonsterGridButton, emptied by
    /// RefreshMonsterGridButtonStates, and read by the used-state pass and the icon reveal in
    /// Update.
    /// </summary>
    private List<UIMonsterButton> m_CurrentHeroMonsterList = new List<UIMonsterButton>();

    //Param
    [Header("Runtime Param.")]
    public LobbyStage.PhaseList m_PrePhase;
    /// <summary>
    /// True while an arrow press is moving to another team; UpdateDummyPosition then moves at
    /// m_CutoverSpeed instead of m_RelocationSpeed, and SetBoatPos syncs the boat list only while
    /// it is set.
    /// </summary>
    public bool m_IsGoing;
    /// <summary>
    /// Last sort applied. Each Sort method overwrites it, and RefreshMonsterGridButton reapplies it
    /// after every rebuild so the order survives team and captain changes.
    /// </summary>
    public UIFilterWindow.SortTypeEnumList currentSortType;

	//Edit
	[Header("Editor Ref.")]
    public RectTransform m_PanelRecTransform;
    public UIMonsterButton m_MonsterPrefab;
    public UITeamBuildItemButton m_ItemPrefab;
    public UITeamBuildOrbButton m_OrbPrefab;
    public UITeamBuildDiceButton m_DicePrefab;
    public Text m_GridCountInfo;
    public RectTransform m_HeroGridTransform;
    public RectTransform m_MonsterGridTransform;
    public RectTransform m_ItemGridTransform;
    public ScrollRect monsterGridScrollRect;
    public RectTransform m_OrbGridTransform;
    public RectTransform m_DiceGridTransform;
    public Transform m_BtnCollection;
    public ScrollRect m_DummyScrollRect;
    /// <summary>
    /// Invisible scroll content whose x position encodes the shown team: team index i sits at x =
    /// -1280 * i, e.g. the third team (index 2) at -2560.
    /// </summary>
    public RectTransform m_BoatScrollDummy;
    public Text m_TeamTotalHPTextComponent;
    public Animator m_CharacterParamColloctionAnimator;
    /// <summary>
    /// These three arrays are indexed by seat: 0 is the captain and 1 to 4 are pet_list[0] to
    /// pet_list[3].
    /// </summary>
    public Animator[] m_CharacterParamAnimatorAry;
    public Text[] m_CharacterParamAtkTextComponentAry;
    public Text[] m_CharacterParamSpdTextComponentAry;
    [Space(10)]
    public GameObject m_OKBtnObj;
    public GameObject m_HomeBtnObj;
    public GameObject m_ArrowCollectionObj;
    public Toggle m_SwitchMonsterBtn;
    public Toggle m_SwitchItemBtn;
    public Toggle m_SwitchOrbBtn;
    public Toggle m_SwitchDiceBtn;
    public Animator sortWindowAnimator;
    public GameObject arrowButtonLeft;
    public GameObject arrowButtonRight;
    [Space(10)]
    public Button sortSwitchButton;

    //Param
    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度( Default = 3000.0 )")]
    public float m_CutoverSpeed;
    [Tooltip("拖動結束後定位的速度( Default = 500.0 )")]
    public float m_RelocationSpeed;

    /// <summary>
    /// Set by the arrow functions and cleared when the dummy reaches its target; while true, Update
    /// keeps calling UpdateDummyPosition and further arrow presses return early.
    /// </summary>
    private bool m_isChangeTeam;

    private bool m_isNeedRefreshIcon;
    private int m_RefreshIconIdx;
    private float m_WaitRefreshIconTime;

    /// <summary>
    /// Looks up the boat list through the scene root; Initial repeats the same lookup.
    /// </summary>
    private void Awake()
    {
        m_UITeamBoatList = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamPanel.m_TeamBoatList;
    }

    /// <summary>
    /// Prepares the panel before it is shown. It resolves the stage and player singletons when no
    /// Inspector reference is set, sizes the dummy, and builds the item, orb and dice grids. It
    /// then places the dummy and boat list on the player's current team.
    /// </summary>
    public void Initial()
    {
        // Re-arms the escape key so Update can call QuitEdit again.
        m_isBackToLobby = false;

        if (m_LobbyStage == null)
        {
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }

        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }

        // Makes the scroll content one 1280-wide page per owned team, e.g. 3 teams give a width of
        // 3840.
        m_BoatScrollDummy.sizeDelta = new Vector2( 1280 * m_Player.m_LocalData.m_OwnedTeam.Count, m_BoatScrollDummy.sizeDelta.y );

        // IniMonsterPanel creates no buttons; the pet grid is filled later by
        // RefreshMonsterGridButton, started from OnEnable.
        IniMonsterPanel();
        IniItemPanel();
        IniOrbPanel();
        IniDicePanel();
        // Page offset of the current team: index 1 gives x = -1280. If the current team is not in
        // the owned list, IndexOf returns -1 and x becomes 1280.
        Vector2 targetPos = new Vector2( -1 * m_Player.m_LocalData.m_OwnedTeam.IndexOf( m_Player.m_LocalData.m_CurrentTeam ) * 1280, 0 );
        m_BoatScrollDummy.anchoredPosition = targetPos;

        m_UITeamBoatList = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamPanel.m_TeamBoatList;
        // Moves the boat list to match the dummy at once, with no animation.
        m_UITeamBoatList.SetBoatListPosition( m_BoatScrollDummy.anchoredPosition.x );
        m_BtnCollection.GetComponent<RectTransform>().position = Vector3.zero;
    }

    private void OnEnable()
    {
        // SetBoatPos does nothing unless m_IsGoing is still true from a team change.
        SetBoatPos( m_BoatScrollDummy.anchoredPosition );

        // After OnDisable the backing field is null, so this assignment goes through the setter's
        // refresh path for the player's current team.
        if (m_CurrentEditTeam == null)
        {
            m_CurrentEditTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;
        }

        // The pet grid is rebuilt as a coroutine because it waits for sprite loading; the item,
        // orb and dice buttons already exist from Initial and need only their used states.
        StartCoroutine(RefreshMonsterGridButton());
        RefreshItemGridButtonStates();
        RefreshOrbGridButtonStates();
        RefreshDiceGridButtonStates();
    }

    /// <summary>
    /// Destroys the buttons in all four grids, so the item, orb and dice grids stay empty until
    /// Initial builds them again. Nulling the backing field makes OnEnable reselect the team.
    /// </summary>
    private void OnDisable()
    {
        ReleaseMonsterPanel();
        ReleaseItemPanel();
        ReleaseOrbPanel();
        ReleaseDicePanel();
        _CurrentEditTeam = null;
    }

    private void Update()
    {
        // Animates the dummy toward the selected team until it arrives.
        if( m_isChangeTeam )
        {
            UpdateDummyPosition();
        }

        // Escape is handled once the lobby page transition has finished. It closes the topmost
        // thing: the hero info page first, then the pet info page, then the sort window, and if
        // none is open it leaves the editor.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if( MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsOpenPage() )
            {
                // Escape is ignored until the page reports IsAnimatorStateReady.
                if( MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsAnimatorStateReady() )
                {
                    if( MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() )
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.ClosePage();
                    }
                }
            }
            else if(MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage() )
            {
                if(MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsAnimatorStateReady())
                {
                    if( MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() )
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
                    }
                }
            }
            else if(sortWindowAnimator.GetBool("InOut"))
            {
                // A normalizedTime above 1 with no transition on layer 0 means the window's
                // animation has played through; escape before that is ignored.
                if( sortWindowAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 1.0f && !sortWindowAnimator.IsInTransition( 0 ) )
                {
                    if( MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() )
                    {
                        sortWindowAnimator.SetBool( "InOut", false );
                    }
                }
            }
            else
            {
                // Once QuitEdit has run, m_isBackToLobby keeps later escape presses from calling
                // it again.
                if(!m_isBackToLobby)
                {
                    if(MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        QuitEdit();
                    }
                }                
            }
        }

        // Staggered reveal: every 0.05 seconds one more pet button is activated, in list order,
        // until the index equals the list count. The list must hold more entries than
        // m_RefreshIconIdx while this runs, or the index goes out of range.
        if(m_isNeedRefreshIcon)
        {
            m_WaitRefreshIconTime -= Time.deltaTime;

            if(m_WaitRefreshIconTime<=0)
            {
                m_WaitRefreshIconTime = 0.05f;
                m_CurrentHeroMonsterList[m_RefreshIconIdx].gameObject.SetActive( true );
                m_RefreshIconIdx++;
                if(m_RefreshIconIdx == m_CurrentHeroMonsterList.Count)
                {
                    m_isNeedRefreshIcon = false;
                }
            }
        }
    }

    /// <summary>
    /// Steps the dummy each frame toward page -1280 * index of the edited team. On arrival it ends
    /// the change, updates the boat list and rebuilds the pet grid for the new team's captain.
    /// </summary>
    private void UpdateDummyPosition()
    {
        int targetTeamIdx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        // An exact comparison works because Vector2.MoveTowards lands exactly on the target once
        // the remaining distance fits in one step.
        if (m_BoatScrollDummy.anchoredPosition.x != -1 * targetTeamIdx * 1280)
        {
            Vector2 targetPos = new Vector2(-1 * targetTeamIdx * 1280, 0);
            if (m_IsGoing)
            {
                // At a speed of 3000 units per second, a one-page move of 1280 takes about 0.43
                // seconds.
                m_BoatScrollDummy.anchoredPosition = Vector2.MoveTowards(m_BoatScrollDummy.anchoredPosition, targetPos, m_CutoverSpeed * Time.deltaTime);
            }
            else
            {
                m_BoatScrollDummy.anchoredPosition = Vector2.MoveTowards(m_BoatScrollDummy.anchoredPosition, targetPos, m_RelocationSpeed * Time.deltaTime);
            }
        }
        else
        {
            m_IsGoing = false;
            m_isChangeTeam = false;
            m_UITeamBoatList.RefreshTeamBoatPresentTeam();
            // The setter cleared the pet grid when the team changed; the grid is refilled here,
            // after the scroll ends.
            StartCoroutine(RefreshMonsterGridButton());
        }
    }

    #region Monster Grid Function

    /// <summary>
    /// Clears the newCharacterIDList shared through DataCenter in place; the pet buttons themselves
    /// are created by RefreshMonsterGridButton.
    /// </summary>
    private void IniMonsterPanel()
    {
        var newPetList = m_Player.m_RemoteData.user_pet;
        var tmpList = MonoSingleton<DataCenter>.Instance.m_Data.newCharacterIDList;
        tmpList.Clear();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children stay under the grid until then
    /// and still count in GetComponentsInChildren.
    /// </summary>
    private void ReleaseMonsterPanel()
    {
        foreach( Transform child in m_MonsterGridTransform )
        {
            Destroy( child.gameObject );
        }
    }

    /// <summary>
    /// Builds the pet grid for the current captain with one hidden button per owned pet whose
    /// m_BindHeroID is "Common" or equals the captain's string ID. It then waits for all icons,
    /// reveals them, rebuilds the lookup arrays, applies used states, reapplies the sort and
    /// updates the count.
    /// </summary>
    private IEnumerator RefreshMonsterGridButton()
    {
        // While this is false, GoToNextTeam and GoToPreviousTeam return early, so the team cannot
        // change mid-build.
        m_isLoadFinish = false;

        string projectID = IDConverter.GetStringID( m_CurrentEditTeam.captain );
        foreach ( Packet.UserPet userPetData in m_Player.m_RemoteData.user_pet )
        {
            CharacterParameter characterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam( userPetData.pet_code );
            // A pet bound to any other captain's ID is skipped, so changing the captain changes
            // which pets are offered.
            if ( characterParam.m_BindHeroID == "Common" || characterParam.m_BindHeroID == projectID )
            {
                UIMonsterButton monsterButton = Instantiate<UIMonsterButton>( m_MonsterPrefab );
                monsterButton.transform.SetParent( m_MonsterGridTransform );
                monsterButton.transform.localScale = Vector3.one;

                monsterButton.m_CharacterData = userPetData;
                monsterButton.m_OnDragParentTransform = m_PanelRecTransform;
                monsterButton.Initial();
                // Kept hidden until the loop below sees its sprite loaded, so the grid appears all
                // at once.
                monsterButton.gameObject.SetActive( false );

                // Appends to the list; any earlier contents are cleared beforehand by
                // RefreshMonsterGridButtonStates, which the team setter and ChangeHero call.
                m_CurrentHeroMonsterList.Add( monsterButton );
            }
        }

        // Polls sprite loading. Each pass yields one frame for every button still loading, and the
        // loop repeats until a full pass finds all of them complete; with an empty list the first
        // pass succeeds at once.
        while ( !m_isLoadFinish )
        {
            m_isLoadFinish = true;
            for ( int i = 0; i < m_CurrentHeroMonsterList.Count; i++ )
            {
                if ( !m_CurrentHeroMonsterList[i].IsLoadSpriteComplete() )
                {
                    m_isLoadFinish = false;
                    yield return null;
                }
            }
        }

        for ( int i = 0; i < m_CurrentHeroMonsterList.Count; i++ )
        {
            m_CurrentHeroMonsterList[i].gameObject.SetActive( true );
        }

        // Passing true includes inactive buttons. The search also returns any button destroyed
        // earlier in the same frame, which is why ChangeHero waits a frame before rebuilding.
        m_ButtonAry = m_MonsterGridTransform.GetComponentsInChildren<UIMonsterButton>(true);
        m_UIMonsterButtonList = new List<UIMonsterButton>(m_ButtonAry);
        m_UIMonsterButtonTransList = m_UIMonsterButtonList.Select( x => x.transform ).ToList();
        
        RefreshMonsterGridButtonUsedState();
        // Reapplies the last sort so the rebuilt buttons keep the chosen order.
        SwitchSortType(currentSortType);
        RefreshGridMonsterCountInfo();
    }

    /// <summary>
    /// A pet already in the team's pet_list has its button disabled, and every other pet stays
    /// clickable.
    /// </summary>
    public void RefreshMonsterGridButtonUsedState()
    {
        for(int i=0; i<m_CurrentHeroMonsterList.Count; i++)
        {
            m_CurrentHeroMonsterList[i].m_ButtonComponent.interactable = !m_CurrentEditTeam.pet_list.Contains( m_CurrentHeroMonsterList[i].m_CharacterData );
        }        
    }

    /// <summary>
    /// Destroys the pet buttons and empties the lists without recomputing any state, leaving the
    /// grid empty until RefreshMonsterGridButton runs.
    /// </summary>
    public void RefreshMonsterGridButtonStates()
    {
        ReleaseMonsterPanel();

        m_ButtonAry = null;
        m_CurrentHeroMonsterList.Clear();
    }
    #endregion

    #region Item Grid Function

    private void IniItemPanel()
    {
        // Keeps user items whose code divided by 100000 is 4 in integer division, e.g. 412345 /
        // 100000 = 4; the orb and dice grids filter on 5 and 3 the same way.
        var itemList = m_Player.m_RemoteData.user_item.FindAll( x => (x.item_code / 100000) == 4 );
        foreach ( Packet.UserItem itemData in itemList )
        {
            UITeamBuildItemButton itemButton = Instantiate<UITeamBuildItemButton>( m_ItemPrefab );
            itemButton.transform.SetParent( m_ItemGridTransform );
            itemButton.transform.localScale = Vector3.one;

            itemButton.m_ItemData = itemData;
            // Each button gets the panel RectTransform as m_OnDragParentTransform before its
            // Initial call, as the pet, orb and dice buttons do.
            itemButton.m_OnDragParentTransform = m_PanelRecTransform;
            itemButton.Initial();
        }
    }

    private void ReleaseItemPanel()
    {
        foreach ( Transform child in m_ItemGridTransform )
        {
            Destroy( child.gameObject );
        }
    }

    /// <summary>
    /// Every button carrying the team's item_code is disabled and all others are enabled.
    /// </summary>
    public void RefreshItemGridButtonStates()
    {
        foreach ( Transform child in m_ItemGridTransform )
        {
            UITeamBuildItemButton itemButton = child.GetComponent<UITeamBuildItemButton>();
            if ( itemButton.m_ItemData.item_code == m_CurrentEditTeam.item_code )
            {
                itemButton.m_ButtonComponent.interactable = false;
            }
            else
            {
                itemButton.m_ButtonComponent.interactable = true;
            }
        }
    }
    #endregion

    #region Orb Grid Function

    private void IniOrbPanel()
    {
        var orbList = m_Player.m_RemoteData.user_item.FindAll( x => ( x.item_code / 100000 ) == 5 );
        foreach ( Packet.UserItem orbData in orbList )
        {
            UITeamBuildOrbButton orbButton = Instantiate<UITeamBuildOrbButton>( m_OrbPrefab );
            orbButton.transform.SetParent( m_OrbGridTransform );
            orbButton.transform.localScale = Vector3.one;

            orbButton.m_OrbData = orbData;
            orbButton.m_OnDragParentTransform = m_PanelRecTransform;
            orbButton.Initial();
        }
    }

    private void ReleaseOrbPanel()
    {
        foreach ( Transform child in m_OrbGridTransform )
        {
            Destroy( child.gameObject );
        }
    }

    /// <summary>
    /// Same rule as the item grid, compared against the team's bead_code.
    /// </summary>
    public void RefreshOrbGridButtonStates()
    {
        foreach ( Transform child in m_OrbGridTransform )
        {
            UITeamBuildOrbButton itemButton = child.GetComponent<UITeamBuildOrbButton>();
            if ( itemButton.m_OrbData.item_code == m_CurrentEditTeam.bead_code )
            {
                itemButton.m_ButtonComponent.interactable = false;
            }
            else
            {
                itemButton.m_ButtonComponent.interactable = true;
            }
        }
    }
    #endregion

    #region Dice Grid Function

    private void IniDicePanel()
    {
        var diceList = m_Player.m_RemoteData.user_item.FindAll( x => ( x.item_code / 100000 ) == 3 );
        foreach ( Packet.UserItem diceData in diceList )
        {
            UITeamBuildDiceButton diceButton = Instantiate<UITeamBuildDiceButton>( m_DicePrefab );
            diceButton.transform.SetParent( m_DiceGridTransform );
            diceButton.transform.localScale = Vector3.one;

            diceButton.m_DiceData = diceData;
            diceButton.m_OnDragParentTransform = m_PanelRecTransform;
            diceButton.Initial();
        }
    }

    private void ReleaseDicePanel()
    {
        foreach ( Transform child in m_DiceGridTransform )
        {
            Destroy( child.gameObject );
        }
    }

    /// <summary>
    /// Runs two separate checks on each dice: whether it is shown for this captain, and whether it
    /// is the one already equipped.
    /// </summary>
    public void RefreshDiceGridButtonStates()
    {
        foreach ( Transform child in m_DiceGridTransform )
        {
            UITeamBuildDiceButton diceButton = child.GetComponent<UITeamBuildDiceButton>();
            // Characters 1 and 2 of the dice's string ID are compared with characters 3 and 4 of
            // the captain's, and "00" shows the dice for any captain. Substring needs IDs of at
            // least 3 and 5 characters.
            var itemDiceFace = IDConverter.GetStringID( diceButton.m_DiceData.item_code ).Substring( 1, 2 );
            var captainFace = IDConverter.GetStringID( m_CurrentEditTeam.captain ).Substring( 3, 2 );

            if ( itemDiceFace == "00" || itemDiceFace == captainFace )
            {
                diceButton.gameObject.SetActive( true );
            }
            else
            {
                diceButton.gameObject.SetActive( false );
            }

            // A hidden dice still gets its interactable state set; the two checks do not affect
            // each other.
            if ( diceButton.m_DiceData.item_code == m_CurrentEditTeam.dice_code )
            {
                diceButton.m_ButtonComponent.interactable = false;
            }
            else
            {
                diceButton.m_ButtonComponent.interactable = true;
            }
        }
    }
    #endregion

    #region Change Character Func

    /// <summary>
    /// Sets the captain, updates seat 0 on the displayed boat, and rebuilds the pet grid, because
    /// the pets offered depend on the captain.
    /// </summary>
    public void ChangeHero( int _heroID )
    {
        m_CurrentEditTeam.captain = _heroID;
        m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeCharacter( 0, IDConverter.GetStringID( _heroID ) );

        RefreshDiceGridButtonStates();
        RefreshTotalHP();
        RefreshMonsterGridButtonStates();
        // Waits a frame so the buttons destroyed just above are gone before the rebuild collects
        // buttons with GetComponentsInChildren.
        StartCoroutine( RebuildMonsterGridNextFrame() );
    }

    private IEnumerator RebuildMonsterGridNextFrame()
    {
        yield return null;
        // Runs the rebuild as a nested coroutine, so this coroutine finishes only after the
        // rebuild does.
        yield return RefreshMonsterGridButton();
    }

    /// <summary>
    /// _CharacterIndex is a pet slot from 0 to 3. Parameter texts and boat seats are offset by one
    /// because seat 0 is the captain, e.g. slot 2 updates seat 3.
    /// </summary>
    public void ChangeCharacter( int _CharacterIndex, string _CharacterID )
    {
        int PetNumID = IDConverter.GetNumericID(_CharacterID);

        // Find returns null when no owned pet has the code, and that null is then stored in the
        // slot.
        m_CurrentEditTeam.pet_list[ _CharacterIndex ] = m_Player.m_RemoteData.user_pet.Find( x => x.pet_code == PetNumID );

        RefreshMonsterGridButtonUsedState();
        RefreshGridMonsterCountInfo();

        ChangeCharacterParam( _CharacterIndex + 1, _CharacterID );
        RefreshTotalHP();

        // Opens the parameter panel if it is closed so the changed values are visible.
        if ( !m_CharacterParamColloctionAnimator.GetBool( "Info" ) )
        {
            m_CharacterParamColloctionAnimator.SetBool( "Info", true );
        }

        m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeCharacter(_CharacterIndex + 1, _CharacterID);
    }

    
    public void ChangeItem( string _ItemID )
    {
        m_CurrentEditTeam.item_code = IDConverter.GetNumericID( _ItemID );
        RefreshItemGridButtonStates();
        m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeItem( _ItemID );

        //教學
        if ( m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit )
        {
            // Picking an item during the team-edit tutorial step starts the next tutorial
            // coroutine on the lobby stage.
            StartCoroutine( m_LobbyStage.TeamEditTutorial_4() );
        }
    }

    public void ChangeOrb( string _OrbID )
    {
        m_CurrentEditTeam.bead_code = IDConverter.GetNumericID( _OrbID );
        RefreshOrbGridButtonStates();
        m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeOrb( _OrbID );
    }

    public void ChangeDice( string _DiceID )
    {
        m_CurrentEditTeam.dice_code = IDConverter.GetNumericID( _DiceID );
        RefreshDiceGridButtonStates();
        m_UITeamBoatList.m_CurrentDisplayTeamBoat.ChangeDice( _DiceID );
    }
    #endregion

    #region Character Param Func

    public void ToggleCharacterParam()
    {
        m_CharacterParamColloctionAnimator.SetBool( "Info", !m_CharacterParamColloctionAnimator.GetBool( "Info" ) );
    }

    public void CloseCharacterParam()
    {
        if ( m_CharacterParamColloctionAnimator.GetBool( "Info" ) )
        {
            m_CharacterParamColloctionAnimator.SetBool( "Info", false );
        }
    }

    /// <summary>
    /// Sums m_HealthPoint of the captain and pet_list[0] to pet_list[3], e.g. 500 + 300 + 300 + 200
    /// + 200 shows 1500.
    /// </summary>
    public void RefreshTotalHP()
    {
        CharacterParameter[] _previewCharacterAry = new CharacterParameter[5];

        _previewCharacterAry[0] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.captain ) );
        _previewCharacterAry[1] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[0].pet_code ) );
        _previewCharacterAry[2] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[1].pet_code ) );
        _previewCharacterAry[3] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[2].pet_code ) );
        _previewCharacterAry[4] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[3].pet_code ) );

        int totalHP = _previewCharacterAry[0].m_HealthPoint
                      + _previewCharacterAry[1].m_HealthPoint
                      + _previewCharacterAry[2].m_HealthPoint
                      + _previewCharacterAry[3].m_HealthPoint
                      + _previewCharacterAry[4].m_HealthPoint;

        m_TeamTotalHPTextComponent.text = totalHP.ToString();
    }

    /// <summary>
    /// _CharacterIndex here is a seat from 1 to 4, as passed by ChangeCharacter. The trigger is set
    /// only on an animator that is active and enabled.
    /// </summary>
    private void ChangeCharacterParam( int _CharacterIndex, string _CharacterID )
    {
        if ( m_CharacterParamAnimatorAry[_CharacterIndex].isActiveAndEnabled )
        {
            m_CharacterParamAnimatorAry[_CharacterIndex].SetTrigger( "InOut" );
        }

        CharacterParameter _previewCharacter = MonoSingleton<DataCenter>.Instance.GetCharacterParam( _CharacterID );
        m_CharacterParamAtkTextComponentAry[_CharacterIndex].text = _previewCharacter.m_AttackPoint.ToString();
        m_CharacterParamSpdTextComponentAry[_CharacterIndex].text = _previewCharacter.m_SpeedPoint.ToString();
    }

    /// <summary>
    /// Rewrites all five seats at once for the team setter: the total HP as in RefreshTotalHP, then
    /// attack and speed for seats 0 to 4.
    /// </summary>
    private void UpdateTeamInfomation()
    {
        CharacterParameter[] _previewCharacterAry = new CharacterParameter[5];

        _previewCharacterAry[0] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.captain ) );
        _previewCharacterAry[1] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[0].pet_code ) );
        _previewCharacterAry[2] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[1].pet_code ) );
        _previewCharacterAry[3] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[2].pet_code ) );
        _previewCharacterAry[4] = MonoSingleton<DataCenter>.Instance.GetCharacterParam( IDConverter.GetStringID( m_CurrentEditTeam.pet_list[3].pet_code ) );

        int totalHP = _previewCharacterAry[0].m_HealthPoint
                      + _previewCharacterAry[1].m_HealthPoint
                      + _previewCharacterAry[2].m_HealthPoint
                      + _previewCharacterAry[3].m_HealthPoint
                      + _previewCharacterAry[4].m_HealthPoint;
        m_TeamTotalHPTextComponent.text = totalHP.ToString();

        m_CharacterParamAtkTextComponentAry[0].text = _previewCharacterAry[0].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[1].text = _previewCharacterAry[1].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[2].text = _previewCharacterAry[2].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[3].text = _previewCharacterAry[3].m_AttackPoint.ToString();
        m_CharacterParamAtkTextComponentAry[4].text = _previewCharacterAry[4].m_AttackPoint.ToString();

        m_CharacterParamSpdTextComponentAry[0].text = _previewCharacterAry[0].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[1].text = _previewCharacterAry[1].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[2].text = _previewCharacterAry[2].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[3].text = _previewCharacterAry[3].m_SpeedPoint.ToString();
        m_CharacterParamSpdTextComponentAry[4].text = _previewCharacterAry[4].m_SpeedPoint.ToString();
    }
    #endregion

    /// <summary>
    /// Turns off the tab toggle and sort button components so the grids cannot be switched;
    /// EnableToggles restores them.
    /// </summary>
    public void DisableToggles()
    {
        m_SwitchMonsterBtn.enabled = false;
        m_SwitchItemBtn.enabled = false;
        m_SwitchOrbBtn.enabled = false;
        m_SwitchDiceBtn.enabled = false;
        sortSwitchButton.enabled = false;
    }

    /// <summary>
    /// Locks team paging by disabling the drag scroll and hiding the arrow buttons;
    /// EnableDragArrowAndToggles reverses this.
    /// </summary>
    public void DisableDragArrowAndToggles()
    {
        m_DummyScrollRect.enabled = false;
        m_ArrowCollectionObj.SetActive(false);
    }

    public void EnableToggles()
    {
        m_SwitchMonsterBtn.enabled = true;
        m_SwitchItemBtn.enabled = true;
        m_SwitchOrbBtn.enabled = true;
        m_SwitchDiceBtn.enabled = true;
        sortSwitchButton.enabled = true;
    }

    public void EnableDragArrowAndToggles()
    {
        m_DummyScrollRect.enabled = true;
        m_ArrowCollectionObj.SetActive(true);
    }

    #region Switch Grid

    private void HideMonsterButton()
    {
    }

    /// <summary>
    /// Each SwitchGridTo method shows one grid's parent and hides the other four. The sort button
    /// is interactable on the pet grid alone, because sorting reorders pet buttons.
    /// </summary>
    public void SwitchGridToHero()
    {
        HideMonsterButton();
        m_MonsterGridTransform.parent.gameObject.SetActive(false);
        m_ItemGridTransform.parent.gameObject.SetActive(false);
        m_OrbGridTransform.parent.gameObject.SetActive(false);
        m_DiceGridTransform.parent.gameObject.SetActive(false);
        m_HeroGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

        // The hero grid has no count method of its own; this shows the combined count over the
        // pet, item, orb and dice grids.
        RefreshGridCountInfo();
    }

    public void SwitchGridToMonster()
    {
        m_ItemGridTransform.parent.gameObject.SetActive( false );
        m_OrbGridTransform.parent.gameObject.SetActive( false );
        m_DiceGridTransform.parent.gameObject.SetActive( false );
        m_HeroGridTransform.parent.gameObject.SetActive( false );
        m_MonsterGridTransform.parent.gameObject.SetActive( true );
        sortSwitchButton.interactable = true;

        RefreshGridMonsterCountInfo();
    }

    public void SwitchGridToItem()
    {
        HideMonsterButton();
        m_OrbGridTransform.parent.gameObject.SetActive(false);
        m_DiceGridTransform.parent.gameObject.SetActive(false);
        m_HeroGridTransform.parent.gameObject.SetActive(false);
        m_MonsterGridTransform.parent.gameObject.SetActive(false);
        m_ItemGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

        RefreshGridItemCountInfo();
    }

    public void SwitchGridToDice()
    {
        HideMonsterButton();
        m_OrbGridTransform.parent.gameObject.SetActive(false);
        m_HeroGridTransform.parent.gameObject.SetActive(false);
        m_MonsterGridTransform.parent.gameObject.SetActive(false);
        m_ItemGridTransform.parent.gameObject.SetActive(false);
        m_DiceGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

        RefreshGridDiceCountInfo();
    }

    public void SwitchGridToOrb()
    {
        HideMonsterButton();
        m_HeroGridTransform.parent.gameObject.SetActive(false);
        m_MonsterGridTransform.parent.gameObject.SetActive(false);
        m_ItemGridTransform.parent.gameObject.SetActive(false);
        m_DiceGridTransform.parent.gameObject.SetActive(false);

        m_OrbGridTransform.parent.gameObject.SetActive(true);
        sortSwitchButton.interactable = false;

        RefreshGridOrbCountInfo();
    }
    #endregion

    #region GridCountInfo
    /// <summary>
    /// Shows interactable buttons over visible buttons, e.g. 12 pets shown with 4 seated gives
    /// 8/12. Children count only when active in the hierarchy, so a grid whose parent is hidden
    /// counts as 0/0.
    /// </summary>
    public void RefreshGridMonsterCountInfo()
    {
        int usedItemCnt = 0;
        int totalItemCnt = 0;

        foreach ( Transform child in m_MonsterGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        m_GridCountInfo.text = usedItemCnt.ToString() + "/" + totalItemCnt.ToString();
    }

    /// <summary>
    /// Same interactable/visible count as the pet grid, taken over the item grid.
    /// </summary>
    public void RefreshGridItemCountInfo()
    {
        int usedItemCnt = 0;
        int totalItemCnt = 0;

        foreach ( Transform child in m_ItemGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        m_GridCountInfo.text = usedItemCnt.ToString() + "/" + totalItemCnt.ToString();
    }

    /// <summary>
    /// Same interactable/visible count, taken over the orb grid.
    /// </summary>
    public void RefreshGridOrbCountInfo()
    {
        int usedItemCnt = 0;
        int totalItemCnt = 0;

        foreach ( Transform child in m_OrbGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        m_GridCountInfo.text = usedItemCnt.ToString() + "/" + totalItemCnt.ToString();
    }

    /// <summary>
    /// Same interactable/visible count, taken over the dice grid; dice hidden for the current
    /// captain are left out of both numbers.
    /// </summary>
    public void RefreshGridDiceCountInfo()
    {
        int usedItemCnt = 0;
        int totalItemCnt = 0;

        foreach ( Transform child in m_DiceGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        m_GridCountInfo.text = usedItemCnt.ToString() + "/" + totalItemCnt.ToString();
    }

    /// <summary>
    /// Adds the four grids together. A grid whose parent is hidden contributes nothing, because its
    /// children are not active in the hierarchy.
    /// </summary>
    public void RefreshGridCountInfo()
    {
        int usedItemCnt = 0;
        int totalItemCnt = 0;

        foreach ( Transform child in m_MonsterGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        foreach ( Transform child in m_ItemGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        foreach ( Transform child in m_OrbGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        foreach ( Transform child in m_DiceGridTransform )
        {
            if ( child.gameObject.activeInHierarchy )
            {
                totalItemCnt++;
                if ( child.GetComponent<Button>().interactable )
                {
                    usedItemCnt++;
                }
            }
        }

        m_GridCountInfo.text = usedItemCnt.ToString() + "/" + totalItemCnt.ToString();
    }
    #endregion

    /// <summary>
    /// Seat 0 opens the hero page for the captain's role entry; seats 1 to 4 open the pet page for
    /// pet_list[seat - 1].
    /// </summary>
    public void ShowCharacterInfo( int _SeatIndex )
    {
        if ( _SeatIndex == 0 )
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.OpenPage( MonoSingleton<Player>.Instance.m_RemoteData.user_role.Find( x => x.role_code == m_CurrentEditTeam.captain ), null );
            return;
        }

        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage( MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find( x => x.pet_code == m_CurrentEditTeam.pet_list[_SeatIndex - 1].pet_code ), null );
    }

    public void QuitEdit()
    {
        // Blocks further escape-triggered quits until Initial runs again.
        m_isBackToLobby = true;

        // Returns to the phase stored in m_PrePhase; any other phase value leaves the panel where
        // it is.
        switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                return;
            case LobbyStage.PhaseList.SelectTeam:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                return;
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                return;
        }
    }

    /// <summary>
    /// Takes the same phase transitions as QuitEdit but leaves m_isBackToLobby as it is. The edits
    /// were already written into the team object as they were made.
    /// </summary>
    public void ApplyEdit()
    {
        switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                return;
            case LobbyStage.PhaseList.SelectTeam:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                return;
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                return;
        }
    }

    /// <summary>
    /// While an arrow-driven change is running, copies the dummy's x onto the boat list and resets
    /// the button collection to the origin.
    /// </summary>
    public void SetBoatPos( Vector2 _Pos )
    {
        if ( m_IsGoing )
        {
            m_UITeamBoatList.SetBoatListPosition( m_BoatScrollDummy.GetComponent<RectTransform>().anchoredPosition.x );
            m_BtnCollection.GetComponent<RectTransform>().position = Vector3.zero;
        }
    }

    #region Arrow Button Func

    /// <summary>
    /// Ignored while the pet grid is loading or a team change is animating. Assigning the next team
    /// through the setter refreshes the grids, and Update then runs the scroll.
    /// </summary>
    public void GoToNextTeam()
    {
        if (!m_isLoadFinish)
        {
            return;
        }

        if (m_isChangeTeam)
        {
            return;
        }

        int curTeamIdx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        // On the last team nothing happens, since paging does not wrap around.
        if (curTeamIdx + 1 < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            m_CurrentEditTeam = m_Player.m_LocalData.m_OwnedTeam[curTeamIdx + 1];

            m_IsGoing = true;
            m_isChangeTeam = true;
        }
    }

    public void GoToPreviousTeam()
    {
        if (!m_isLoadFinish)
        {
            return;
        }

        if (m_isChangeTeam)
        {
            return;
        }

        int curTeamIdx = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam);
        // On the first team nothing happens.
        if (curTeamIdx - 1 >= 0)
        {
            m_CurrentEditTeam = m_Player.m_LocalData.m_OwnedTeam[curTeamIdx - 1];

            m_IsGoing = true;
            m_isChangeTeam = true;
        }
    }

    /// <summary>
    /// Shifts the first active grid, checked in the order hero, pet, item, orb, dice, 127 units to
    /// the left per press.
    /// </summary>
    public void GridGoToNextItem()
    {
        if (m_HeroGridTransform.parent.gameObject.activeSelf)
        {
            m_HeroGridTransform.anchoredPosition = m_HeroGridTransform.anchoredPosition - new Vector2(127, 0);
        }
        else if (m_MonsterGridTransform.parent.gameObject.activeSelf)
        {
            m_MonsterGridTransform.anchoredPosition = m_MonsterGridTransform.anchoredPosition - new Vector2(127, 0);
        }
        else if (m_ItemGridTransform.parent.gameObject.activeSelf)
        {
            m_ItemGridTransform.anchoredPosition = m_ItemGridTransform.anchoredPosition - new Vector2(127, 0);
        }
        else if (m_OrbGridTransform.parent.gameObject.activeSelf)
        {
            m_OrbGridTransform.anchoredPosition = m_OrbGridTransform.anchoredPosition - new Vector2(127, 0);
        }
        else if (m_DiceGridTransform.parent.gameObject.activeSelf)
        {
            m_DiceGridTransform.anchoredPosition = m_DiceGridTransform.anchoredPosition - new Vector2(127, 0);
        }
    }

    /// <summary>
    /// Same order of checks as GridGoToNextItem, moving the grid 127 units to the right.
    /// </summary>
    public void GridGoToPreItem()
    {
        if (m_HeroGridTransform.parent.gameObject.activeSelf)
        {
            m_HeroGridTransform.anchoredPosition = m_HeroGridTransform.anchoredPosition + new Vector2(127, 0);
        }
        else if (m_MonsterGridTransform.parent.gameObject.activeSelf)
        {
            m_MonsterGridTransform.anchoredPosition = m_MonsterGridTransform.anchoredPosition + new Vector2(127, 0);
        }
        else if (m_ItemGridTransform.parent.gameObject.activeSelf)
        {
            m_ItemGridTransform.anchoredPosition = m_ItemGridTransform.anchoredPosition + new Vector2(127, 0);
        }
        else if (m_OrbGridTransform.parent.gameObject.activeSelf)
        {
            m_OrbGridTransform.anchoredPosition = m_OrbGridTransform.anchoredPosition + new Vector2(127, 0);
        }
        else if (m_DiceGridTransform.parent.gameObject.activeSelf)
        {
            m_DiceGridTransform.anchoredPosition = m_DiceGridTransform.anchoredPosition + new Vector2(127, 0);
        }
    }

    #endregion

    #region Sort Window Func

    /// <summary>
    /// Opens the sort window; Update closes it on escape, and SwitchSortType closes it after a
    /// choice.
    /// </summary>
    public void OpenSortWindow()
    {
        sortWindowAnimator.SetBool( "InOut", true );
    }




    /// <summary>
    /// Sorts by rarity first, then by the chosen key. OrderBy is stable, so buttons tied on the
    /// chosen key keep their rarity order. A value not listed leaves the rarity order, with
    /// currentSortType set to Rarity.
    /// </summary>
    public void SwitchSortType(UIFilterWindow.SortTypeEnumList _SortType)
    {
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
            default:
                break;
        }

        sortWindowAnimator.SetBool("InOut", false);
    }

    private void SortByObtainDate()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.ObtainDate;
        // Sorts in ascending order; ReorderTrans then reverses that order on screen.
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy( x => x.GetComponent<UIMonsterButton>().m_CharacterData.create_date ).ToList();
        ReorderTrans();
    }

    private void SortByRarity()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.Rarity;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_Rarity).ToList();
        ReorderTrans();
    }

    private void SortByHP()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.HP;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_HealthPoint).ToList();
        ReorderTrans();
    }

    private void SortByAtkPoint()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.AtkPoint;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_AttackPoint).ToList();
        ReorderTrans();
    }

    private void SortBySpdPoint()
    {
        currentSortType = UIFilterWindow.SortTypeEnumList.SpdPoint;
        m_UIMonsterButtonTransList = m_UIMonsterButtonTransList.OrderBy(x => x.GetComponent<UIMonsterButton>().m_CharacterParam.m_SpeedPoint).ToList();
        ReorderTrans();
    }

    /// <summary>
    /// Moving each transform to first sibling in ascending order leaves the last one first, so the
    /// grid shows descending order: values 1, 2, 3 end up displayed as 3, 2, 1. Toggling the
    /// GridLayoutGroup off and on makes it lay the children out again in the new order.
    /// </summary>
    private void ReorderTrans()
    {
        foreach (Transform trans in m_UIMonsterButtonTransList)
        {
            trans.SetAsFirstSibling();
        }

        GridLayoutGroup glg = m_MonsterGridTransform.GetComponent<GridLayoutGroup>();
        glg.enabled = false;
        glg.enabled = true;
    }

    #endregion
}
