/*
 * Runs an in-battle button that lets the player watch an ad to gain an item, up to a per-battle
 * cap from remote config. Update reads the turn and phase each frame to enable the button. After
 * five idle seconds at the start of a player turn with no orb picked, it also shows a highlight
 * effect. Click pauses the stage for the ad, and the callback counts a use and triggers the item
 * only when the ad finished.
 */
using UnityEngine;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.RemoteConfig;

public class UIADItem : UIItem {
	void Start()
    {
		if (MonoSingleton<StageManager>.Instance.IsBattleStage ())
        {
			// m_maxAmount is only loaded from remote config in battle stages other than
			// how-to-play; elsewhere it keeps whatever value it already had.
			if (!MonoSingleton<StageManager>.Instance.IsHow2Play ()) {
                m_maxAmount = (int)MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.GainItemInbattleMaxtimes).LongValue;
			}
		}
		m_PressedHash = Animator.StringToHash("Btn_Pressed");
		m_DisableHash = Animator.StringToHash("Btn_Disabled");
		m_WaitTime = 5.0f;
		m_canPress = false;
		m_isActived = 0;
		RefreshAmount ();
		m_isSelectOrb = false;
		m_isShowEff = false;
	}

	void Update ()
    {
		if (MonoSingleton<StageManager>.Instance.IsBattleStage ()) 
		{
			if (MonoSingleton<StageManager>.Instance.m_StageData.IsEnemyTurn ())
            {
				m_isSelectOrb = false;
				m_isShowEff = false;
				m_WaitTime = 5.0f;
			}
			if (MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_Item.Item2 != null) 
			{
				if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn ()) 
				{
					StagePhaseList currentPhase = MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase();

					if (currentPhase == StagePhaseList.PlayerTurnStart) 
					{
						m_canPress = true;
						if (MonoSingleton<StageManager> .Instance.m_StageData.GetPlayer().m_PlayerCurrentSelectOrb.Count > 0) 
						{
							m_isSelectOrb = true;
						}
						// The countdown runs only while no orb is picked and the effect is not yet
						// shown; at 60 frames per second it hits zero after about 300 frames and
						// stays there until the enemy turn resets it.
						if (m_isSelectOrb == false && m_isShowEff == false)
                        {
							m_WaitTime -= Time.deltaTime;

							if (m_WaitTime <= 0) {
								m_WaitTime = 0;
								m_isShowEff = true;
							}
						}
					}
					if (currentPhase == StagePhaseList.PlayerTurnEnd || MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag () == false) 
					{
						m_canPress = false;
					}
				}
			}

			if (m_isActived < m_maxAmount) {
				// Pressing stays allowed only while IsTeachUseItem returns true, overriding the
				// phase checks above; once m_isActived reaches the cap this block is skipped and
				// the animators keep their last state.
				if (MonoSingleton<StageManager>.Instance.m_StageData.IsTeachUseItem () == false) {
					m_canPress = false;
				}
				if (m_canPress == true) 
				{
					m_Animator.SetBool (m_DisableHash, false);
					if (m_isShowEff) 
					{
						m_EffAnimator.SetBool ("InOut", true);
					}
					return;
				}
                else 
				{
					m_Animator.SetBool (m_DisableHash, true);
					m_EffAnimator.SetBool ("InOut", false);
				}
			}
		}
	}

	public void Click ()
    {
		if (m_canPress == true && m_isActived < m_maxAmount)
        {
			MonoSingleton<UIManager>.Instance.ShowConnectSmallLoading ();

			MonoSingleton<StageManager>.Instance.m_StageData.isInADPause = true;

			MonoSingleton<Service>.Instance.WatchAdvertisemant (UsageFlow.GainItemInBattle, (_result) => {
				MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();
				MonoSingleton<StageManager>.Instance.m_StageData.isInADPause = false;
				// The pause flag and loading indicator are cleared for every result, but only a
				// finished ad uses up a press and grants the item.
				if (_result != Assets.OO.Scripts.Advertisement.Models.Enumerations.Result.Finished) {
					return;
				}
				m_isActived++;
				m_Animator.SetBool (m_DisableHash, true);
				m_EffAnimator.SetBool ("InOut", false);

				if (MonoSingleton<StageManager>.Instance.IsBattleStage ())
				{
					MonoSingleton<StageManager>.Instance.m_StageData.SetItemStatus (new System.ValueTuple<bool, bool> (true, true));
					MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseItem (true);
					MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ().m_isItemUsed.Item2++;
				}
			});
		}
	}
}
