/*
 * Keeps a running battle score, plus points and money for versus mode. Game code calls the Add
 * methods as events happen (orb turns, pair chains, attacks, skills, items, dice shakes and used
 * action points), and each adds a fixed or multiplied amount to m_Score. Outside versus mode,
 * Update pushes changed scores to the battle UI. At the end, GetAddHPScore and GetAddAPScore fold
 * bonuses into m_Score, GetFinalScore previews that total, and the point and money methods fill
 * values read back by GetFinalPoint and GetVersusMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreProcess : MonoBehaviour {

    private bool m_isLastAttackEnd;
    private int m_Point;
    private int m_Money;

    //flow point 
    private float m_BaseScore = 500f; //business logical
    private float m_BaseAtkScore = 100f; //business logical
    private float m_BaseSkillScore = 50f; //business logical
    private float m_LastAttackMultiple = 10f; // multiple
    private int m_BaseHPScore = 5000;  //business logical
    private int m_BaseAPScore = 1000;  //business logical
    private int m_BaseAP = 25;  //business logical
    private int m_ItemScore = 2000; //business logical
    private int m_DiceScore = 7777; //business logical
    private int m_PointRange = 300;  //business logical

    //score
    private int m_Score;
    private int m_PairCount;
    private int m_UsedAP;
    private int m_DiceSamePointCnt;
    private int m_DiceValue;

    //ui 
    private int m_NowScore;

    //business logical
    private int[] m_FastWinPoint = {5, 5};
    private int[] m_FastLosePoint = {-1, -3};
    private int[] m_LastAttackPoint = {5, 5};
    private int[] m_FastMoney = { 130, 70 };
    private int[] m_FriendMoney = { 200, 100 };
    private int[] m_PointStep = {50, 100, 300, 500};
    private int[] m_PointMultiple = { 120, 130, 140, 150 };

    //orb pair multiple
    private float m_Pair2Multiple = 2f;
    private float m_Pair3Multiple = 3f;
    private float m_Pair4Multiple = 4f;
    private float m_Pair5UpMultiple = 5f;

    //role multiple
    private float[] m_RoleMultiple = { 0f, 0.8f, 0.9f, 1f, 1.1f, 1.2f };
    /// <summary>
    /// Filled in Start. AddAttackScore looks up the first nine characters of the lead character's
    /// name here, so that prefix must be one of these keys or the lookup throws.
    /// </summary>
    private Dictionary<string, float> m_MainMultiple = new Dictionary<string, float>() { };

    // Use this for initialization
    void Start ()
    {
        m_MainMultiple.Add("H00011001", 0.3f);
        m_MainMultiple.Add("H00021001", 0.3f);
        m_MainMultiple.Add("H00031001", 0.4f);
        m_MainMultiple.Add("H00041001", 0.4f);
        m_MainMultiple.Add("H00051001", 0.4f);
        m_MainMultiple.Add("H00061001", 0.4f);
        m_MainMultiple.Add("H00071001", 0.3f);
        m_MainMultiple.Add("H00081001", 0.5f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // m_NowScore holds the last value sent to the UI, so PlayScoreUI runs only on frames where
        // the score changed.
        if (!MonoSingleton<StageManager>.Instance.m_isVersus && m_NowScore != m_Score)
        {
            m_NowScore = m_Score;
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayScoreUI(m_NowScore);
        }
	}

    //orb
    public void AddTurnOrbScore()
    {
        m_Score += (int)m_BaseScore;
    }

    //last attack
    public void AddLastAtkScore()
    {
        // 500 * 10 adds 5000 per last attack.
        int addScore = (int)(m_BaseScore * m_LastAttackMultiple);
        m_Score += addScore;
    }

    //pair
    public void ResetPairCount()
    {
        m_PairCount = 0;
    }
    public void AddPairScore()
    {
        // The count grows with each call until ResetPairCount. A count of 2 adds 1000, 3 adds
        // 1500, 4 adds 2000, and 5 or more adds 2500.
        ++m_PairCount;

        int addScore = 0;
        if (m_PairCount == 2) addScore = (int)(m_BaseScore * m_Pair2Multiple);
        else if (m_PairCount == 3) addScore = (int)(m_BaseScore * m_Pair3Multiple);
        else if (m_PairCount == 4) addScore = (int)(m_BaseScore * m_Pair4Multiple);
        else addScore = (int)(m_BaseScore * m_Pair5UpMultiple);

        m_Score += addScore;
    }

	//attack
	public void AddAttackScore(int atkPoint, Character role)
    {
        int tmpScore = 0;
        float roleMultiple = 1f;

        // Substring needs a name of at least nine characters. The owned character at index 0 uses
        // the per-name table, and any other character uses its star level (0 to 5) as an index
        // into m_RoleMultiple.
        string tmp = role.name.Substring(0, 9);
        if (role == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0]) roleMultiple = m_MainMultiple[tmp];
        else roleMultiple = m_RoleMultiple[(int)role.m_StarLevel];
        // Example: atkPoint 3 with multiplier 0.3 gives 3 * 100 * 0.3 = 90, and the cast drops any
        // fraction.
        tmpScore = (int)(atkPoint * m_BaseAtkScore * roleMultiple);

        m_Score += tmpScore;
    }
    public void AddSkillScore(int atkPoint)
    {
        int tmpScore = (int)(atkPoint * m_BaseSkillScore);
        m_Score += tmpScore;
    }

    //AP
    public void AddUsedActionPoint()
    {
        ++m_UsedAP;
    }

    //item
    public void AddUseItemScore()
    {
        m_Score += m_ItemScore;
    }

    //shake
    public void AddShakeSameDiceCount(int point)
    {
        // Counts consecutive calls with the same point. The third match in a row adds 7777 and
        // resets the count to 0, so a fourth matching value starts a fresh run at 1, and a
        // different point also starts a run at 1.
        if (m_DiceValue == point)
        {
            ++m_DiceSamePointCnt;
            if (m_DiceSamePointCnt == 3)
            {
                m_Score += m_DiceScore;
                m_DiceSamePointCnt = 0;
            }
        }
        else
        {
            m_DiceValue = point;
            m_DiceSamePointCnt = 1;
        }
    }

    //battle score
    public int GetNowScore()
    {
        return m_Score;
    }
    public int GetAddHPScore()
    {
        int tmpCurHP = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentHealthPoint;
        int tmpMaxHP = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
        if (tmpMaxHP == 0) tmpMaxHP = 1; //avoid for dividing zero
        // With 60 of 100 HP this adds 3000. The bonus is added to m_Score as well as returned.
        int addScore = (int)((float)tmpCurHP / (float)tmpMaxHP * m_BaseHPScore);

        m_Score += addScore;
        return addScore;
    }
    public int GetAddAPScore()
    {
        int addScore = 0;
        // Each action point left below 25 is worth 1000, so using 10 adds 15000, and using 25 or
        // more adds nothing.
        if (m_BaseAP > m_UsedAP)
        {
            addScore = (m_BaseAP - m_UsedAP) * m_BaseAPScore;
        }

        m_Score += addScore;
        return addScore;
    }

    //battle point
    public int GetFinalScore()
    {
        // Repeats the HP and AP bonus formulas but only returns the sum, leaving m_Score
        // unchanged.
        int tmpCurHP = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentHealthPoint;
        int tmpMaxHP = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
        if (tmpMaxHP == 0) tmpMaxHP = 1; //avoid for dividing zero
        int addHPScore = (int)((float)tmpCurHP / (float)tmpMaxHP * m_BaseHPScore);

        int addAPScore = 0;
        if (m_BaseAP > m_UsedAP)
        {
            addAPScore = (m_BaseAP - m_UsedAP) * m_BaseAPScore;
        }
        return m_Score + addHPScore + addAPScore;
    }

    //point and money
    public void SetLastAttackFlag(bool isLastAttack)
    {
        m_isLastAttackEnd = isLastAttack;
    }
    public void AddLastAttackEndGamePoint()
    {
        if (m_isLastAttackEnd)
        {
            // Both entries are 5, so either branch adds 5 points.
            if (MonoSingleton<Player>.Instance.GetPlayerWorldBattleScore() <= m_PointRange)
                m_Point += m_LastAttackPoint[0];
            else
                m_Point += m_LastAttackPoint[1];
        }
    }

    public void ClacVersusBonus(bool isWin)
    {
        int otherScore = MonoSingleton<Player>.Instance.GetPlayerWorldBattleScore();

        // The score sets a money percentage: 100 up to 50, 120 above 50 up to 100, 130 up to 300,
        // 140 up to 500, and 150 above that. Example: a win at 80 adds 130 * 120 / 100 = 156 money
        // and 5 points, and a loss at 600 adds 105 money and -3 points.
        if (MonoSingleton<SocketNetManager>.Instance.IsQuickBattle)
        {
            int multiple = 100;
            if (otherScore > m_PointStep[0] && otherScore <= m_PointStep[1]) multiple = m_PointMultiple[0];
            else if (otherScore > m_PointStep[1] && otherScore <= m_PointStep[2]) multiple = m_PointMultiple[1];
            else if (otherScore > m_PointStep[2] && otherScore <= m_PointStep[3]) multiple = m_PointMultiple[2];
            else if (otherScore > m_PointStep[3]) multiple = m_PointMultiple[3];

            if (isWin)
            {
                if (otherScore <= m_PointRange) m_Point += m_FastWinPoint[0];
                else m_Point += m_FastWinPoint[1];

                m_Money += m_FastMoney[0] * multiple / 100;
            }
            else
            {
                if (otherScore <= m_PointRange) m_Point += m_FastLosePoint[0];
                else m_Point += m_FastLosePoint[1];

                m_Money += m_FastMoney[1] * multiple / 100;
            }
        }
        else //friend battle
        {
            // Friend battles leave points unchanged. A win adds 200 * 1.2 = 240 money and a loss
            // adds 100.
            if (isWin)
            {
                m_Money += (int)(m_FriendMoney[0] * 1.2f);
            }
            else
                m_Money += m_FriendMoney[1];
        }

    }
    public int GetFinalPoint()
    {
        return m_Point;
    }
    public int GetVersusMoney()
    {
        return m_Money;
    }
}
