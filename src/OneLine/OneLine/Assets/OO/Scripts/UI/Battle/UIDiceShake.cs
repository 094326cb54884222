/*
 * Animates dice rolls for the player on the left and the enemy on the right, and turns each roll
 * into action points. TurnDice starts the roll animation, works out the roll value up front, and
 * starts a 0.8-second coroutine that moves that side's step counter to 1. Update then moves each
 * side through a small step machine. The player side waits for a tap or a 3-second timeout before
 * requesting phase 20. Both sides then wait for the SetPlayerShakeDice/SetEnemyShakeDice flag and
 * the *DiceShakeOK callback before showing the face and the number. SetAddAction makes the next
 * Update add the stored value to the active character's action points, capped at the limit.
 */
using System.Collections;
using Assets.OO.Scripts.RemoteConfig;
using UnityEngine;

public class UIDiceShake : MonoBehaviour
{
    /// <summary>
    /// Assigning a new dice object destroys the old one and places the new one under the old one's
    /// parent with a reset local transform. Null or the same object is ignored. If there was no old
    /// object, the new one is parented to null.
    /// </summary>
    public GameObject m_LeftDice
    {
        get => m_LeftDiceObject;
        set
        {
            if (value == null || value == m_LeftDiceObject)
                return;

            Transform parent = null;
            if (m_LeftDiceObject != null)
            {
                parent = m_LeftDiceObject.transform.parent;
                m_LeftDiceObject.SetActive(false);
                Destroy(m_LeftDiceObject);
            }

            m_LeftDiceObject = value;
            m_LeftDiceObject.transform.SetParent(parent);
            m_LeftDiceObject.transform.localPosition = Vector3.zero;
            m_LeftDiceObject.transform.localRotation = Quaternion.identity;
            m_LeftDiceObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Picks whichever left dice is active, the normal one or the fixed one. enableNormalDice turns
    /// one of each pair on and the other off.
    /// </summary>
    private GameObject _currentLeftDice =>
        m_LeftDice.activeSelf ? m_LeftDice : m_LeftFixDiceObject;
    
    private GameObject _currentRightDice =>
        m_RightDice.activeSelf ? m_RightDice : m_RightFixDiceObject;
    
    /// <summary>
    /// Follows the same replacement rules as m_LeftDice, for the enemy side.
    /// </summary>
    public GameObject m_RightDice
    {
        get => m_RightDiceObject;
        set
        {
            if (value == null || value == m_RightDiceObject)
                return;

            Transform parent = null;
            if (m_RightDiceObject != null)
            {
                parent = m_RightDiceObject.transform.parent;
                m_RightDiceObject.SetActive(false);
                Destroy(m_RightDiceObject);
            }

            m_RightDiceObject = value;
            m_RightDiceObject.transform.SetParent(parent);
            m_RightDiceObject.transform.localPosition = Vector3.zero;
            m_RightDiceObject.transform.localRotation = Quaternion.identity;
            m_RightDiceObject.transform.localScale = Vector3.one;
        }
    }

    public Animator m_LeftAnimator;
    public Animator m_RightAnimator;
    
    /// <summary>
    /// These fixed dice are shown when normal dice are disabled. Their values come from
    /// _defaultDiceValueArray instead of the character's m_DicePoint.
    /// </summary>
    [SerializeField]
    private GameObject m_LeftFixDiceObject;
    [SerializeField]
    private GameObject m_RightFixDiceObject;

    [SerializeField]
    private GameObject m_LeftDiceObject;
    [SerializeField]
    private GameObject m_RightDiceObject;
    
    public MeshFilter m_LeftItemMesh;
    public MeshFilter m_RightItemMesh;
    public MeshRenderer m_LeftItemRender;
    public MeshRenderer m_RightItemRender;
    
    [Space(10)]
    [Header("Editor Ref.")]
    public Mesh m_ItemPrespectiveMesh;
    public Mesh m_ItemHealthMesh;
    public Mesh m_ItemDiceMesh;
    public Mesh m_ItemResetMesh;

    public Material m_ItemMaterial;
    public Material m_DiceMaterial;

    private float m_WaitTime;

    private int m_DiceTurnHash;
    private int m_DiceInHash;

    private int m_PriorityHash;

    private int m_ItemInHash;

    /// <summary>
    /// Values used while the fixed dice are showing, indexed by the face ID clamped to 0–5.
    /// </summary>
    private int[] _defaultDiceValueArray = new int[] { 1, 2, 3, 4, 5, 6 };

    /// <summary>
    /// The latest roll value, shared by both sides. It goes back to -1 only after a positive value
    /// has been added as action points.
    /// </summary>
    private int m_DiceValue = -1;
    private int m_PlayerDiceFace = -1;
    private int m_EnemyDiceFace = -1;
    /// <summary>
    /// Number of rolls whose looping shake sound is still playing. The loop starts when this rises
    /// from 0 and stops when it falls back to 0.
    /// </summary>
    private int m_ShakeSEffect = 0;

    /// <summary>
    /// Step per side: -1 means idle and 0 means rolling. The value becomes 1 after the 0.8 s delay,
    /// and Update advances it further as flags arrive.
    /// </summary>
    private int m_PlayerShakeStep = -1;
    private int m_EnemyShakeStep = -1;

    private bool m_isHitValid;

    private bool m_isEnemyShake = false;
    private bool m_isPlayerShake = false;
    private bool m_isAddActionOK = false;
    private bool m_isOnlyShakeDice = false;
    private bool m_isEnemyDiceShakeOK = false;
    private bool m_isPlayerDiceShakeOK = false;
    /// <summary>
    /// The character that receives action points on the next SetAddAction. TurnDice switches it to
    /// whichever side rolled.
    /// </summary>
    private PlayerCharacter m_ActivePlayer;

    private void Start()
    {
        m_PriorityHash = Animator.StringToHash("Dice_In_Priority");

        m_DiceTurnHash = Animator.StringToHash("Dice_Turn");
        m_DiceInHash = Animator.StringToHash("Dice_In");

        m_ItemInHash = Animator.StringToHash("Item_In");

        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            m_ActivePlayer = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
        }

        // Normal dice are shown by default. Each TurnDice call may switch to the fixed pair.
        enableNormalDice = true;
    }
    
    public bool enableNormalDice
    {
        // Always sets all four objects, so exactly one dice of each side's pair is left active.
        set
        {
            m_LeftDiceObject.SetActive(value);
            m_RightDiceObject.SetActive(value);

            m_LeftFixDiceObject.SetActive(!value);
            m_RightFixDiceObject.SetActive(!value);
        }
    }
    
    /// <summary>
    /// Chooses the mesh and material for the item on the given side from that character's item
    /// kind. AD items always use the perspective mesh. Kinds not listed keep the previous mesh.
    /// Item_In fires in every case.
    /// </summary>
    public void ItemShow(bool isPlayer, bool isADItem)
    {
        if (isPlayer)
        {
            if (!isADItem)
            {
                m_LeftItemRender.material = m_ItemMaterial;
                if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_ItemKind.Item1 == ItemKind.Perspective)
                {
                    m_LeftItemMesh.mesh = m_ItemPrespectiveMesh;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_ItemKind.Item1 == ItemKind.AddHP)
                {
                    m_LeftItemMesh.mesh = m_ItemHealthMesh;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_ItemKind.Item1 == ItemKind.Dice)
                {
                    m_LeftItemMesh.mesh = m_ItemDiceMesh;
                    m_LeftItemRender.material = m_DiceMaterial;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_ItemKind.Item1 == ItemKind.Reset)
                {
                    m_LeftItemMesh.mesh = m_ItemResetMesh;
                }

                m_LeftAnimator.SetTrigger(m_ItemInHash);
            }
            else
            {
                m_LeftItemRender.material = m_ItemMaterial;
                m_LeftItemMesh.mesh = m_ItemPrespectiveMesh;
                m_LeftAnimator.SetTrigger(m_ItemInHash);
            }
        }
        else
        {
            if (!isADItem)
            {
                m_RightItemRender.material = m_ItemMaterial;
                if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_ItemKind.Item1 == ItemKind.Perspective)
                {
                    m_RightItemMesh.mesh = m_ItemPrespectiveMesh;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_ItemKind.Item1 == ItemKind.AddHP)
                {
                    m_RightItemMesh.mesh = m_ItemHealthMesh;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_ItemKind.Item1 == ItemKind.Dice)
                {
                    m_RightItemMesh.mesh = m_ItemDiceMesh;
                    m_RightItemRender.material = m_DiceMaterial;
                }
                else if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_ItemKind.Item1 == ItemKind.Reset)
                {
                    m_RightItemMesh.mesh = m_ItemResetMesh;
                }

                m_RightAnimator.SetTrigger(m_ItemInHash);
            }
            else
            {
                m_RightItemRender.material = m_ItemMaterial;
                m_RightItemMesh.mesh = m_ItemPrespectiveMesh;
                m_RightAnimator.SetTrigger(m_ItemInHash);
            }
        }
    }

    /// <summary>
    /// Returns the roll value at once, before the animation finishes. The face ID is clamped to 0–5
    /// for lookup, but the raw ID is stored and clamped again when the face is shown. Example: face
    /// 7 with normal dice reads m_DicePoint[5]. With fixed dice and a base count of 1, a player
    /// roll gives 6 + 1 = 7.
    /// </summary>
    public int TurnDice(int diceFaceID, bool isPlayer, PlayerCharacter player, bool isNormalDice = true)
    {
        enableNormalDice = isNormalDice;
        
        int diceIndex = Mathf.Clamp(diceFaceID, 0, 5);

        if (isPlayer)
        {
            m_LeftAnimator.SetTrigger(m_DiceTurnHash);

            m_ActivePlayer = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();

            m_PlayerShakeStep = 0;
            m_PlayerDiceFace = diceFaceID;

            // Read on every player roll and truncated to int. Enemy rolls get no such bonus.
            long APBonus = MonoSingleton<RemoteConfigService>.Instance
                .GetConfig(ConfigKeys.PlayerAPBaseCount).LongValue;
            
            // This checks the state that enableNormalDice has just set, so the choice of table
            // follows isNormalDice.
            if (m_LeftDiceObject.activeSelf)
            {
                m_DiceValue = player.m_DicePoint[diceIndex] + (int)APBonus;
            }
            else
            {
                m_DiceValue = _defaultDiceValueArray[diceIndex] + (int)APBonus;
            }
        }
        else
        {
            // Cleared in Update once the enemy's shake callback arrives at step 2.
            MonoSingleton<StageManager>.Instance.m_StageData.SetEnemyShakeDiceFlag(true);

            m_RightAnimator.SetTrigger(m_DiceTurnHash);

            m_ActivePlayer = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy();

            m_EnemyShakeStep = 0;
            m_EnemyDiceFace = diceFaceID;
            
            if (m_RightDiceObject.activeSelf)
            {
                // Enemy values are read from the player argument, not from m_ActivePlayer.
                m_DiceValue = player.m_DicePoint[diceIndex];
            }
            else
            {
                m_DiceValue = _defaultDiceValueArray[diceIndex];
            }
        }

        // Each roll needs a fresh valid press before the player's dice can be thrown.
        m_isHitValid = false;
        if (m_ShakeSEffect == 0)
        {
            MonoSingleton<AudioManager>.Instance.PlayLoopEffect(130, true);
        }
        m_ShakeSEffect++;
        // The auto-throw timeout. It is shared by both sides and reset to 3 by every TurnDice
        // call, but only counts down during the player's step 1.
        m_WaitTime = 3f;
        // Step 0 lasts 0.8 s before Update starts handling this side.
        StartCoroutine(WaitSeconds(0.8f, isPlayer));

        return m_DiceValue;
    }

    public void SetPlayerDiceShakeOK()
    {
        m_isPlayerDiceShakeOK = true;
    }

    public void SetEnemyDiceShakeOK()
    {
        m_isEnemyDiceShakeOK = true;
    }

    public void SetAddAction()
    {
        m_isAddActionOK = true;
    }

    public void SetItemShowOK()
    {
        MonoSingleton<StageManager>.Instance.m_StageData.SetItemStatus(false);
    }

    public void SetOnlyShakeDice(bool isShake)
    {
        m_isOnlyShakeDice = isShake;
    }

    public void SetPlayerShakeDice(bool isShake)
    {
        m_isPlayerShake = isShake;
    }

    public void SetEnemyShakeDice(bool isShake)
    {
        m_isEnemyShake = isShake;
    }

    /// <summary>
    /// Lowers the priority bool that keeps the dice up after a roll lands during WaitDecideTurn.
    /// </summary>
    public void DisappearDice()
    {
        m_LeftAnimator.SetBool(m_PriorityHash, false);
        m_RightAnimator.SetBool(m_PriorityHash, false);
    }

    private void Update()
    {
        if (m_PlayerShakeStep == 1)
        {
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_LeftDiceMsg.ThrowShow(true);

            if (m_WaitTime > 0)
            {
                m_WaitTime -= Time.deltaTime;
            }

            // A press counts only between one-seventh and four-fifths of the screen height,
            // measured from the bottom, and never while paused. On a screen 1920 pixels high,
            // integer division gives y from 274 to 1536.
            if (!m_isHitValid && Input.GetMouseButtonDown(0))
            {
                Vector3 hitPoint = Input.mousePosition;

                if (hitPoint.y >= Screen.height / 7
                    && hitPoint.y <= Screen.height / 5 * 4)
                {
                    m_isHitValid = true;
                }

                if (MonoSingleton<StageManager>.Instance.m_StageData.IsInPause())
                {
                    m_isHitValid = false;
                }
            }

            // The throw happens on button release after a valid press, or when the timer runs out.
            // Phase 20 is requested once, and the step then moves on.
            if (m_WaitTime <= 0f || (m_isHitValid && Input.GetMouseButtonUp(0)))
            {
                MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestSendPhase(20);
                m_PlayerShakeStep = 2;
            }
        }
        else if (m_PlayerShakeStep == 2)
        {
            // Waits for SetPlayerShakeDice(true) before the dice land and the sound counter drops.
            if (m_isPlayerShake)
            {
                m_ShakeSEffect--;
                if (m_ShakeSEffect == 0)
                {
                    MonoSingleton<AudioManager>.Instance.StopLoopSE();
                }
                MonoSingleton<AudioManager>.Instance.PlayBattleSE(125);
                m_isPlayerShake = false;

                int diceIndex = Mathf.Clamp(m_PlayerDiceFace, 0, 5);

                _currentLeftDice.GetComponent<Dice>().ShowFace(diceIndex);

                // During WaitDecideTurn the dice stay up through the priority bool until
                // DisappearDice. In other phases the Dice_In trigger plays.
                if (MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.WaitDecideTurn)
                {
                    m_LeftAnimator.SetBool(m_PriorityHash, true);
                }
                else
                {
                    m_LeftAnimator.SetTrigger(m_DiceInHash);
                }
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_LeftDiceMsg.ThrowShow(false);

                m_PlayerShakeStep = 3;
            }
        }
        else if (m_PlayerShakeStep == 3)
        {
            if (m_isPlayerDiceShakeOK)
            {
                m_isPlayerDiceShakeOK = false;

                // In only-shake mode, the stage is told the shake finished and the step stays at 3
                // without showing a number. Otherwise the number is shown and the step moves to 4,
                // which Update does not handle further.
                if (m_isOnlyShakeDice)
                {
                    MonoSingleton<StageManager>.Instance.m_StageData.SetPlayerDiceShakeStatus(true);
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.m_LeftDiceMsg.NumShow(m_DiceValue);

                    m_PlayerShakeStep = 4;
                }

                m_PlayerDiceFace = -1;
            }
        }

        // The enemy side has no tap wait: at step 1 it lands as soon as SetEnemyShakeDice(true)
        // arrives.
        if (m_EnemyShakeStep == 1)
        {
            if (m_isEnemyShake)
            {
                m_isEnemyShake = false;

                int diceIndex = Mathf.Clamp(m_EnemyDiceFace, 0, 5);

                _currentRightDice.GetComponent<Dice>().ShowFace(diceIndex);

                if (MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.WaitDecideTurn)
                {
                    m_RightAnimator.SetBool(m_PriorityHash, true);
                }
                else
                {
                    m_RightAnimator.SetTrigger(m_DiceInHash);
                }

                m_EnemyShakeStep = 2;

                m_ShakeSEffect--;
                if (m_ShakeSEffect == 0)
                {
                    MonoSingleton<AudioManager>.Instance.StopLoopSE();
                }
                MonoSingleton<AudioManager>.Instance.PlayBattleSE(125);
            }
        }
        else if (m_EnemyShakeStep == 2)
        {
            if (m_isEnemyDiceShakeOK)
            {
                m_isEnemyDiceShakeOK = false;

                if (m_isOnlyShakeDice)
                {
                    MonoSingleton<StageManager>.Instance.m_StageData.SetEnemyDiceShakeStatus(true);
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.m_UIBattle.m_RightDiceMsg.NumShow(m_DiceValue);

                    m_EnemyShakeStep = 3;
                }

                // Cleared in both modes, pairing with the set in TurnDice.
                MonoSingleton<StageManager>.Instance.m_StageData.SetEnemyShakeDiceFlag(false);
                m_EnemyDiceFace = -1;
            }
        }

        // Adds the roll to the next action points, then caps the total at ACTION_POINT_LIMIT.
        // m_SaveActionPoint records how many points were actually gained. Example: with a limit of
        // 10, current 7 and roll 5, the total of 12 is over the limit, so save becomes 3 and
        // current becomes 10. With a roll of 2, current becomes 9 and save becomes 2. Dice shake
        // status is set even when no value is pending.
        if (m_isAddActionOK)
        {
            m_isAddActionOK = false;

            if (m_DiceValue > 0)
            {
                m_ActivePlayer.m_NextActionPoint += m_DiceValue;
                if (m_ActivePlayer.m_CurrentActionPoint + m_ActivePlayer.m_NextActionPoint > GameSetting.ACTION_POINT_LIMIT)
                {
                    m_ActivePlayer.m_SaveActionPoint = GameSetting.ACTION_POINT_LIMIT - m_ActivePlayer.m_CurrentActionPoint;
                    m_ActivePlayer.m_CurrentActionPoint = GameSetting.ACTION_POINT_LIMIT;
                }
                else
                {
                    m_ActivePlayer.m_CurrentActionPoint += m_ActivePlayer.m_NextActionPoint;
                    m_ActivePlayer.m_SaveActionPoint = m_ActivePlayer.m_NextActionPoint;
                }

                m_DiceValue = -1;
                m_ActivePlayer.m_NextActionPoint = 0;
            }

            MonoSingleton<StageManager>.Instance.m_StageData.SetDiceShakeStatus(true);
        }
    }

    /// <summary>
    /// After the delay, moves the given side from step 0 to step 1 so that Update takes over.
    /// </summary>
    IEnumerator WaitSeconds(float _DelayTime, bool isPlayer)
    {
        yield return new WaitForSeconds(_DelayTime);
        if (isPlayer)
        {
            m_PlayerShakeStep = 1;
        }
        else
        {
            m_EnemyShakeStep = 1;
        }
    }
}
