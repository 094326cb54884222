/*
 * Holds the editor-assigned references for a dice preview and purchase window. These are name,
 * info and skill widgets, a spawn point for the dice model, price labels, purchase and close
 * buttons, and per-character dice prefab sets. It has no behaviour of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDicePrviewWindow : MonoBehaviour
{
    #region Class Parameter
    [Serializable]
    public class CharacterDice
    {
        public GameObject[] m_DicePrefabAry;
    }
    #endregion

    #region Editor Ref.
    [Header("Runtime Ref.")]
    public GameObject m_CurrentDiceModel;

    [Header("Editor Ref")]
    public Animator m_AnimatorComponent;

    [Space(10)]
    public Text m_DiceNameTextComponent;
    public Text m_DiceInfoTextComponent;
    public Image m_DiceSkillImageComponent;
    public Transform m_DicePosTransform;

    [Space(10)]
    public Text m_EnemeldPirceTextComponent;
    public Text m_GoldPirceTextComponent;

    [Space(10)]
    public Button m_CheckEnemeldPurchaseButton;
    public Button m_CheckGoldPurchaseButton;
    public Button m_CheckCloseButton;

    [Space(10)]
    public CharacterDice[] m_CharacterDiceAry;
    public SkillIconMapping m_SkillIconMap;
    #endregion

}
