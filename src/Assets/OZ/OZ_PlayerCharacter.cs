/*
 * Holds one battle side's state: owned characters, HP, pending damage, action points, dice, items
 * and the orbs picked this turn. It routes orb picks and skill and buff calls to the
 * StageManager's battle or teach stage and to a child BuffManager. Start must run first, because
 * it creates the BuffManager and caches the StageManager and SceneManager. Initial relies on both
 * of those. IsDead, isHit, AdjustDmg and the buff methods all dereference the BuffManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class PlayerInfo
{
	public int maxHealthPoint;
	public int attackPoint;
	public int speedPoint;
	public int patiencePoint;
	public float defenseMultiple;
}

public class PlayerCharacter : MonoBehaviour
{
	private StageManager			m_StageManager;
	private SceneManager			m_SceneManager;

	/// <summary>
	/// Orbs picked this turn. The orb pick methods use a count of 1 or 2 to decide action point
	/// costs and when a pair is checked.
	/// </summary>
	public List<OrbSE>				m_PlayerCurrentSelectOrb								=	new List<OrbSE>();

	public GameObject[]				m_OwnedCharacterObj										=	new GameObject[5];
	public Character[]				m_OwnedCharacter;
	public string[]					m_OwnedCharacterIndex									=	new string[5];
	/// <summary>
	/// Per-slot damage still to be subtracted; m_NeedSubHealth sums it, so slot order doesn't
	/// affect the total.
	/// </summary>
	public int[]					m_NeedSubHealthAry										=	new int[5];
	public OrbManager				m_OrbManager;
	public Camera					m_SceneCamera;



	public PlayerInfo				m_GamePlayerInfo										=	new PlayerInfo();
	public PlayerInfo				m_CalcPlayerInfo										=	new PlayerInfo();
	public int						OrbType;

	public int m_CurrentHealthPoint
	{
		get
		{
			return _currentHP;
		}
		set
		{
			_currentHP		=	value;
		}
	}

	public bool IsDead
	{
		get
		{
			// Dead means HP minus pending damage is at or below zero and no relive buff has fired.
			// For example, HP 10 with pending {3,4,0,0,0} leaves 3, so the side is alive.
			return m_CurrentHealthPoint - m_NeedSubHealth <= 0 && !m_BuffManager.isReliveTriggered;
		}
	}
	
	public CNoneSuperpositionSkill					m_PoisonSkill											=	new CNoneSuperpositionSkill();

	public string									m_DiceID												=	"D00001";
	public int[]									m_DicePoint												=	new int[6] { 1, 2, 3, 4, 5, 6 };
	/// <summary>
	/// Forwards to the first owned character's custom dice. The getter returns null and the setter
	/// does nothing when slot 0 is missing.
	/// </summary>
	public CustomSkillSetting customDice {
		get {
			if( m_OwnedCharacter != null && m_OwnedCharacter.Length > 0 && m_OwnedCharacter[0] != null ) {
				return m_OwnedCharacter[0].m_CustomDice;
			}
			return null;
		}
		set {
			if ( m_OwnedCharacter != null && m_OwnedCharacter.Length > 0 && m_OwnedCharacter[0] != null ) {
				m_OwnedCharacter[0].m_CustomDice = value;
			}
		}
	}
	public bool UseCustomDice {
		get {
			// True only when slot 0 has a custom dice whose diceID differs from "D00001", the same
			// ID m_DiceID starts with.
			return m_OwnedCharacter != null && m_OwnedCharacter.Length > 0 && m_OwnedCharacter[0] != null && m_OwnedCharacter[0].m_CustomDice != null 
				&& m_OwnedCharacter[0].m_CustomDice.diceID != "D00001";
		}
	}
	public int _currentHP;
	public bool m_isReliveSkill {
		get {
			return m_BuffManager.isReliveTriggered;
		}
	}
	public int										m_CurrentActionPoint;
	public int										m_NextActionPoint;
	public int										m_SaveActionPoint;
	public int m_NeedSubHealth {
		get {
			int o = 0;
			foreach( var i in m_NeedSubHealthAry ) {
				o += i;
			}
			return o;
		}
	}

	private AbilitySetting m_AbilitySetting = new AbilitySetting();
	public AbilitySetting abilitySetting {
		get {
			return m_AbilitySetting;
		}
	}


	public (SkillBase skill, SkillBase ad) m_Item;
	public (ItemKind skill, ItemKind ad) m_ItemKind;
	public (int skill, int ad) m_isItemUsed;
	public bool m_isLoadItemComplete;
	/// <summary>
	/// Does nothing when there is no battle stage. When data has no target it is filled with this
	/// side, and a game-over check always follows the skill check.
	/// </summary>
	public void CheckSkill( SkillActiveTiming timing, SkillBase.CheckSkillData data )
	{
		if( m_StageManager.m_BattleStage )
		{
			if( data != null && data.targetPlayer == null ) {
				data.targetPlayer = this;
			}
			m_StageManager.m_BattleStage.CheckSkill( timing, data );
			m_StageManager.m_BattleStage.CheckGameOver();
		}
	}

	public bool																m_isEnemy														= false;
	public int																m_BounseGold														= 0;
	public int																m_Rank															= 0;
	private BuffManager m_BuffManager;
	/// <summary>
	/// The BuffManager is created as a child object here, so it is destroyed along with this side.
	/// </summary>
	void Start()
	{
		var obj = new GameObject("BuffManager");
		m_BuffManager = obj.AddComponent<BuffManager>();
		m_BuffManager.gameObject.transform.SetParent( gameObject.transform );
		m_StageManager													= MonoSingleton<StageManager>.Instance;
		m_SceneManager													= MonoSingleton<SceneManager>.Instance;
	}

	/// <summary>
	/// Call only after Start, since m_SceneManager is cached there; it reads the scene camera and
	/// orb manager from the SceneRoot under the SceneManager.
	/// </summary>
	public void Initial()
	{
		m_SceneCamera											= m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
		m_OrbManager											= m_SceneManager.GetComponentInChildren<SceneRoot>().m_OrbManager;
		for( int i = 0; i < m_OwnedCharacterObj.Length; ++i ) 
		{
			if( m_OwnedCharacterObj[i] != null )
			{
				m_OwnedCharacterObj[i].transform.SetParent(transform);
			}
		}


		m_PoisonSkill.isActive									= false;
		m_PoisonSkill.isEffShow									= false;
		// Advanced levels apply only once the tutorial is complete and the AdvancedSkill function
		// is enabled.
		if(MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete
		   && MonoSingleton<DataTable>.Instance.isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))			//教學有過才起改變
		{
			// Slot 0 is skipped; slots 1 to 4 map to pet_list entries 0 to 3 through i-1.
			for( int i = 1; i < m_OwnedCharacterObj.Length; ++i ) 
			{
				if( m_OwnedCharacterObj[i] != null )
				{
					var tempCharacter = m_OwnedCharacterObj[i].GetComponent<Character>();
					if( tempCharacter != null )
					{
						DebugTool.TryCatch(() => {
							int tempCount = 0;
							// An enemy outside versus mode keeps tempCount 0, so its advanced
							// number is 1.
							if(m_isEnemy == true)
							{
								if( MonoSingleton<StageManager>.Instance.m_isVersus )
								{
									tempCount = MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[i-1].cumulative_number;
								}
							}
							else
							{
								tempCount = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.pet_list[i-1].cumulative_number;
							}
							var rarityinfo = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[(int)tempCharacter.m_StarLevel];
							// The buff-level lookup receives the cumulative number plus one; for
							// example, a count of 2 looks up level number 3 in the star level's
							// rarity setting.
							int tempAdvancedNumber = tempCount+1;

							int tempAdvancedLvl = rarityinfo.GetCurrentBuffLevelAlt(tempAdvancedNumber);
							tempCharacter.advancedLvl = tempAdvancedLvl;
							if( tempCharacter.currentAbilitySetting != null )
							{
								// Each character's ability setting is added onto the running
								// total, so the side's abilitySetting accumulates over all filled
								// slots.
								m_AbilitySetting = m_AbilitySetting + tempCharacter.currentAbilitySetting;
							}

						}, null );
					}
				}
			}
		}
	}

	public void ReleaseCharacters()
	{
		// Unity's Destroy takes effect at the end of the frame, so destroying children while
		// iterating the transform does not disturb the loop.
		foreach( Transform i in transform ) {
			Destroy( i.gameObject );
		}
		Destroy( gameObject );
	}

	/// <summary>
	/// Pairs bonus orbs by m_BonusID. A match with an earlier pick sends both orb IDs to the stage
	/// and removes the earlier orb; the new one is not stored. A match on bonus ID -1 ends the
	/// bonus game, but the new orb is still added. No match simply stores the orb. Only covered
	/// orbs are handled.
	/// </summary>
	public void SelectBonusOrb(OrbSE orb)
	{
		if( orb.CurrentState == OrbSE.OrbStateList.Covered )
		{
			orb.SetDisCovered();

			bool tempIsHaveSame									= false;

			if( m_PlayerCurrentSelectOrb.Count >= 1 )
			{
				for( int i = 0 ; i < m_PlayerCurrentSelectOrb.Count ; ++i )
				{
					if( orb.m_BonusID == m_PlayerCurrentSelectOrb[i].m_BonusID )
					{								
						if( orb.m_BonusID == -1 )
						{
							m_StageManager.m_BattleStage.SetBonusGameOver();
						}
						else
						{
							m_StageManager.m_BattleStage.CheckSelectBonusOrbs( m_PlayerCurrentSelectOrb[i].m_OrbID , orb.m_OrbID );
						
							m_PlayerCurrentSelectOrb.Remove(m_PlayerCurrentSelectOrb[i]);

							tempIsHaveSame					= true;
						}

						break;
					}
				}
			}

			if( tempIsHaveSame == false )
			{
				m_PlayerCurrentSelectOrb.Add(orb);
			}
		}
	}

	/// <summary>
	/// The tutorial variant charges 1 action point for each of the first two picks. Only the first
	/// pick records used action points in the score; CheckTeachOrb then acts once two are held.
	/// </summary>
	public void TeachSelectOrb(OrbSE orb)
	{
		if( orb.CurrentState == OrbSE.OrbStateList.Covered )
		{
			// The orb is added while still Covered, so SetDisCovered right after will flip it.
			m_PlayerCurrentSelectOrb.Add(orb);
			orb.SetDisCovered();
			if( this == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() )
			{
				MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddTurnOrbScore();
			}
			if( m_PlayerCurrentSelectOrb.Count == 1 )
			{
				m_StageManager.m_ScoreProcess.AddUsedActionPoint();
				m_CurrentActionPoint					-= 1;
			}
			if( m_PlayerCurrentSelectOrb.Count == 2 )
			{
				m_CurrentActionPoint					-= 1;
			}
		}
	}

	public void CheckTeachOrb()
	{
		if( m_PlayerCurrentSelectOrb.Count == 2 )
		{
			MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIActionPoint.UpdateActionPoint();
			m_StageManager.m_TeachStage.CheckSelectOrbs();
		}

	}


	public void SelectOrb(OrbSE orb)
	{
		if( orb.CurrentState == OrbSE.OrbStateList.Covered )
		{
			m_PlayerCurrentSelectOrb.Add(orb);
			List<OrbSE> tempChangeCharacterOrbsList = new List<OrbSE>();
			tempChangeCharacterOrbsList.Add(orb);
			// The SelectOrb skill check runs before the orb is uncovered, so those skills see it
			// still Covered.
			m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.SelectOrb,new SkillBase.CheckSkillData() { orbList = tempChangeCharacterOrbsList } );
			orb.SetDisCovered();
			if( this == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() && !MonoSingleton<StageManager>.Instance.m_isVersus )
			{
				MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddTurnOrbScore();
			}
			// The first pick costs 1 action point outside bonus stages and triggers TurnOne
			// skills. Used action points are scored only outside versus mode.
			if( m_PlayerCurrentSelectOrb.Count == 1 )
			{
				if( MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() == false )
				{
					m_CurrentActionPoint					-= 1;
				}
				m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.TurnOne);
				if(!MonoSingleton<StageManager>.Instance.m_isVersus )
				{
					m_StageManager.m_ScoreProcess.AddUsedActionPoint();
				}
			}
			// The second pick costs another point, refreshes the action point UI, runs TurnOne
			// skills again and hands the pair to the battle stage.
			if( m_PlayerCurrentSelectOrb.Count == 2 )
			{
				if( MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() == false )
				{
					m_CurrentActionPoint					-= 1;				
				}
				MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIActionPoint.UpdateActionPoint();
				m_StageManager.m_BattleStage.CheckSkill(SkillActiveTiming.TurnOne);
				m_StageManager.m_BattleStage.CheckSelectOrbs();
			}

			// A landmine hurts the side it is set for: player-side mines hit the player,
			// enemy-side mines hit the enemy. HP is clamped at 0 before the game-over check.
			if( (m_isEnemy && orb.m_LandmineState == OrbSE.OrbLandmineState.Enemy) ||
				(!m_isEnemy && orb.m_LandmineState == OrbSE.OrbLandmineState.Player) )
			{
				m_CurrentHealthPoint											-= orb.m_LandmineHP;
				if(m_CurrentHealthPoint <= 0)
				{
					m_CurrentHealthPoint										= 0;
					m_StageManager.m_BattleStage.CheckGameOver();
				}
			}
		}
	}
	/// <summary>
	/// Instantiates the loaded item and ad prefabs under this side. The item kind is taken from the
	/// code in the object's name, such as I03 giving LastAttack. A name with none of the listed
	/// codes keeps the previous m_ItemKind.skill. m_isLoadItemComplete is set true at the end
	/// whichever branch ran.
	/// </summary>
	void LoadItemFinish( UnityEngine.Object _Obj, UnityEngine.Object _ADObj)
	{
		if( _Obj != null )
		{
			var temp												= UnityEngine.Object.Instantiate( _Obj ) as GameObject;
			m_Item.skill											= temp.GetComponent<SkillBase>();
			m_Item.skill.transform.SetParent( transform );
			if( m_Item.skill.name.Contains("I01") )
			{
				m_ItemKind.skill										= ItemKind.Smoke;
			}
			else if( m_Item.skill.name.Contains("I02") )
			{
				m_ItemKind.skill										= ItemKind.Perspective;
			}
			else if( m_Item.skill.name.Contains("I03") )
			{
				m_ItemKind.skill										= ItemKind.LastAttack;
			}
			else if( m_Item.skill.name.Contains("I04") )
			{
				m_ItemKind.skill										= ItemKind.Dice;
			}
			else if( m_Item.skill.name.Contains("I05") )
			{
				m_ItemKind.skill										= ItemKind.AddHP;
			}
			else if( m_Item.skill.name.Contains("I06") )
			{
				m_ItemKind.skill										= ItemKind.SubAP;
			}
			else if( m_Item.skill.name.Contains("I07") )
			{
				m_ItemKind.skill										= ItemKind.Vintage;
			}
			else if( m_Item.skill.name.Contains("I09") )
			{
				m_ItemKind.skill										= ItemKind.Reset;
			}
		}
		if( _ADObj != null )
		{
			var tempXX											= UnityEngine.Object.Instantiate( _ADObj ) as GameObject;
			m_Item.ad											= tempXX.GetComponent<SkillBase>();
			m_Item.ad.transform.SetParent( transform );
			m_ItemKind.ad										= ItemKind.Perspective;
		}
		m_isLoadItemComplete									= true;
	}

	/// <summary>
	/// Resets both use counters and reloads items. The ad slot always loads "Item/I02001", while an
	/// empty strItem sets the skill kind to None and instantiates only the ad.
	/// </summary>
	public void SetItem( string strItem )
	{
		m_isLoadItemComplete									= false;
		m_isItemUsed											= (0, 0);
		var AD													= MonoSingleton<ResourceManager>.Instance.LoadAsset( "Item/" + "I02001" ) as GameObject;
		if( strItem == "" )
		{
			m_isLoadItemComplete									= true;
			m_ItemKind.skill										= ItemKind.None;
			LoadItemFinish(null,AD);
		}
		else
		{
			var theItem												= MonoSingleton<ResourceManager>.Instance.LoadAsset( "Item/" + strItem ) as GameObject;
			LoadItemFinish( theItem, AD );
		}
	}


	/// <summary>
	/// Compares characters 1–2 of m_DiceID with characters 3–4 of the first owned character index.
	/// For the default "D00001" the dice part is "00". Both strings must be long enough or
	/// Substring throws.
	/// </summary>
	public bool IsExclusiveDice()
	{
		string tempDiceID										= m_DiceID.Substring(1,2);
		string tempOwnCharacterID								= m_OwnedCharacterIndex[0].Substring(3,2);
		if( tempDiceID == tempOwnCharacterID )
		{
			return true;
		}
		return false;
	}

	#region superposition Function
	public BuffBase AddBuff<BuffType>( SkillActiveTiming timing, SkillBase.Setting setting ) where BuffType : BuffBase {
		return m_BuffManager.AddBuff<BuffType>( timing, setting );
	}

	public void RemoveBuff( SkillBase skill ) {
		m_BuffManager.RemoveBuff( skill );
	}
	public void TriggerBuff( SkillActiveTiming timing, SkillBase.CheckSkillData data ) {
		m_BuffManager.Trigger( timing, data );
	}

	public void AddEffect( string skillName, GameObject effect, string boneName ) {
	}
	public void RemoveEffect( string skillName ) {
	}
	
	/// <summary>
	/// Buffs may change dmg through the ref argument; the adjusted value is returned.
	/// </summary>
	public int AdjustDmg( SkillID id, int dmg ) {
		m_BuffManager.AdjustDmg( id, ref dmg );
		return dmg;
	}

	public bool isHit {
		get {
			return m_BuffManager.isHit;
		}
	}
	/// <summary>
	/// Removes the PoisonDice buff and clears slot 0's landmine skill; slot 0 must be filled.
	/// </summary>
	public void ResetLandmineSkill() {
		m_BuffManager.RemoveBuff( SkillID.PoisonDice );
		m_OwnedCharacter[0].ClearLandmineSkill();
	}
	/// <summary>
	/// Out-of-range high indexes and empty slots are ignored; only the upper bound is checked, so
	/// idx must not be negative.
	/// </summary>
	public void Attack( int idx ) {
		if( idx >= m_OwnedCharacter.Length ) {
			return;
		}
		var character = m_OwnedCharacter[idx];
		if( character == null ) { 
			return; 
		}
		character.Attack();
	}
	/// <summary>
	/// Same guards as Attack; the data is passed to the character unchanged.
	/// </summary>
	public void NormalSkillActive( int idx, SkillBase.CheckSkillData data ) {
		if( idx >= m_OwnedCharacter.Length ) {
			return;
		}
		var character = m_OwnedCharacter[idx];
		if( character == null ) { 
			return; 
		}
		character.NormalSkillActive( data );
	}
	#endregion
}
