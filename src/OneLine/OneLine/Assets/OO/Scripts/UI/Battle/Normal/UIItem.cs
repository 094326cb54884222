/*
 * Drives a battle item button. Start picks the item icon and the number of uses. Each frame,
 * Update enables or disables the button from the turn phase and stage flags. On click, the button
 * spends one use and asks the battle event processor to use the item. The use count comes from the
 * current team's item entry in the player's remote item list, or is fixed at one on the
 * how-to-play stage. A highlight effect appears after 5 seconds of the player's turn start if no
 * orb has been selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{
    public Animator m_Animator;
    public Animator m_EffAnimator;

    public Image m_BtnIcon;

    public Text m_AmountText;

    protected int m_PressedHash;

    protected int m_DisableHash;

    protected float m_WaitTime;

    protected bool m_canPress;

    /// <summary>
    /// Number of uses spent this battle. It is compared with m_maxAmount to decide whether the
    /// button can still be enabled.
    /// </summary>
    protected int m_isActived;

    /// <summary>
    /// Stays 0 when the team's item code has no entry in user_item, so in that case the button is
    /// never enabled.
    /// </summary>
    protected int m_maxAmount;

    protected bool m_isSelectOrb;

    protected bool m_isShowEff;

    private void Start()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            string strName = "";
            if (MonoSingleton<StageManager>.Instance.IsHow2Play())
            {
                strName = "I04001";
                m_maxAmount = 1;
            }
            else
            {
                strName = IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);

                Packet.UserItem checkItem = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find((_item) => _item.item_code == MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);

                if (checkItem != null)
                {
                    m_maxAmount = checkItem.item_amount;
                }
            }
            
            // An empty ID falls back to the "Null" icon, so an asset path can still be built.
            if (strName == "")
            {
                strName = "Null";
            }
            
            UnityEngine.Object obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_" + strName);
            InitImageFinAction(obj);
        }
        else
        {
            UnityEngine.Object obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_Null");
            InitImageFinAction(obj);
        }

        m_PressedHash = Animator.StringToHash("Btn_Pressed");
        m_DisableHash = Animator.StringToHash("Btn_Disabled");

        m_WaitTime = 5f;
        m_canPress = false;
        m_isActived = 0;

        RefreshAmount();

        m_isSelectOrb = false;
        m_isShowEff = false;
    }

    private void InitImageFinAction(Object _Obj)
    {
        // Requires the loaded asset to be a GameObject that carries an Image component.
        m_BtnIcon.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    protected void RefreshAmount()
    {
        if (m_AmountText == null)
        {
            return;
        }

        // Example: with a maximum of 3 and 1 use spent, the label shows "x2". Mathf.Max keeps the
        // label at "x0" or above.
        m_AmountText.text = "x" + Mathf.Max(0, m_maxAmount - m_isActived);
    }

    private void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            // Each enemy turn clears the orb and effect flags and restarts the 5-second hint
            // countdown.
            if (MonoSingleton<StageManager>.Instance.m_StageData.IsEnemyTurn())
            {
                m_isSelectOrb = false;
                m_isShowEff = false;
                m_WaitTime = 5f;
            }

            // Item1 of the player's m_Item tuple gates the phase checks below. When it is false,
            // m_canPress keeps whatever value it had last.
            if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_Item.Item1)
            {
                if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn())
                {
                    StagePhaseList _phase = MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase();
                    if (_phase == StagePhaseList.PlayerTurnStart)
                    {
                        m_canPress = true;

                        if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_PlayerCurrentSelectOrb.Count > 0)
                        {
                            m_isSelectOrb = true;
                        }

                        // The countdown only runs while no orb is picked and the effect is not yet
                        // shown. It stops at zero and leaves m_isShowEff set until the next enemy
                        // turn.
                        if (!m_isSelectOrb && !m_isShowEff)
                        {
                            m_WaitTime -= Time.deltaTime;
                            if (m_WaitTime <= 0f)
                            {
                                m_WaitTime = 0f;
                                m_isShowEff = true;
                            }
                        }
                    }

                    // This comes after the turn-start check, so a false CanTurnOrbFlag revokes
                    // pressing even in a frame where it was just granted.
                    if (_phase == StagePhaseList.PlayerTurnEnd || !MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag())
                    {
                        m_canPress = false;
                    }
                }
            }

            // Once every use is spent, this block is skipped and the animator stays disabled as
            // Click left it.
            if (m_isActived < m_maxAmount)
            {
                // When IsTeachUseItem is false, pressing is blocked whatever the phase.
                if (!MonoSingleton<StageManager>.Instance.m_StageData.IsTeachUseItem())
                {
                    m_canPress = false;
                }

                if (m_canPress)
                {
                    m_Animator.SetBool(m_DisableHash, false);

                    if (m_isShowEff)
                    {
                        m_EffAnimator.SetBool("InOut", true);
                    }
                }
                else
                {
                    m_Animator.SetBool(m_DisableHash, true);
                    m_EffAnimator.SetBool("InOut", false);
                }
            }
        }
    }

    /// <summary>
    /// The pressed visual only changes while the item can be pressed.
    /// </summary>
    public void Pressed()
    {
        if (m_canPress)
        {
            m_Animator.SetBool(m_PressedHash, true);
        }
    }

    public void Releaase()
    {
        if (m_canPress)
        {
            m_Animator.SetBool(m_PressedHash, false);
        }
    }

    /// <summary>
    /// Spends one use and disables the button and its effect at once. In battle, it also sets item
    /// status, requests the item's use and increments the player's used-item count.
    /// </summary>
    public void Click()
    {
        if (m_canPress)
        {
            if (m_isActived < m_maxAmount)
            {
                m_isActived++;

                RefreshAmount();

                m_Animator.SetBool(m_DisableHash, true);
                m_EffAnimator.SetBool("InOut", false);

                if (MonoSingleton<StageManager>.Instance.IsBattleStage())
                {
                    MonoSingleton<StageManager>.Instance.m_StageData.SetItemStatus((true, false));
                    MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseItem(false);

                    MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_isItemUsed.Item1++;
                }
            }
        }
    }
}
