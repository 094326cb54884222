/*
 * Plays a configured set of music, sound effects and voice clips through the shared AudioManager
 * whenever the attached Button is clicked. Awake wires PlaySound to the button's onClick, falling
 * back to a component lookup when no reference was set in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonAudio : MonoBehaviour
{
    [Header("Editor Ref.")]
	public Button					buttonComponent;

	/// <summary>
	/// Battle Param.
	/// </summary>
	[Header("Editor Param.")]
	public BattleMusicList[]		pressPlayBattleMusicAry;

	/// <summary>
	/// Flow Param.
	/// </summary>
	public FlowMusicList[]		    pressFlowMusicAry;
	
	public BattleSEList[]			pressBattleSEAry;

	public FlowSEList[]				pressPlayFlowSEAry;

	public VoiceList[]				pressPlayVoiceAry;

	void Reset()
	{
		buttonComponent = this.GetComponent<Button>();
	}

	void Awake()
	{
		if(buttonComponent == null)
		{
			buttonComponent = this.GetComponent<Button>();
		}

		// Add Listener
		if(buttonComponent != null)
		{
            buttonComponent.onClick.AddListener(() => { PlaySound(); });
		}
	}


	/// <summary>
	/// Calls the AudioManager once per array entry, in the order battle music, flow music, battle
	/// SE, flow SE, then voice; an empty array plays nothing from that group.
	/// </summary>
	public void PlaySound()
	{
        foreach(BattleMusicList playList in pressPlayBattleMusicAry)
        {
            // Every battle music entry is passed with BGM_B_NONE as the second argument.
            MonoSingleton<AudioManager>.Instance.PlayBattleMusic(playList, BattleMusicList.BGM_B_NONE);
        }

    	foreach(FlowMusicList playList in pressFlowMusicAry)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowMusic(playList);
		}

		foreach(BattleSEList playList in pressBattleSEAry)
		{
			MonoSingleton<AudioManager>.Instance.PlayBattleSE((int)playList);
		}

		foreach(FlowSEList playList in pressPlayFlowSEAry)
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)playList);
		}

		foreach(VoiceList playList in pressPlayVoiceAry)
		{
			MonoSingleton<AudioManager>.Instance.PlayVoice((int)playList);
		}
	}
}
