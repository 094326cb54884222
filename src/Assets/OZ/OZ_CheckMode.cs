/*
 * Sets up a persistent sound-check run: it keeps this object across scene loads, initializes the
 * AudioManager and loads its battle, voice and flow banks, then fills a fresh remote UserData with
 * heroes and pets. Those come from the inspector-assigned m_CheckHeroID and m_CheckMonsterID
 * strings. Finally it loads Scene03 and passes CreateSoundCheckMode as the callback, which spawns
 * a GameObject carrying SoundCheckMode.
 */
using UnityEngine;

public class CheckMode : MonoBehaviour {
	Player						m_Player;
	SceneManager				m_SceneManager;
	AudioManager				m_AudioManager;

	SoundCheckMode				m_SoundCheckMode;

	public string[]				m_CheckHeroID;
	public string[]				m_CheckMonsterID;

	void Awake() 
	{
		DontDestroyOnLoad( gameObject );
		m_Player												= MonoSingleton<Player>.Instance;
		m_SceneManager											= MonoSingleton<SceneManager>.Instance;
		m_AudioManager											= MonoSingleton<AudioManager>.Instance;

		m_AudioManager.Initial();
		MonoSingleton<AudioManager>.Instance.LoadBattleMusic();
		MonoSingleton<AudioManager>.Instance.LoadBattleEffect();
		MonoSingleton<AudioManager>.Instance.LoadVoice();
		MonoSingleton<AudioManager>.Instance.LoadFlowMusic();
		MonoSingleton<AudioManager>.Instance.LoadFlowEffect();

		// The remote data is replaced before the loops run, so only the IDs listed on this
		// component end up in user_role and user_pet.
		m_Player.m_RemoteData									= new Packet.UserData();

		foreach( var i in m_CheckHeroID )
		{
			Packet.UserRole tempHero							= new Packet.UserRole();
			tempHero.role_code									= IDConverter.GetNumericID( i );
			m_Player.m_RemoteData.user_role.Add( tempHero );
		}

		foreach( var i in m_CheckMonsterID )
		{
			Packet.UserPet tempMonster							= new Packet.UserPet();
			tempMonster.pet_code								= IDConverter.GetNumericID( i );
			m_Player.m_RemoteData.user_pet.Add( tempMonster );
		}

		// Both arrays must be assigned; a null array would throw in the foreach above before the
		// scene load is reached.
		m_SceneManager.LoadScene( BattleSceneList.Scene03.ToString(), CreateSoundCheckMode );
	}

	void CreateSoundCheckMode()
	{
		GameObject tempObj = new GameObject();
		m_SoundCheckMode										= tempObj.AddComponent<SoundCheckMode>();
		m_SoundCheckMode.name									= "SoundCheckMode";
	}
}
