using UnityEngine;

[System.Serializable]
public class SubCharacter : MonoBehaviour
{
	public string Name;
	public string ModelID;

    /// <summary>
    /// 怪物生命點
    /// </summary>
    public int HealthPoint;

    /// <summary>
    /// 怪物攻擊點
    /// </summary>
    public int AttackPoint;

    /// <summary>
    /// 怪物行動回合數
    /// </summary>
    public int ActionPoint;

    // 暴擊率
    public float LuckyPoint;

    /// <summary>
    /// 怪物種類
    /// </summary>
    public EnumCollection.TypeList CharacterType;


    /// <summary>
    /// 怪物種族
    /// </summary>
    public EnumCollection.Race CharacterRace;

    public EnumCollection.Rarity CharacterRarity;

    /// <summary>
    /// 是否為主怪
    /// </summary>
    public bool IsMainCharacter;

    public GameObject m_CurrentModel;               // 目前Model

    /// <summary>
    /// 怪物攻擊
    /// </summary>
    public void Attack()
    {
        m_CurrentModel.GetComponent<Animator>().SetTrigger("Attack");
    }
}
