/*
 * Switches the game between stage scenes whose names, and the names of their root objects, match
 * StageList values. ChangeStage releases and loads the audio set for the target and destroys
 * everything parented under this object. A coroutine then loads the new scene, unloads the
 * previous one, reparents the new root here and caches its stage component.
 * m_IsChangeStageComplete stays false until that coroutine finishes, so callers poll it.
 * InitialStageData creates the per-battle process objects, and the lost-connection flags decide
 * whether the battle event process uses the network.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageManager : MonoSingleton<StageManager>
{
	/// <summary>
	/// Values become scene and object names through ToString; SingleStage and VersusStage both load
	/// the BattleStage scene.
	/// </summary>
	public enum StageList
	{
		None,
        LobbyStage,
        BattleStage,
		SingleStage,
		VersusStage,	
		FarmStage,
        TeachStage,
		RankStage
	}

    public LobbyStage m_LobbyStage;
    public BattleStage m_BattleStage;
    public FarmStage m_FarmStage;
    public TeachStage m_TeachStage;
	public RankStage m_RankStage;
    public StageData m_StageData;
    public RoleActionProcess m_ActionProcess;
    public EffectProcess m_EffectProcess;
    public BattleEventProcess m_BattleEventProc;
    public AIProcess m_AIProcess;
	public ScoreProcess m_ScoreProcess;

	public StageList m_PreStage = StageList.None;
	/// <summary>
	/// Holds the loaded scene's name, so after a Single or Versus change it reads BattleStage.
	/// </summary>
	public StageList m_CurrentStage = StageList.None;
	public int m_ShopIndex;

	public bool m_IsChangeStageComplete = true;
	public bool m_isVersus = true;

	/// <summary>
	/// Set by the socket's lost-connect handler and folded into m_isLostConnect on the next
	/// IsLostConnect call.
	/// </summary>
	private bool m_isLostConnectEvent;
	private bool m_isLostConnect;
	private bool m_isHow2Play;

	public void ChangeStage(StageList _TgtStage, bool isAdditive = true)
	{
		// Battle-type targets drop the flow audio; every other target, None included, drops the
		// battle audio.
		if( _TgtStage == StageList.BattleStage || _TgtStage == StageList.SingleStage
			|| _TgtStage == StageList.VersusStage || _TgtStage == StageList.TeachStage )
		{
			MonoSingleton<AudioManager>.Instance.ReleaseFlowAudio();
		}
		else
		{
			MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();
		}

		m_PreStage = m_CurrentStage;
		m_IsChangeStageComplete = false;

		if (m_LobbyStage != null)
		{
			GameObject.Destroy(m_LobbyStage);
            m_LobbyStage = null;
        }

        if (m_BattleStage != null)
        {
            GameObject.Destroy(m_BattleStage);
            m_BattleStage = null;
        }

        if (m_TeachStage != null)
        {
            GameObject.Destroy(m_TeachStage);
            m_TeachStage = null;
        }

        if (m_FarmStage != null)
        {
            GameObject.Destroy(m_FarmStage);
            m_FarmStage = null;
        }

        // Every child is destroyed, including the previous stage root and the process objects made
        // by InitialStageData, which is why their fields are cleared next.
        foreach (Transform obj in transform)
        {
            GameObject.Destroy(obj.gameObject);
        }

        m_EffectProcess = null;
        m_ActionProcess = null;
        m_AIProcess = null;
        m_BattleEventProc = null;
        m_StageData = null;
		m_ScoreProcess = null;

        Resources.UnloadUnusedAssets();

        switch ( _TgtStage )
		{
			// Battle stage audio.
			case StageList.BattleStage:
			case StageList.SingleStage:
			case StageList.VersusStage:
			case StageList.TeachStage:
				MonoSingleton<AudioManager>.Instance.LoadBattleMusic();
				MonoSingleton<AudioManager>.Instance.LoadBattleEffect();
				MonoSingleton<AudioManager>.Instance.LoadVoice();
				break;

			// Flow stage audio.
			case StageList.None:
				m_CurrentStage = StageList.None;
				m_IsChangeStageComplete = true;
				return;
			default:
				MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
				MonoSingleton<AudioManager>.Instance.LoadFlowEffect();
				break;
		}

        StartCoroutine(ChangeStageCoroutine(_TgtStage, isAdditive));
	}

    IEnumerator ChangeStageCoroutine(StageList _TgtStage, bool isAdditive = true)
    {
        var stage = _TgtStage;
        if( _TgtStage == StageList.SingleStage || _TgtStage == StageList.VersusStage)
        {
            stage = StageList.BattleStage;
        }

        // The new scene is loaded before the old one is unloaded, and that unload is skipped when
        // nothing was loaded yet.
        yield return MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(stage.ToString(), isAdditive, null);

        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }

        m_CurrentStage = stage;

        m_isHow2Play = false;

		// If is teach stage.
		if ( _TgtStage == StageList.TeachStage)
		{
			MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";

            m_isVersus = false;
            m_isHow2Play = true;
		}
		else if( _TgtStage == StageList.SingleStage )
		{
			m_isVersus = false;
		}
		else if( _TgtStage == StageList.VersusStage )
		{
			m_isVersus = true;
			// Only a Versus change subscribes to the lost-connect event.
			MonoSingleton<SocketNetManager>.Instance.OnLostConnect += LostConnectEvent;
			MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";
		}

		m_isLostConnect = false;

		// Needs an object named exactly as the scene. If none exists, Find returns null and this
		// line throws, leaving the change incomplete.
		GameObject.Find( stage.ToString() ).transform.SetParent(this.transform);
		// Switches on the original target, so Single, Versus and Battle each cache the same
		// BattleStage component.
		switch (_TgtStage)
		{
			case StageList.LobbyStage:
                m_LobbyStage = gameObject.GetComponentInChildren<LobbyStage>();
                m_LobbyStage.m_PreStage = m_PreStage;
				m_LobbyStage.m_CurrentPhase = LobbyStage.PhaseList.Load;
				break;
			case StageList.BattleStage:
                m_BattleStage = gameObject.GetComponentInChildren<BattleStage>();
                break;
			case StageList.SingleStage:
				m_BattleStage = gameObject.GetComponentInChildren<BattleStage>();
				break;
			case StageList.VersusStage:
				m_BattleStage = gameObject.GetComponentInChildren<BattleStage>();
				break;
			case StageList.FarmStage:
                m_FarmStage = gameObject.GetComponentInChildren<FarmStage>();
				break;
            case StageList.TeachStage:
				m_TeachStage = gameObject.GetComponentInChildren<TeachStage>();
                break;
            case StageList.RankStage:
                m_RankStage = gameObject.GetComponentInChildren<RankStage>();
                break;
        }
        m_IsChangeStageComplete = true;
    }

    /// <summary>
    /// Returns from a versus battle to the lobby's team selection without going through
    /// ChangeStage, so m_PreStage is not updated and the lobby is told it came from VersusStage.
    /// </summary>
    public void ChangeStageToLobbySelectTeam()
    {
        foreach (Transform obj in transform)
        {
            GameObject.Destroy(obj.gameObject);
        }

        MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();

        Resources.UnloadUnusedAssets();

        // Flow stage audio.
        MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
        MonoSingleton<AudioManager>.Instance.LoadFlowEffect();

        StartCoroutine(ChangeStageToSelectTeamCoroutine());
    }

    IEnumerator ChangeStageToSelectTeamCoroutine()
    {
        bool waiting = true;
        // The load is awaited through its callback: the flag is polled once per frame until the
        // callback clears it.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(StageList.LobbyStage.ToString(), callback: () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }

        m_CurrentStage = StageList.LobbyStage;

        GameObject LobbyStageObj = GameObject.Find(StageList.LobbyStage.ToString());
        m_LobbyStage = LobbyStageObj.GetComponent<LobbyStage>();
        m_LobbyStage.transform.SetParent(transform);

        m_LobbyStage.m_PreStage = StageList.VersusStage;
        m_LobbyStage.ChangePhaseToSelectTeamFromVersusStage();

        m_IsChangeStageComplete = true;
    }

    public void ChangeStageToLobbyBrowseMap()
    {
        ChangeStageToLobbyBrowseMap("01", "0101", "0102");
    }

    public void ChangeStageToLobbyBrowseMap(string _WorldID, string _FromStage, string _ToStage)
    {
        foreach (Transform obj in transform)
        {
            GameObject.Destroy(obj.gameObject);
        }

        MonoSingleton<AudioManager>.Instance.ReleaseBattleAudio();

        // Flow stage audio.
        MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
        MonoSingleton<AudioManager>.Instance.LoadFlowEffect();

        StartCoroutine(ChangeStageToLobbyCoroutine(_WorldID, _FromStage, _ToStage));
    }

    IEnumerator ChangeStageToLobbyCoroutine(string _WorldID, string _FromStage, string _ToStage)
    {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(StageList.LobbyStage.ToString(), callback: () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        if (m_CurrentStage != StageList.None)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentStage.ToString());
        }

        m_CurrentStage = StageList.LobbyStage;

        GameObject LobbyStageObj = GameObject.Find(StageList.LobbyStage.ToString());
        m_LobbyStage = LobbyStageObj.GetComponent<LobbyStage>();
        m_LobbyStage.transform.SetParent(transform);

        // Tells the lobby it came from SingleStage before switching it to the map-browsing phase.
        m_LobbyStage.m_PreStage = StageList.SingleStage;
        m_LobbyStage.ChangePhaseToBrowseMapFromSingleStage();

        m_IsChangeStageComplete = true;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Creates the battle's process objects as children of this object, so the next stage change
    /// destroys them. Against an AI enemy the connection counts as lost and the network is off;
    /// otherwise the network is used only in versus mode.
    /// </summary>
    public StageData InitialStageData()
    {
        m_EffectProcess = (new GameObject("EffectProcess")).AddComponent<EffectProcess>();
        m_EffectProcess.transform.parent = this.transform;

        m_ActionProcess = (new GameObject("ActionProcess")).AddComponent<RoleActionProcess>();
        m_ActionProcess.transform.parent = this.transform;

        m_AIProcess = (new GameObject("AIProcess")).AddComponent<AIProcess>();
        m_AIProcess.transform.parent = this.transform;

        m_BattleEventProc = (new GameObject("BattleEventProc")).AddComponent<BattleEventProcess>();
        m_BattleEventProc.transform.parent = this.transform;

        if (MonoSingleton<SocketNetManager>.Instance.m_EnemyIsAI)
        {
            m_isLostConnect = true;
            m_BattleEventProc.SetUseNetwork(false);
        }
        else
        {
            m_BattleEventProc.SetUseNetwork(m_isVersus);
        }

        m_StageData = (new GameObject("StageData")).AddComponent<StageData>();
        m_StageData.transform.parent = this.transform;

		m_ScoreProcess = ( new GameObject( "ScoreProcess" ) ).AddComponent<ScoreProcess>();
		m_ScoreProcess.transform.parent = this.transform;

        return m_StageData;
    }

    public bool IsBattleStage()
    {
        // Relies on Unity's object truth test, which is false for null or destroyed components.
        if (m_BattleStage || m_TeachStage)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// True only inside a battle or teach stage, and then only when the first-in-game flag is set
	/// or the current stage ID is "0101".
	/// </summary>
	public bool GetFirstStage()
	{
		if ( IsBattleStage() )
		{
			if ( MonoSingleton<Player>.Instance.m_LocalData.m_IsFirstInGame )
			{
				return true;
			}

			if( MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Equals( "0101" ) )
			{
				return true;
			}
		}

		return false;
	}

    private void LostConnectEvent( object sender, System.EventArgs e )
    {
        m_isLostConnectEvent = true;
    }

    /// <summary>
    /// Consumes a pending lost-connect event by latching m_isLostConnect through SetLostConnect,
    /// then returns the latched state.
    /// </summary>
    public bool IsLostConnect()
    {
		if ( m_isLostConnectEvent )
		{
			SetLostConnect();
			m_isLostConnectEvent = false;
		}

		return m_isLostConnect;
    }

    public void SetLostConnect()
    {
		// One-way latch: the first call turns off networking in the battle event process, and
		// later calls do nothing. InitialStageData must have run so that this process exists.
		if ( !m_isLostConnect )
		{
            m_isLostConnect = true;
			m_BattleEventProc.SetUseNetwork( false );
		}
    }

    public bool IsHow2Play()
    {
    	return m_isHow2Play;
    }

    public bool IsLobbyPageUIChangeComplete()
    {
        if( m_LobbyStage )
        {
            // Complete once layer 0's current state has played past its end and no transition is
            // running; without a lobby stage the result is false.
            if( m_LobbyStage.m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f 
                && !m_LobbyStage.m_UIChangePageAnimator.IsInTransition(0))
            {
                return true;
            }    

        }

        return false;
    }

}
