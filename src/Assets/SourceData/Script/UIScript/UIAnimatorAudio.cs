/*
 * Animator state behaviour that, on entering its state, plays one sound through the AudioManager
 * singleton. m_AudioType picks the category, and m_AudioID is parsed by Enum.Parse against that
 * category's enum; a string it cannot read throws.
 */
using UnityEngine;

public class UIAnimatorAudio : StateMachineBehaviour
{	
	//process
	public enum AudioType
	{
		BattleSE ,
		FlowSE ,
		LastMusic,
		BattleMusic,
		FlowMusic,
		Voice
	} ;

	public AudioType m_AudioType;
	public string m_AudioID;

	override public void OnStateEnter( Animator animator , AnimatorStateInfo stateInfo , int layerIndex )
	{
		switch( m_AudioType )
		{
		case AudioType.BattleSE:			
			// BattleSE, FlowSE, LastMusic and Voice pass the parsed value as an int; BattleMusic
			// and FlowMusic pass the enum value itself.
			MonoSingleton<AudioManager>.Instance.PlayBattleSE((int)System.Enum.Parse(typeof(BattleSEList),m_AudioID));
			break;
		case AudioType.FlowSE:			
			MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)System.Enum.Parse(typeof(FlowSEList),m_AudioID));
			break;
		case AudioType.LastMusic:			
			// LastMusic parses against BattleMusicList, not a separate enum.
			MonoSingleton<AudioManager>.Instance.PlayLastMusic((int)System.Enum.Parse(typeof(BattleMusicList),m_AudioID));
			break;
		case AudioType.BattleMusic:            
            // BattleMusic passes BGM_B_NONE as the second argument.
            MonoSingleton<AudioManager>.Instance.PlayBattleMusic((BattleMusicList)
                System.Enum.Parse(
                    typeof(BattleMusicList), m_AudioID), 
                BattleMusicList.BGM_B_NONE);
            break;
        case AudioType.FlowMusic:			
			MonoSingleton<AudioManager>.Instance.PlayFlowMusic((FlowMusicList)System.Enum.Parse(typeof(FlowMusicList),m_AudioID));
			break;
		case AudioType.Voice:
			MonoSingleton<AudioManager>.Instance.PlayVoice((int)System.Enum.Parse(typeof(VoiceList),m_AudioID));
			break;
		default:
			return;
		}

	}
}
