/*
 * A stage button on the world map. Awake caches the Player and the lobby stage and labels the
 * button with a short number taken from m_StageID. Focus is stored by EnableFocus or DisableFocus
 * and only reaches the animator through RefresFocus or on enable. Selecting a stage turns its ID
 * into a numeric ID, shifts it by the saved difficulty, and moves the lobby to the stage detail
 * phase. An optional reward tip shows an amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageButton : MonoBehaviour
{
    [Header("Runtime Ref")]
    public Player               m_player;
    public LobbyStage           m_LobbyStage;
    public Packet.MapStage      m_PlayerStageData;

    [Header("Runtime Param.")]
    public bool                 m_IsFocused;

    [Header("Editor Ref")]
    public RectTransform        m_RectTransform;
    public Button               m_ButtonComponent;
    public Transform            highLightFXRoot;
    public RectTransform        m_PlayerIconGridTransform;
    public GameObject[]         m_StarObject;
    public Text                 m_StageIDTextComponent;
    public Animator             m_FocusAnimatorComponent;
    public Transform            rewardTipRoot;
    public Text                 rewardTipAmountText;

    [Header("Editor Param")]
    public string               m_StageID;

    public void SetRewardTip( bool _active , int _amount ) {

        // A button without a reward tip root skips this silently.
        if (!rewardTipRoot) {
            return;
        }

        rewardTipRoot.gameObject.SetActive(_active);
        // The amount is written even when the tip is hidden; for example, amount 3 shows "x3".
        rewardTipAmountText.text = "x" + _amount;
    }

	private void Awake()
	{
        m_player        = Player.Instance;
        m_LobbyStage    = StageManager.Instance.m_LobbyStage;

        // Update UI Logic
        int stageDisplayID = 0;

        // m_StageID needs at least 4 characters or Substring throws. Characters 2 and 3 become the
        // label, so "0105" shows 5. A non-numeric pair falls back to the full ID.
        if (int.TryParse(m_StageID.Substring(2, 2), out stageDisplayID))
        {
            this.m_StageIDTextComponent.text = stageDisplayID.ToString();
        }
        else
        {
            this.m_StageIDTextComponent.text = this.m_StageID;
        }
	}

    private void OnEnable()
    {
        // The "InOut" bool follows m_IsFocused as it stands at enable time.
        m_FocusAnimatorComponent.SetBool("InOut", m_IsFocused);
    }

    /// <summary>
    /// only for FocusButton UI logic
    /// </summary>
    public void EnableFocus()
    {
        m_IsFocused = true;
    }

    /// <summary>
    /// only for FocusButton UI logic
    /// </summary>
    public void DisableFocus()
    {
        m_IsFocused = false;
    }

    /// <summary>
    /// only for FocusButton UI logic
    /// </summary>
    public void RefresFocus()
    {
        m_FocusAnimatorComponent.SetBool("InOut", m_IsFocused);
    }

    public void SelectStage() {

        int inputID = IDConverter.GetNumericID( m_StageID );
        int difficulty =  MonoSingleton<Player>.Instance.m_LocalData.lastSelectSingleStageDifficulty;

        // Each difficulty step adds 15 to the ID: numeric ID 3 at difficulty 2 gives 3 + 30 = 33.
        int target_id = inputID + ( difficulty * 15 );

        m_LobbyStage.ChangePhaseToStageDetailFromBrowseMap( target_id );
    }

    public void SelectBountStage() {

        // The target is a fixed ID rather than one taken from m_StageID. The player's bonus and
        // current stage fields are set only after the phase change.
        int target_id = 1100002; 

        m_LobbyStage.ChangePhaseToStageDetailFromBrowseMap( target_id );

        MonoSingleton<Player>.Instance.m_BonusStageID = target_id;
        MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0002";
   }

}
