/*
 * Plays the enemy side of an orb-matching battle. During the enemy's turn each frame waits a
 * random 1 to 1.5 seconds, then decides whether to use the item, end the round or flip an orb, and
 * reports each decision by raising an event rather than changing the board itself. Its memory,
 * m_SaveOrbList, is filled from outside through AddSaveOrb and ClearPerspectiveOrb; entries pushed
 * past the m_SaveOrbsCnt newest get a countdown, lose recall rate in Update as it runs down, and
 * are dropped at zero. The picking helpers read the live orb array from the scene's orb manager
 * and use orb IDs as indices into it. Start must run before Update, because it loads the
 * difficulty values that Update reads.
 */
using EnumCollection;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.RemoteConfig;
using UnityEngine;

public class AIProcess : MonoBehaviour
{
	private StageManager m_StageManager;

	private AISetting m_AISetting;

	private AIRoundSetting m_AIRoundSetting;

	/// <summary>
	/// How many of the newest remembered orbs keep their memory without a countdown; GetCoverOrb
	/// also avoids flipping these orbs again.
	/// </summary>
	private int m_SaveOrbsCnt = 3;

	/// <summary>
	/// Factor, clamped to 0..1 in Start, that AddSaveOrb applies to the remaining time of every
	/// entry beyond the first one pushed out of the window, so older memories fade faster.
	/// </summary>
	private float m_ForgetMultiple = 0.5f;

	/// <summary>
	/// Percent chance that the second pick looks up the real matching orb on the board when memory
	/// has no match.
	/// </summary>
	private int m_CheatRate = 30;

	/// <summary>
	/// Recall chances, in percent, for a fading entry: the first applies while its time is above
	/// m_RememberTime[1], the second while above m_RememberTime[2], the third until it reaches
	/// zero.
	/// </summary>
	private int[] m_RememberRate = new int[3] { 70, 50, 10 };

	/// <summary>
	/// Element 0 is the countdown, in seconds, that an entry gets when it leaves the window;
	/// elements 1 and 2 are the thresholds that select the recall rates.
	/// </summary>
	private int[] m_RememberTime = new int[3] { 15, 10, 5 };

	/// <summary>
	/// Covered-orb counts at which a round setting applies; index k matches RoundSettingList[k].
	/// </summary>
	private int[] m_RemainOrbs;

	/// <summary>
	/// End-turn chances, indexed by (covered orbs − action points − 2); they are reloaded from the
	/// round setting whose RemainOrb equals the current covered count.
	/// </summary>
	private int[] m_ChangeRate;

	/// <summary>
	/// Remembered orbs, newest first; validTime −1 means the entry does not fade, and a positive
	/// value is the seconds left before it is dropped.
	/// </summary>
	public List<CAISaveOrbs> m_SaveOrbList = new List<CAISaveOrbs>();

	/// <summary>
	/// Orbs revealed by the perspective item; they are matched like memory until
	/// ClearPerspectiveOrb moves them into m_SaveOrbList.
	/// </summary>
	public List<CAISaveOrbs> m_PerspectiveOrbList = new List<CAISaveOrbs>();

	/// <summary>
	/// The two orbs of a remembered pair; the first is flipped on the first pick and the second on
	/// the next pick while m_isTurnPair holds.
	/// </summary>
	private int[] m_PairOrbs = new int[2] { -1, -1 };

	private int[] m_LastTurnOrbs = new int[2] { -1, -1 };

	private int m_SelectOrb = -1;

	private bool m_isVeryEasy;

	private bool m_canTurnOrb;

	private bool m_isTurnPair;

	private bool m_hasTurnOrb;

	private bool m_isUseItem;

	private bool m_isTurnEnd;

	/// <summary>
	/// Delay before the next item use or flip; 0 means no delay is pending, so the next frame rolls
	/// a new one.
	/// </summary>
	private float m_WaitTurnOverTime;

	private void Start()
	{
		m_StageManager = MonoSingleton<StageManager>.Instance;
		m_AIRoundSetting = AIRoundSetting.Load();
		// The stage ID's last two digits select the single-player AI entry; in versus the account
		// level replaces it as the index.
		int num = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
		Debug.Log("StageIdx " + num);
		if (m_StageManager.m_isVersus)
		{
			m_AISetting = AISetting.VersusLoad();
			num = MonoSingleton<Player>.Instance.m_RemoteData.account_level;
			m_isVeryEasy = false;
			// Accounts with fewer than five recorded matches get the very easy behaviour, which
			// disables items, pair mode and perspective memory.
			if (MonoSingleton<Player>.Instance.m_RemoteData.standing_data.total_timers < 5)
			{
				m_isVeryEasy = true;
			}
		}
		else
		{
			m_AISetting = AISetting.SingleLoad();
		}
		// The configured orb amount is scaled by remote config and rounded half away from zero;
		// for example 3 × 1.5 = 4.5 becomes 5, which is then clamped to 0..16.
		m_SaveOrbsCnt = (int)Math.Round((float)m_AISetting.StageAIList[num].OrbAmount * MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.AIOrbAmountScaling).DoubleValue, MidpointRounding.AwayFromZero);
		m_SaveOrbsCnt = Mathf.Clamp(m_SaveOrbsCnt, 0, 16);
		m_ForgetMultiple = (float)m_AISetting.StageAIList[num].ForgetMultiple * (float)MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.AIForgetMultipleScaling).DoubleValue;
		m_ForgetMultiple = Mathf.Clamp(m_ForgetMultiple, 0f, 1f);
		m_CheatRate = (int)Math.Round((float)m_AISetting.StageAIList[num].CheatRate * MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.AICheatRateScaling).DoubleValue, MidpointRounding.AwayFromZero);
		m_CheatRate = Mathf.Clamp(m_CheatRate, 0, 100);
		for (int i = 0; i < m_RememberRate.Length; i++)
		{
			m_RememberRate[i] = (int)m_AISetting.StageAIList[num].RememberRate[i];
		}
		for (int j = 0; j < m_RememberTime.Length; j++)
		{
			m_RememberTime[j] = (int)m_AISetting.StageAIList[num].RememberTime[j];
		}
		int count = m_AIRoundSetting.RoundSettingList.Count;
		m_RemainOrbs = new int[count];
		for (int k = 0; k < count; k++)
		{
			m_RemainOrbs[k] = (int)m_AIRoundSetting.RoundSettingList[k].RemainOrb;
		}
		// With no round settings the method returns here and m_ChangeRate stays null.
		if (count <= 0)
		{
			return;
		}
		// Starts with the first round's rates; Update copies in the matching round's rates before
		// each end-turn roll.
		int count2 = m_AIRoundSetting.RoundSettingList[0].Rate.Length;
		m_ChangeRate = new int[count2];
		for (int l = 0; l < count2; l++)
		{
			m_ChangeRate[l] = (int)m_AIRoundSetting.RoundSettingList[0].Rate[l];
		}
	}

	private void Update()
	{
		if (m_SaveOrbList.Count > 0)
		{
			// Entries with validTime −1 are kept at full recall; only counting entries lose time
			// and change tier.
			for (int i = 0; i < m_SaveOrbList.Count; i++)
			{
				if (m_SaveOrbList[i].validTime != -1f && m_SaveOrbList[i].validTime > 0f)
				{
					m_SaveOrbList[i].validTime -= Time.deltaTime;
					if (m_SaveOrbList[i].validTime <= 0f)
					{
						m_SaveOrbList[i].validTime = 0f;
					}
					// With the default times {15, 10, 5} and rates {70, 50, 10}, an entry with 12
					// s left has rate 70, with 7 s left rate 50, and with 3 s left rate 10.
					if (m_SaveOrbList[i].validTime > (float)m_RememberTime[1])
					{
						m_SaveOrbList[i].rate = m_RememberRate[0];
					}
					else if (m_SaveOrbList[i].validTime > (float)m_RememberTime[2])
					{
						m_SaveOrbList[i].rate = m_RememberRate[1];
					}
					else if (m_SaveOrbList[i].validTime > 0f)
					{
						m_SaveOrbList[i].rate = m_RememberRate[2];
					}
				}
			}
			// Entries whose countdown reached exactly zero are forgotten here.
			for (int j = 0; j < m_SaveOrbList.Count; j++)
			{
				if (m_SaveOrbList[j].validTime == 0f)
				{
					m_SaveOrbList.Remove(m_SaveOrbList[j]);
				}
			}
		}
		// In a connected network versus match the opponent's moves come over the network, so the
		// AI does no turn logic.
		if (m_StageManager.m_isVersus && !m_StageManager.IsLostConnect() && MonoSingleton<StageManager>.Instance.m_BattleEventProc.IsUseNetwork())
		{
			return;
		}
		// The dice-shake flag is consumed here, and phase 20 is reported once for it.
		if (m_StageManager.m_StageData.CanEnemyShakeDiceFlag())
		{
			m_StageManager.m_StageData.SetEnemyShakeDiceFlag(false);
			SendPhase(20);
		}
		if (!m_StageManager.m_StageData.IsEnemyTurn())
		{
			// Resetting this between turns means the end-round check below cannot end a new turn
			// before the first flip.
			if (m_hasTurnOrb)
			{
				m_hasTurnOrb = false;
			}
			return;
		}
		if (m_StageManager.m_StageData.CanTurnOrbFlag())
		{
			PlayerCharacter enemy = m_StageManager.m_StageData.GetEnemy();
			int currentActionPoint = enemy.m_CurrentActionPoint;
			int coverOrbsCount = GetCoverOrbsCount();
			if (m_WaitTurnOverTime == 0f)
			{
				// The generator is reseeded from a new GUID's hash before each roll, so results do
				// not repeat across runs.
				UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
				// Range(100, 151) on integers gives 100..150, so the delay is 1.00 to 1.50
				// seconds.
				m_WaitTurnOverTime = (float)UnityEngine.Random.Range(100, 151) / 100f;
			}
			switch (enemy.m_ItemKind.Item1)
			{
			case ItemKind.AddHP:
				// The heal item is chosen once health is at or below 60% of maximum and the item
				// is still unused.
				if (enemy.m_isItemUsed.Item1 <= 0 && enemy.m_CurrentHealthPoint <= enemy.m_GamePlayerInfo.maxHealthPoint * 0.6f && !m_isUseItem)
				{
					m_isUseItem = true;
				}
				break;
			case ItemKind.Perspective:
			{
				int amount = enemy.m_Item.Item1.GetComponent<ItemPerspective>().m_Amount;
				// Known orbs, counting both lists, capped at the memory window; the perspective
				// item is used only while fewer than four are known, more than four action points
				// remain, and at least as many orbs are covered as it reveals.
				int num = m_SaveOrbList.Count + m_PerspectiveOrbList.Count;
				if (num > m_SaveOrbsCnt)
				{
					num = m_SaveOrbsCnt;
				}
				if (enemy.m_isItemUsed.Item1 <= 0 && currentActionPoint > 4 && num < 4 && coverOrbsCount >= amount && !m_isUseItem)
				{
					m_isUseItem = true;
				}
				break;
			}
			case ItemKind.Dice:
				// The dice item is used when fewer than 8 orbs are covered and the remaining
				// covered orbs exceed the action points by 1 to 4; RequestDice raises its result
				// right away.
				if (enemy.m_isItemUsed.Item1 <= 0 && coverOrbsCount < 8 && coverOrbsCount > currentActionPoint && coverOrbsCount - currentActionPoint <= 4 && !m_isUseItem)
				{
					RequestDice();
					m_isUseItem = true;
				}
				break;
			}
			// These overrides clear the item decision in extreme-power stages, in versus after
			// disconnect against a human opponent, and in very easy mode.
			if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower || (m_StageManager.m_isVersus && m_StageManager.IsLostConnect() && !MonoSingleton<SocketNetManager>.Instance.m_EnemyIsAI))
			{
				m_isUseItem = false;
			}
			if (m_isVeryEasy)
			{
				m_isUseItem = false;
			}
			if (m_isUseItem)
			{
				// The item is used after the delay counts down; until then the method returns each
				// frame, so no orb is flipped in the meantime.
				if (m_WaitTurnOverTime > 0f)
				{
					m_WaitTurnOverTime -= Time.deltaTime;
					if (m_WaitTurnOverTime <= 0f)
					{
						m_WaitTurnOverTime = 0f;
						m_isUseItem = false;
						SendUseItem();
					}
				}
				return;
			}
			if (m_SelectOrb == -1)
			{
				if (m_WaitTurnOverTime > 0f)
				{
					m_WaitTurnOverTime -= Time.deltaTime;
					if (m_WaitTurnOverTime <= 0f)
					{
						m_WaitTurnOverTime = 0f;
						m_canTurnOrb = true;
					}
				}
				// One action is taken per expired delay; the flag is cleared at once so the next
				// action waits for a new delay.
				if (!m_canTurnOrb)
				{
					return;
				}
				m_canTurnOrb = false;
				bool item = false;
				bool flag = false;
				for (int i = 0; i < m_RemainOrbs.Length; i++)
				{
					if (coverOrbsCount == m_RemainOrbs[i])
					{
						for (int j = 0; j < m_AIRoundSetting.RoundSettingList[i].Rate.Length; j++)
						{
							m_ChangeRate[j] = (int)m_AIRoundSetting.RoundSettingList[i].Rate[j];
						}
						item = true;
						break;
					}
				}
				// Example: 10 covered orbs with 6 action points gives a gap of 4, so the roll of
				// 0..100 ends the turn when it is at most m_ChangeRate[2].
				if (item && coverOrbsCount > currentActionPoint)
				{
					int num2 = coverOrbsCount - currentActionPoint;
					if (num2 >= 2 && num2 < m_ChangeRate.Length + 2)
					{
						UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
						int num3 = UnityEngine.Random.Range(0, 101);
						int num4 = m_ChangeRate[num2 - 2];
						if (num3 <= num4)
						{
							flag = true;
						}
					}
				}
				// The turn cannot end by choice before at least one orb was flipped this turn.
				if (!m_hasTurnOrb)
				{
					flag = false;
				}
				else
				{
					if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower)
					{
						float nowRound = m_StageManager.m_StageData.GetNowRound();
						// In extreme-power stages, rounds 0.5, 2.5 and 5.5 or later end only right
						// after a finished pair in round 2.5 or earlier; all other rounds end
						// after any flip.
						if (nowRound == 0.5f || nowRound == 2.5f || nowRound >= 5.5f)
						{
							if (nowRound <= 2.5f && m_isTurnEnd)
							{
								m_isTurnEnd = false;
								flag = true;
							}
							else
							{
								flag = false;
							}
						}
						else
						{
							flag = true;
						}
					}
					if (m_isVeryEasy)
					{
						float nowRound2 = m_StageManager.m_StageData.GetNowRound();
						flag = false;
						// Very easy mode ends only after a finished pair: always in round 0.5,
						// otherwise on a roll of at most 50 with no more than 5 action points and
						// more than 2 orbs covered.
						if (m_isTurnEnd)
						{
							if (nowRound2 == 0.5f)
							{
								m_isTurnEnd = false;
								flag = true;
							}
							else
							{
								UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
								int num5 = UnityEngine.Random.Range(0, 101);
								if (enemy.m_CurrentActionPoint <= 5 && num5 <= 50 && GetCoverOrbsCount() > 2)
								{
									m_isTurnEnd = false;
									flag = true;
								}
							}
						}
					}
				}
				if (m_StageManager.IsHow2Play())
				{
					// In the tutorial the turn ends only after a flip, once two or fewer enabled
					// orbs remain.
					if (m_hasTurnOrb && MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() <= 2)
					{
						flag = true;
					}
					else
					{
						flag = false;
					}
				}
				// Having no orb selected and at most one action point ends the turn regardless of
				// the choices above.
				if (enemy.m_PlayerCurrentSelectOrb.Count == 0 && currentActionPoint <= 1)
				{
					flag = true;
				}
				if (flag)
				{
					SendEndRound();
					return;
				}
				int num6;
				// No orb is selected yet, so this is the first pick of a pair.
				if (enemy.m_PlayerCurrentSelectOrb.Count == 0)
				{
					UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
					// Pair mode is chosen on a roll of 0..50 (51 out of 101) or always with 3 or
					// fewer action points, then cleared again for extreme-power, tutorial round 1
					// and very easy play.
					if (UnityEngine.Random.Range(0, 101) <= 50 || enemy.m_CurrentActionPoint <= 3)
					{
						m_isTurnPair = true;
					}
					if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower)
					{
						m_isTurnPair = false;
					}
					if (m_StageManager.IsHow2Play())
					{
						if (m_StageManager.m_StageData.GetNowRound() == 1f)
						{
							m_isTurnPair = false;
						}
						else if (m_StageManager.m_StageData.GetNowRound() == 2f)
						{
							if (MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() >= 8)
							{
								m_isTurnPair = true;
							}
							else
							{
								m_isTurnPair = false;
							}
						}
					}
					if (m_isVeryEasy)
					{
						m_isTurnPair = false;
					}
					num6 = -1;
					// Pair mode flips the first orb of a remembered pair and keeps the second for
					// the next pick; without such a pair it falls back to a single pick.
					if (m_isTurnPair && GetSavePairOrbs(ref m_PairOrbs) != -1)
					{
						AITurnOverOrb(m_PairOrbs[0]);
						m_PairOrbs[0] = -1;
					}
					else
					{
						m_isTurnPair = false;
						if (m_isVeryEasy)
						{
							// Very easy mode prefers a remembered orb; other modes prefer an orb
							// not in memory and use memory only when none is left.
							num6 = GetSaveOrbs();
							if (num6 == -1)
							{
								num6 = GetCoverOrb();
							}
						}
						else
						{
							num6 = GetCoverOrb();
							if (num6 == -1)
							{
								num6 = GetSaveOrbs();
							}
						}
						AITurnOverOrb(num6);
					}
					// In pair mode num6 is still −1 here, since the flipped orb came from
					// m_PairOrbs.
					m_LastTurnOrbs[0] = num6;
					return;
				}
				// Second pick: pair mode flips the stored partner and ends pair mode.
				if (m_isTurnPair)
				{
					m_isTurnPair = false;
					AITurnOverOrb(m_PairOrbs[1]);
					m_PairOrbs[1] = -1;
					return;
				}
				num6 = -1;
				if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower)
				{
					// Extreme-power and tutorial round 1 flip an orb of a different type on
					// purpose.
					num6 = GetNonePairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
				}
				else if (m_StageManager.IsHow2Play())
				{
					if (m_StageManager.m_StageData.GetNowRound() == 1f)
					{
						num6 = GetNonePairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
					}
					else if (m_StageManager.m_StageData.GetNowRound() == 2f)
					{
						if (MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() >= 8)
						{
							num6 = GetPairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
						}
						else
						{
							num6 = GetNonePairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
						}
					}
				}
				else if (m_isVeryEasy)
				{
					// In very easy round 0.5 a match is taken only on a roll of 0..10; otherwise
					// num6 stays −1 and AITurnOverOrb returns without flipping.
					if (m_StageManager.m_StageData.GetNowRound() == 0.5f)
					{
						UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
						if (UnityEngine.Random.Range(0, 101) <= 10)
						{
							num6 = GetPairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
						}
					}
					else
					{
						num6 = GetCoverOrb();
						if (num6 == -1)
						{
							num6 = GetSaveOrbs();
						}
					}
				}
				else
				{
					// Normal play first tries memory for the selected orb's type, then on a roll
					// within m_CheatRate reads the real match from the board, else flips a random
					// covered orb.
					num6 = GetSavePairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
					if (num6 == -1)
					{
						UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
						if (UnityEngine.Random.Range(0, 101) <= m_CheatRate)
						{
							num6 = GetPairOrb(enemy.m_PlayerCurrentSelectOrb[0].m_OrbID);
						}
						else
						{
							num6 = GetCoverOrb();
						}
					}
				}
				AITurnOverOrb(num6);
				m_LastTurnOrbs[1] = num6;
				// Marks a finished pair, which the ExtremePower and very easy end-round checks
				// consume on the next action.
				m_isTurnEnd = true;
			}
		}
	}

	/// <summary>
	/// These events carry the AI's decisions and the replies to Request calls to whatever
	/// subscribes; raising one with no subscribers is skipped.
	/// </summary>
	public event EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;

	public event EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;

	public event EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;

	public event EventHandler<(OnGetEnemyUseItemArgs args, bool _isADItem)> OnGetEnemyUseItem;

	public event EventHandler<OnGetDiceArgs> OnGetDice;

	public event EventHandler OnRequestDiscoverOrbSuccess;

	public event EventHandler OnRequestSendPhaseSuccess;

	public event EventHandler OnRequestEndRoundSuccess;

	public event EventHandler OnRequestAttackSuccess;

	public event EventHandler<bool> OnRequestUseItemSuccess;

	public event EventHandler OnGetEnemyEndRound;

	/// <summary>
	/// Removes every perspective entry with the given orb ID.
	/// </summary>
	private void RemovePerspectiveOrb(int id)
	{
		for (int i = 0; i < m_PerspectiveOrbList.Count; i++)
		{
			if (id == m_PerspectiveOrbList[i].orbID)
			{
				m_PerspectiveOrbList.Remove(m_PerspectiveOrbList[i]);
			}
		}
	}

	/// <summary>
	/// Returns a random remembered orb ID after dropping disabled orbs, or −1 when memory is empty.
	/// </summary>
	private int GetSaveOrbs()
	{
		ClearDisableOrb();
		if (m_SaveOrbList.Count <= 0)
		{
			return -1;
		}
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		int index = UnityEngine.Random.Range(0, m_SaveOrbList.Count);
		return m_SaveOrbList[index].orbID;
	}

	private int GetCoverOrb()
	{
		List<OrbSE> list = new List<OrbSE>();
		list.Clear();
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		// Only the first m_SaveOrbsCnt entries, the ones still in the window, are avoided.
		int num = m_SaveOrbList.Count;
		if (num > m_SaveOrbsCnt)
		{
			num = m_SaveOrbsCnt;
		}
		int num2 = 0;
		if (num > 0)
		{
			for (int i = 0; i < mAryRef.Length; i++)
			{
				if (mAryRef[i].CurrentState == OrbSE.OrbStateList.Covered)
				{
					num2++;
				}
			}
			bool flag = false;
			for (int j = 0; j < mAryRef.Length; j++)
			{
				flag = true;
				if (mAryRef[j].CurrentState == OrbSE.OrbStateList.Covered)
				{
					flag = false;
					// Known orbs are skipped only while more orbs are covered than are known;
					// example: 6 covered and 2 known leaves 4 candidates, but 2 covered and 2
					// known leaves both.
					if (num2 > num)
					{
						for (int k = 0; k < num; k++)
						{
							if (mAryRef[j].m_OrbID == m_SaveOrbList[k].orbID)
							{
								flag = true;
								break;
							}
						}
					}
				}
				if (!flag)
				{
					// Eligible orbs are added alternately at the end and at the front, so the list
					// order differs from board order before the random pick.
					if (list.Count % 2 == 0)
					{
						list.Add(mAryRef[j]);
					}
					else
					{
						list.Insert(0, mAryRef[j]);
					}
				}
			}
		}
		else
		{
			for (int l = 0; l < mAryRef.Length; l++)
			{
				if (mAryRef[l].CurrentState == OrbSE.OrbStateList.Covered)
				{
					list.Add(mAryRef[l]);
				}
			}
		}
		if (list.Count > 0)
		{
			UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
			int index = UnityEngine.Random.Range(0, list.Count);
			return list[index].m_OrbID;
		}
		return -1;
	}

	/// <summary>
	/// Reads the board directly and returns the lowest-index covered orb of the same type as orbID,
	/// other than orbID itself, or −1.
	/// </summary>
	private int GetPairOrb(int orbID)
	{
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		TypeList oRBTypera = mAryRef[orbID].OrbType;
		for (int i = 0; i < mAryRef.Length; i++)
		{
			if (mAryRef[i].CurrentState == OrbSE.OrbStateList.Covered && mAryRef[i].m_OrbID != orbID && mAryRef[i].OrbType == oRBTypera)
			{
				return mAryRef[i].m_OrbID;
			}
		}
		return -1;
	}

	private int GetSavePairOrb(int orbID)
	{
		ClearDisableOrb();
		TypeList oRBTypeRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry[orbID].OrbType;
		// One roll is used for all entries; an entry matches only when its rate is at least the
		// roll, so rate-100 entries always pass.
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		int num = UnityEngine.Random.Range(0, 101);
		for (int i = 0; i < m_SaveOrbList.Count; i++)
		{
			if (m_SaveOrbList[i].orbID != orbID && m_SaveOrbList[i].type == oRBTypeRef && num <= m_SaveOrbList[i].rate)
			{
				return m_SaveOrbList[i].orbID;
			}
		}
		for (int j = 0; j < m_PerspectiveOrbList.Count; j++)
		{
			if (m_PerspectiveOrbList[j].orbID != orbID && m_PerspectiveOrbList[j].type == oRBTypeRef && num <= m_PerspectiveOrbList[j].rate)
			{
				return m_PerspectiveOrbList[j].orbID;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first covered orb of a different type; when none is left it falls back to any
	/// covered orb.
	/// </summary>
	private int GetNonePairOrb(int orbID)
	{
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		TypeList oRBTypeRef = mAryRef[orbID].OrbType;
		for (int i = 0; i < mAryRef.Length; i++)
		{
			if (mAryRef[i].CurrentState == OrbSE.OrbStateList.Covered && mAryRef[i].m_OrbID != orbID && mAryRef[i].OrbType != oRBTypeRef)
			{
				return mAryRef[i].m_OrbID;
			}
		}
		return GetCoverOrb();
	}

	/// <summary>
	/// Drops memory entries whose orbs are disabled; each index is stepped back after a removal so
	/// the next entry is not skipped.
	/// </summary>
	private void ClearDisableOrb()
	{
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		for (int i = 0; i < m_SaveOrbList.Count; i++)
		{
			if (mAryRef[m_SaveOrbList[i].orbID].CurrentState == OrbSE.OrbStateList.Disabled)
			{
				m_SaveOrbList.Remove(m_SaveOrbList[i]);
				i--;
			}
		}
		for (int j = 0; j < m_PerspectiveOrbList.Count; j++)
		{
			if (mAryRef[m_PerspectiveOrbList[j].orbID].CurrentState == OrbSE.OrbStateList.Disabled)
			{
				m_PerspectiveOrbList.Remove(m_PerspectiveOrbList[j]);
				j--;
			}
		}
	}

	/// <summary>
	/// Merges memory and perspective entries without duplicate IDs, then finds the first same-type
	/// pair whose rates are both at least one shared roll; both IDs go into orbs, and the first is
	/// returned.
	/// </summary>
	private int GetSavePairOrbs(ref int[] orbs)
	{
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		int num = UnityEngine.Random.Range(0, 101);
		List<CAISaveOrbs> list = new List<CAISaveOrbs>();
		list.Clear();
		ClearDisableOrb();
		for (int i = 0; i < m_SaveOrbList.Count; i++)
		{
			list.Add(m_SaveOrbList[i]);
		}
		bool flag = false;
		for (int j = 0; j < m_PerspectiveOrbList.Count; j++)
		{
			flag = false;
			for (int k = 0; k < list.Count; k++)
			{
				if (m_PerspectiveOrbList[j].orbID == list[k].orbID)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				list.Add(m_PerspectiveOrbList[j]);
			}
		}
		for (int l = 0; l < list.Count; l++)
		{
			// The inner loop scans from the end, so each entry is paired with the last matching
			// partner after it.
			for (int num2 = list.Count - 1; num2 > l; num2--)
			{
				if (list[l].type == list[num2].type && num <= list[l].rate && num <= list[num2].rate)
				{
					orbs[0] = list[l].orbID;
					orbs[1] = list[num2].orbID;
					return list[l].orbID;
				}
			}
		}
		return -1;
	}

	private int GetCoverOrbsCount()
	{
		int num = 0;
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		foreach (OrbSE orbSE in mAryRef)
		{
			if (orbSE.CurrentState == OrbSE.OrbStateList.Covered)
			{
				num++;
			}
		}
		return num;
	}

	private void SendPhase(int phase)
	{
		OnGetEnemyPhaseIndexArgs onGetEnemyPhaseIndexArgs = new OnGetEnemyPhaseIndexArgs();
		onGetEnemyPhaseIndexArgs.PhaseIndex = phase;
		if (OnGetEnemyPhaseIndex != null)
		{
			OnGetEnemyPhaseIndex(this, onGetEnemyPhaseIndexArgs);
		}
	}

	private void SendEndRound()
	{
		if (this.OnGetEnemyEndRound != null)
		{
			this.OnGetEnemyEndRound(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The AI's item use is reported with empty arguments and the AD-item flag false.
	/// </summary>
	private void SendUseItem()
	{
		if (OnGetEnemyUseItem != null)
		{
			OnGetEnemyUseItem(this, (new OnGetEnemyUseItemArgs(), false));
		}
	}

	/// <summary>
	/// Records a seen orb at the front with full rate and no countdown, replacing an older entry
	/// for the same ID.
	/// </summary>
	public CAISaveOrbs AddSaveOrb(OrbSE orbSE)
	{
		CAISaveOrbs cAISaveOrbs = new CAISaveOrbs();
		cAISaveOrbs.orbID = orbSE.m_OrbID;
		cAISaveOrbs.type = orbSE.OrbType;
		cAISaveOrbs.validTime = -1f;
		cAISaveOrbs.rate = 100;
		for (int i = 0; i < m_SaveOrbList.Count; i++)
		{
			if (orbSE.m_OrbID == m_SaveOrbList[i].orbID)
			{
				m_SaveOrbList.Remove(m_SaveOrbList[i]);
				break;
			}
		}
		m_SaveOrbList.Insert(0, cAISaveOrbs);
		if (m_SaveOrbList.Count > m_SaveOrbsCnt)
		{
			// Example with capacity 3 and times {15, 10, 5}: adding a fourth orb gives the entry
			// now at index 3 a 15-second countdown; each later add halves (with multiple 0.5) the
			// time left on the entries behind it.
			if (m_SaveOrbList[m_SaveOrbsCnt].validTime == -1f)
			{
				m_SaveOrbList[m_SaveOrbsCnt].validTime = m_RememberTime[0];
			}
			for (int j = m_SaveOrbsCnt + 1; j < m_SaveOrbList.Count; j++)
			{
				m_SaveOrbList[j].validTime *= m_ForgetMultiple;
			}
		}
		return cAISaveOrbs;
	}

	public void ClearSaveOrb()
	{
		m_SaveOrbList.Clear();
	}

	/// <summary>
	/// Perspective orbs are not recorded in very easy mode; duplicates are not checked here.
	/// </summary>
	public void SetPerspectiveOrb(OrbSE orbSE)
	{
		if (m_isVeryEasy)
		{
			return;
		}
		CAISaveOrbs cAISaveOrbs = new CAISaveOrbs();
		cAISaveOrbs.orbID = orbSE.m_OrbID;
		cAISaveOrbs.type = orbSE.OrbType;
		cAISaveOrbs.validTime = -1f;
		cAISaveOrbs.rate = 100;
		m_PerspectiveOrbList.Insert(0, cAISaveOrbs);
	}

	public void ClearPerspectiveOrb()
	{
		// Each perspective orb is passed to AddSaveOrb in list order, so the last one in the list
		// ends up first in memory.
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		for (int i = 0; i < m_PerspectiveOrbList.Count; i++)
		{
			AddSaveOrb(mAryRef[m_PerspectiveOrbList[i].orbID]);
		}
		m_PerspectiveOrbList.Clear();
	}

	/// <summary>
	/// −1 means no orb was chosen and is ignored. Blind stages reveal the orb's mesh first; the
	/// flip is reported through OnGetEnemyDiscoverOrb unless isVersus.
	/// </summary>
	public void AITurnOverOrb(int orbID, bool isVersus = false)
	{
		if (orbID == -1)
		{
			return;
		}
		OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Blind)
		{
			m_StageManager.m_StageData.GetOrbManager().OrbChangeMesh(orbID, true);
		}
		if (!isVersus)
		{
			OnGetEnemyDiscoverOrbArgs onGetEnemyDiscoverOrbArgs = new OnGetEnemyDiscoverOrbArgs();
			onGetEnemyDiscoverOrbArgs.m_OrbID = orbID;
			if (OnGetEnemyDiscoverOrb != null)
			{
				OnGetEnemyDiscoverOrb(this, onGetEnemyDiscoverOrbArgs);
			}
		}
		// Allows the end-round check in Update to end this turn.
		m_hasTurnOrb = true;
	}

	public void RequestDice()
	{
		int num = 2;
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		// Range(1, 7) on integers gives a roll of 1..6.
		num = UnityEngine.Random.Range(1, 7);
		OnGetDiceArgs onGetDiceArgs = new OnGetDiceArgs();
		onGetDiceArgs.m_DiceNum = num;
		onGetDiceArgs.m_DiceType = 0;
		if (OnGetDice != null)
		{
			OnGetDice(this, onGetDiceArgs);
		}
	}

	public void RequestUseRatio(int min, int max)
	{
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		OnGetRatioResponseArgs onGetRatioResponseArgs = new OnGetRatioResponseArgs();
		onGetRatioResponseArgs.UserID = 0;
		// The upper bound is made inclusive, so the result lies in min..max.
		onGetRatioResponseArgs.RatioNum = UnityEngine.Random.Range(min, max + 1);
		if (this.OnGetRatioResponse != null)
		{
			this.OnGetRatioResponse(this, onGetRatioResponseArgs);
		}
	}

	/// <summary>
	/// Forgets an orb in both lists; for memory only the first entry with that ID is removed.
	/// </summary>
	public void RemoveSaveOrb(int orbID)
	{
		if (orbID == -1)
		{
			return;
		}
		RemovePerspectiveOrb(orbID);
		for (int i = 0; i < m_SaveOrbList.Count; i++)
		{
			if (orbID == m_SaveOrbList[i].orbID)
			{
				m_SaveOrbList.Remove(m_SaveOrbList[i]);
				break;
			}
		}
	}

	public void RequestDiscoverOrb(int orbID, bool isVersus = false)
	{
		// On the player's turn the request is echoed back as a discovered-orb event (skipped when
		// isVersus); otherwise it clears m_SelectOrb if it matches. Success is raised in both
		// cases.
		if (m_StageManager.m_StageData.IsPlayerTurn())
		{
			OrbSE[] mAryRef = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
			if (!isVersus)
			{
				OnGetEnemyDiscoverOrbArgs onGetEnemyDiscoverOrbArgs = new OnGetEnemyDiscoverOrbArgs();
				onGetEnemyDiscoverOrbArgs.m_OrbID = orbID;
				if (OnGetEnemyDiscoverOrb != null)
				{
					OnGetEnemyDiscoverOrb(this, onGetEnemyDiscoverOrbArgs);
				}
			}
		}
		else if (orbID == m_SelectOrb)
		{
			m_SelectOrb = -1;
		}
		if (this.OnRequestDiscoverOrbSuccess != null)
		{
			this.OnRequestDiscoverOrbSuccess(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Confirms the request first, then reports the same phase index back as the enemy's phase.
	/// </summary>
	public void RequestSendPhase(int phase)
	{
		if (this.OnRequestSendPhaseSuccess != null)
		{
			this.OnRequestSendPhaseSuccess(this, EventArgs.Empty);
		}
		OnGetEnemyPhaseIndexArgs onGetEnemyPhaseIndexArgs = new OnGetEnemyPhaseIndexArgs();
		onGetEnemyPhaseIndexArgs.PhaseIndex = phase;
		if (OnGetEnemyPhaseIndex != null)
		{
			OnGetEnemyPhaseIndex(this, onGetEnemyPhaseIndexArgs);
		}
	}

	public void RequestEndRound()
	{
		if (this.OnRequestEndRoundSuccess != null)
		{
			this.OnRequestEndRoundSuccess(this, EventArgs.Empty);
		}
	}

	public void RequestAttackEnemy(int hp)
	{
		if (this.OnRequestAttackSuccess != null)
		{
			this.OnRequestAttackSuccess(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Confirms the item use with the AD-item flag, then stores that flag on the stage data.
	/// </summary>
	public void RequestUseItem(bool _isADItem)
	{
		if (this.OnRequestUseItemSuccess != null)
		{
			this.OnRequestUseItemSuccess(this, _isADItem);
		}
		MonoSingleton<StageManager>.Instance.m_StageData.SetDisconnectUseItem(_isADItem);
	}
}
