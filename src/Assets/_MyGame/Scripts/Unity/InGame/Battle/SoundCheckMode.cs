/*
 * Drives a preview screen for checking a character's animations and effects. Start fills a
 * dropdown with the player's role codes and then pet codes, and creates an EffectCheckMode for
 * effect timing. Load releases old effects and models, then loads in a chain: the Character asset,
 * the shared in/out effects, the character's own effects, and the model, which is cloned into a
 * player copy and an enemy copy. OnGUI shows action buttons only once both model and effects are
 * loaded, picking hero or monster buttons by the role name's first letter. Update turns latched
 * hits into enemy wound animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SoundCheckMode : MonoBehaviour {

    /// <summary>
    /// Records the last action pressed so a repeated press does not resend the same trigger.
    /// Loading and the In buttons set it back to Idle.
    /// </summary>
    private enum RoleState {
        Idle,
        Wound,
        WoundBig,
        WoundRolling,
        Dead,
        Attack01,
        Attack02,
        Attack_S1,
        Attack_S2,
        Attack_S3,
        Summon,
        Win,
        Showup
    }

    /// <summary>
    /// A dropdown entry. Selected hides it from the open list, and OnGUI keeps at most one entry
    /// selected.
    /// </summary>
    public class GuiListItem {
        public bool Selected;
        public string Name;

        public GuiListItem(bool mSelected, string mName) {
            Selected = mSelected;
            Name = mName;
        }

        public GuiListItem(string str) {
            Selected = false;
            Name = str;
        }

        public void enable() {
            Selected = true;
        }

        public void disable() {
            Selected = false;
        }
    }
    //-----------
    public Animator m_CameraAnimator;
    
    //---------
    private Player m_Player;
    private EffectCheckMode m_EffectCheck;
    private GameObject m_PlayerModel;
    private GameObject m_EnemyModel;
    private Animator m_RoleAnimator;
    private Character m_RoleInfo;
    private RoleState m_RoleState;

    //-----------------
    // Dropdown style
    Rect m_DropDownRect;
    Vector2 m_ListScrollPos;
    bool m_DropdownVisible;
    /// <summary>
    /// Index into m_ListOfStuff, or -1 before anything is chosen.
    /// </summary>
    int m_SelectedListItem;
    /// <summary>
    /// The selection that was replaced, updated only when a new entry is picked. Load compares
    /// against it.
    /// </summary>
    int m_LastSelectItem;

    /// <summary>
    /// Each flag alternates on every press of its In button. The current value is sent to the
    /// animator before the flag flips.
    /// </summary>
    bool m_isHeroIn;
    bool m_isMonsterIn;
    /// <summary>
    /// Set by the model load. Effect loading is counted separately in EffectCheckMode, and OnGUI
    /// waits for both.
    /// </summary>
    bool m_isLoadComplete;
    /// <summary>
    /// Set by the hero Attack02 so the next hit plays WoundRolling instead of a random wound.
    /// </summary>
    bool m_isLastAtk;
    // selected item, gets displayed in the top field
    string m_SelectedItemCaption;
    string m_ButtonText;

    List<GuiListItem> m_ListOfStuff;


    //--------------------------------
    private void Start() {
        // get signal.
        m_Player = MonoSingleton<Player>.Instance;
        // player camera.
        m_CameraAnimator = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();

        // play in.
        m_CameraAnimator.SetTrigger("BattleIn");

        // generate.
        var effpool = new GameObject();
        // Setting name on the component renames the new GameObject.
        m_EffectCheck = effpool.AddComponent<EffectCheckMode>();
        m_EffectCheck.name = "EffectCheckMode";

        //
        m_isHeroIn = false;
        m_isMonsterIn = false;
        m_isLoadComplete = false;
        m_isLastAtk = false;

        // ---------
        m_DropDownRect = new Rect((Screen.width / 2)-300, 10f, 200f, 30f); 
        // The box set above starts at Screen.width / 2 - 300 using integer division. At width 1920
        // it spans x 660 to 860, left of the Load button at 880.
        m_DropdownVisible = false;
        m_SelectedListItem = -1;
        m_LastSelectItem = m_SelectedListItem;

        m_ListOfStuff = new List<GuiListItem>() ;

        m_RoleState = RoleState.Idle;
        
        // 取得玩家增援角色、增援幫手的名子
        for (var index = 0; index < m_Player.m_RemoteData.user_role.Count; index++) {
            // Role codes are added first, then pet codes, so list indices follow that order.
            var str = IDConverter.GetStringID(m_Player.m_RemoteData.user_role[index].role_code);
            m_ListOfStuff.Add(new GuiListItem(str));
        }

        for (var index = 0; index < m_Player.m_RemoteData.user_pet.Count; index++) {
            var str = IDConverter.GetStringID(m_Player.m_RemoteData.user_pet[index].pet_code);
            m_ListOfStuff.Add(new GuiListItem(str));
        }
    }

    private void Update() {        
        // Each hit gives one reaction, because the latch is cleared below even when no enemy
        // exists.
        if (m_EffectCheck.m_isHitFlag) {
            if (m_EnemyModel) {                
                // Reseeds Unity's generator from a fresh GUID hash on every hit.
                UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
                if (m_isLastAtk) {
                    m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("WoundRolling");
                } else { 
                    // Range(0, 100) returns 0 to 99. Values 51 to 99 (49 of them) play Wound, and
                    // 0 to 50 (51 of them) play WoundBig.
                    if (UnityEngine.Random.Range(0, 100) > 50) {
                        m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Wound");
                    } else {
                        m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("WoundBig");
                    }
                }

                // Only the first hit after Attack02 rolls; later hits go back to the random
                // choice.
                m_isLastAtk = false;
            }

            m_EffectCheck.m_isHitFlag = false;
        }
    }

    private void OnGUI() {
        // Open dropdown box
        if (m_DropdownVisible) {
            // The list panel is drawn directly under the control box, 160 by 256 pixels.
            GUILayout.BeginArea(
                new Rect(
                    m_DropDownRect.xMin, 
                    m_DropDownRect.yMin + m_DropDownRect.height, 
                    160, 
                    256
                ), 
                "", 
                "box"
            );

            m_ListScrollPos = GUILayout.BeginScrollView(m_ListScrollPos, false, true);
            GUILayout.BeginVertical(GUILayout.Width(120));
            for (var i = 0; i < m_ListOfStuff.Count; i++) {
                // The selected entry is left out of the list, so clicking any button there changes
                // the selection.
                if (!m_ListOfStuff[i].Selected) {
                    if (GUILayout.Button(m_ListOfStuff[i].Name)) {
                        if (m_SelectedListItem != -1) {
                            m_ListOfStuff[m_SelectedListItem].disable();
                        }
                        // Remembers the selection being replaced so the Load button can tell
                        // whether the choice changed.
                        m_LastSelectItem = m_SelectedListItem;
                        m_SelectedListItem = i;
                        m_ListOfStuff[m_SelectedListItem].enable();
                        m_DropdownVisible = false;
                    }
                }
            }
            GUILayout.EndVertical();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        // Control area
        GUILayout.BeginArea(m_DropDownRect, "", "box");

        GUILayout.BeginHorizontal();

        // get the selected item if any
        m_SelectedItemCaption =
            (m_SelectedListItem == -1) ?
            "Select an role" :
            m_ListOfStuff[m_SelectedListItem].Name;

        m_ButtonText = m_DropdownVisible ? "<<" : ">>";
        GUILayout.TextField(m_SelectedItemCaption);

        // open or close dropdown list
        m_DropdownVisible = GUILayout.Toggle(m_DropdownVisible, m_ButtonText, "button", GUILayout.Width(32), GUILayout.Height(20));

        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        // Character model controller.
        if (GUI.Button(new Rect((Screen.width/2)-80, 10f, 100, 30), "Load")) {
            // Skips when nothing is chosen or the selection equals the one before it. Effects are
            // released before models, and the rest of the loading continues in
            // LoadCharacterFinish.
            if (m_SelectedListItem != -1 && m_SelectedListItem != m_LastSelectItem) {
                // release effect
                m_EffectCheck.ReleaseAllEffecct();
                //release model.
                ReleaseModel();
                //load
                LoadModel(m_SelectedItemCaption);

                m_RoleState = RoleState.Idle;

                //camera
                if(m_CameraAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M")) {
                    // Fires only while the camera's base layer is in Idle_M.
                    m_CameraAnimator.SetTrigger("L");
                }
            }
        }

        // Buttons appear only after the model is in place and every queued effect has registered.
        if(m_isLoadComplete && m_EffectCheck.IsLoadComplate()) {            
            if(GUI.Button(new Rect(Screen.width-120, 10f, 100, 30), "Idle")) {
                if (m_RoleState != RoleState.Idle) {
                    m_RoleState = RoleState.Idle;
                    m_RoleAnimator.SetTrigger("Idle");
                }
            }

            if (GUI.Button(new Rect(Screen.width - 120, 50f, 100, 30), "Wound")) {
                if (m_RoleState != RoleState.Wound) {
                    m_RoleState = RoleState.Wound;
                    m_RoleAnimator.SetTrigger("Wound");

                    // Wound01 is set only when the controller declares that parameter.
                    foreach (var param in m_RoleAnimator.parameters) {
                        if (param.name == "Wound01") {
                            m_RoleAnimator.SetTrigger("Wound01");
                        }
                    }
                }
            }

            if (GUI.Button(new Rect(Screen.width - 120, 90f, 100, 30), "WoundBig")) {
                if (m_RoleState != RoleState.WoundBig) {
                    m_RoleState = RoleState.WoundBig;
                    m_RoleAnimator.SetTrigger("WoundBig");

                    foreach (var param in m_RoleAnimator.parameters) {
                        if (param.name == "Wound02") {
                            m_RoleAnimator.SetTrigger("Wound02");
                        }
                    }
                }
            }

            if (m_RoleInfo) {
                // Role names beginning with H get the hero buttons, and all others get the monster
                // buttons. An empty name makes Substring throw.
                var ab = m_RoleInfo.name.Substring(0,1);
                if (ab.Equals("H")) {
                    if (GUI.Button(new Rect(Screen.width - 120, 130f, 100, 30), "WoundRolling")) {
                        if (m_RoleState != RoleState.WoundRolling) {
                            m_RoleState = RoleState.WoundRolling;
                            m_RoleAnimator.SetTrigger("WoundRolling");
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 170f, 100, 30), "Dead")) {
                        if (m_RoleState != RoleState.Dead) {
                            m_RoleState = RoleState.Dead;
                            m_RoleAnimator.SetTrigger("Dead");
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 210f, 100, 30), "Attack01")) {
                        if (m_RoleState != RoleState.Attack01) {
                            m_RoleState = RoleState.Attack01;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack01");
                            // Effects are armed after ResetHitFlag has cleared the latched flags,
                            // so a leftover trigger cannot fire them before their own timing.
                            PlayNormalAttackEffect();
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 250f, 100, 30), "Attack02")) {
                        if (m_RoleState != RoleState.Attack02) {
                            m_RoleState = RoleState.Attack02;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack02");
                            // play skill animation
                            foreach (EffectContain eff in m_RoleInfo.m_LastSkillAry[0].FXPrefab) {
                                // Only effects of the first last-skill entry are played, and empty
                                // slots are skipped.
                                if (eff.effectObj) {
                                    Vector3 pos = new Vector3(0, 0, 0);
                                    if (eff.target == EffTarget.Hero || eff.target == EffTarget.Monster) {
                                        pos = m_PlayerModel.transform.position;
                                    } else {
                                        pos = m_EnemyModel.transform.position;
                                    }

                                    //-------------------
                                    if (eff.activeTiming == EffActiveTiming.Attack) {
                                        m_EffectCheck.PlayEffectAnimation(eff, EffKind.Attack, pos);
                                    } else if (eff.activeTiming == EffActiveTiming.Hit) {
                                        m_EffectCheck.PlayEffectAnimation(eff, EffKind.Hit, pos);
                                    } else {
                                        m_EffectCheck.PlayEffectAnimation(eff, EffKind.Assign, pos);
                                    }
                                }
                            }

                            //camera
                            var state = m_SelectedItemCaption.Substring(0, 5);
                            // The trigger name takes the first five characters of the caption, and
                            // Substring throws if the caption is shorter.
                            m_CameraAnimator.SetTrigger("Skill_" + state);

                            //last attack.
                            m_isLastAtk = true;
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 290f, 100, 30), "Summon")) {
                        if (m_RoleState != RoleState.Summon) {
                            m_RoleState = RoleState.Summon;
                            m_RoleAnimator.SetTrigger("Summon");
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 330f, 100, 30), "Win")) {
                        if (m_RoleState != RoleState.Win) {
                            m_RoleState = RoleState.Win;
                            m_RoleAnimator.SetTrigger("Win");
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 370f, 100, 30), "Hero_In")) {
                        m_RoleState = RoleState.Idle;

                        // Sends the current value, then flips it. The first press sends false with
                        // HeroIn_Enemy, the next sends true with HeroIn_Player, and they alternate
                        // after that; both effects are placed at the player model.
                        m_RoleAnimator.SetBool("Hero_In", m_isHeroIn);
                        if (m_isHeroIn) {
                            m_EffectCheck.PlayEffectInOut(EffKind.HeroIn_Player, m_PlayerModel.transform.position);
                        }
                        else {
                            m_EffectCheck.PlayEffectInOut(EffKind.HeroIn_Enemy, m_PlayerModel.transform.position);
                        }
                        m_isHeroIn = (m_isHeroIn == false);
                    }
                }else {
                    if (GUI.Button(new Rect(Screen.width - 120, 130f, 100, 30), "Attack_S1")) {
                        if (m_RoleState != RoleState.Attack_S1) {
                            m_RoleState = RoleState.Attack_S1;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack_S1");
                            PlayNormalAttackEffect();
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 170f, 100, 30), "Attack_S2")) {
                        if (m_RoleState != RoleState.Attack_S2) {
                            m_RoleState = RoleState.Attack_S2;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack_S2");
                            PlayNormalAttackEffect();
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 210f, 100, 30), "Attack_S3")) {
                        if (m_RoleState != RoleState.Attack_S3) {
                            m_RoleState = RoleState.Attack_S3;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack_S3");
                            PlayNormalAttackEffect();
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 250f, 100, 30), "Showup")) {
                        if (m_RoleState != RoleState.Showup) {
                            m_RoleState = RoleState.Showup;
                            m_RoleAnimator.SetTrigger("Showup");
                        }
                    }

                    if (GUI.Button(new Rect(Screen.width - 120, 290f, 100, 30), "Monster_In")) {
                        m_RoleState = RoleState.Idle;

                        // The first press sends false and plays MonsterOut, and the next sends
                        // true with MonsterIn.
                        m_RoleAnimator.SetBool("Monster_In", m_isMonsterIn);
                        if (m_isMonsterIn) {
                            m_EffectCheck.PlayEffectInOut(EffKind.MonsterIn, m_PlayerModel.transform.position);
                        }
                        else {
                            m_EffectCheck.PlayEffectInOut(EffKind.MonsterOut, m_PlayerModel.transform.position);
                        }
                        m_isMonsterIn = (m_isMonsterIn == false);
                    }

                    // Monster Attack02 plays the normal attack effects and does not mark a last
                    // attack.
                    if (GUI.Button(new Rect(Screen.width - 120, 330f, 100, 30), "Attack02")) {
                        if (m_RoleState != RoleState.Attack02) {
                            m_RoleState = RoleState.Attack02;

                            // Clear effect flag.
                            m_EffectCheck.ResetHitFlag();
                            //------------------
                            m_RoleAnimator.SetTrigger("Attack02");
                            PlayNormalAttackEffect();
                        }
                    }                    
                }
            }
        }
    }

    //--------------------
    private void LoadModel(string _ModelName) {
        // Hides the action buttons until LoadModelPrefab finishes.
        m_isLoadComplete = false;
        MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc<Character>("Character/" + _ModelName, LoadCharacterFinish);
    }
    private void LoadCharacterFinish(UnityEngine.Object _Obj) {
        // Later hero checks read only the first character of this clone's name.
        m_RoleInfo = Instantiate(_Obj) as Character;

        // The effect chain starts before the model is built, so the model can finish first, and
        // OnGUI waits for both.
        LoadInOutEffect();
        LoadModelPrefab(_Obj.name);
    }
    private void LoadModelPrefab(string _ModelName) {
        var DirPath = "CharacterModel/";
        // For a character asset named X, this loads CharacterModel/X/X and instantiates it.
        m_PlayerModel = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("{0}{1}/{2}", DirPath, _ModelName, _ModelName))) as GameObject;
        // The enemy is a clone of the player model, so both carry the same animator setup.
        m_EnemyModel =  Instantiate(m_PlayerModel);
        m_PlayerModel.name = "PlayerModel";
        m_EnemyModel.name = "EnemyModel";
        // Placement reads m_RoleInfo, which LoadCharacterFinish sets before calling this.
        ResetPos();
        //
        m_RoleAnimator = m_PlayerModel.GetComponentInChildren<Animator>();
        // In.
        if (m_RoleInfo.name.Substring(0, 1).Equals("H")) {
            m_RoleAnimator.SetTrigger("Hero_In");
            m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Hero_In");
        } else {
            m_RoleAnimator.SetTrigger("Monster_In");
            m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Monster_In");
        }

        m_isLoadComplete = true;
    }
    private IEnumerator LoadModelCoroutine(string _ModelName) {
        if (Application.CanStreamedLevelBeLoaded(_ModelName)) {
            var waiting = true;
            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(_ModelName, true, () => { waiting = false; });
            while (waiting) yield return null;

            m_PlayerModel = GameObject.Find(_ModelName);
            m_EnemyModel = Instantiate(m_PlayerModel);
            m_PlayerModel.name = "PlayerModel";
            m_EnemyModel.name = "EnemyModel";
            ResetPos();
            //
            m_RoleAnimator = m_PlayerModel.GetComponentInChildren<Animator>();
            // In.
            if (m_RoleInfo.name.Substring(0,1).Equals("H")) {
                m_RoleAnimator.SetTrigger("Hero_In");
                m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Hero_In");
            } else {
                m_RoleAnimator.SetTrigger("Monster_In");
                m_EnemyModel.GetComponentInChildren<Animator>().SetTrigger("Monster_In");
            }

            m_isLoadComplete = true;
        }
    }
    /// <summary>
    /// In/out effects are registered before any character effect, so they take the first list slots
    /// that PlayEffectInOut addresses by kind number.
    /// </summary>
    private void LoadInOutEffect() {
        MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("FX/InOutEffect", LoadInOutEffectFinish);
    }
    private void LoadInOutEffectFinish(UnityEngine.Object _Obj) {
        var eff = Instantiate(_Obj) as GameObject;
        // The container stays under the pool. LoadEfffect clones each of its effects again, and
        // ReleaseAllEffecct destroys only those clones.
        eff.transform.SetParent(m_EffectCheck.m_EffectPool.transform);
        var assign = eff.GetComponent<AssignEffect>();
        // set InOut effect.
        for (var i = 0;i < assign.m_InOutEffect.Count; i++) {
            m_EffectCheck.LoadEfffect(assign.m_InOutEffect[i]);
        }        
        LoadEffect(m_RoleInfo);
    }
    /// <summary>
    /// Registers attack effects, then normal-skill effects, then last-skill effects. Missing
    /// skills, a missing m_Attack, and empty effect slots are skipped.
    /// </summary>
    private void LoadEffect(Character role) {
        if (role.m_Attack) {
            foreach (EffectContain eff in role.m_Attack.FXPrefab) {
                if (eff.effectObj) {
                    m_EffectCheck.LoadEfffect(eff);
                }
            }
        }

        foreach (SkillBase skill in role.m_NormalSkillAry) {
            if (skill) {
                foreach (EffectContain eff in skill.FXPrefab) {
                    if (eff.effectObj) {
                        m_EffectCheck.LoadEfffect(eff);
                    }
                }
            }
        }

        foreach (SkillBase skill in role.m_LastSkillAry) {
            if (skill) {
                foreach (EffectContain eff in skill.FXPrefab) {
                    if (eff.effectObj) {
                        m_EffectCheck.LoadEfffect(eff);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The Character clone is destroyed only when a player model exists.
    /// </summary>
    private void ReleaseModel() {
        if (m_PlayerModel) {
            Destroy(m_PlayerModel.gameObject);
            Destroy(m_RoleInfo.gameObject);
        }
        
        if (m_EnemyModel) {
            Destroy(m_EnemyModel.gameObject);
        }
    }
    /// <summary>
    /// Heroes stand at the scene's first marker and others at the origin, while the enemy stands at
    /// the second marker. Yaw 90 and yaw 270 turn the two models in opposite directions.
    /// </summary>
    private void ResetPos() {
        if (m_PlayerModel) {
            if (m_RoleInfo.name.Substring(0, 1).Equals("H")) {
                m_PlayerModel.transform.position = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
            } else {
                m_PlayerModel.transform.position = new Vector3(0, 0, 0);
            }
         
            m_PlayerModel.transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        if (m_EnemyModel) {
            m_EnemyModel.transform.position = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
            m_EnemyModel.transform.rotation = Quaternion.Euler(0, 270, 0);
        }
    }

    /// <summary>
    /// Reads m_Attack without the check that LoadEffect makes, so it must be set.
    /// </summary>
    private void PlayNormalAttackEffect() {
        // Battle、CE are different.
        foreach (EffectContain eff in m_RoleInfo.m_Attack.FXPrefab) {
            if (eff.effectObj) {
                Vector3 pos = new Vector3(0, 0, 0);
                // Effects aimed at Hero or Monster are placed at the player model, and all others
                // at the enemy model.
                if (eff.target == EffTarget.Hero || eff.target == EffTarget.Monster) {
                    pos = m_PlayerModel.transform.position;
                } else {
                    pos = m_EnemyModel.transform.position;
                }

                //-------------------
                if (eff.activeTiming == EffActiveTiming.Attack) {
                    // Attack-timed effects wait for the attack trigger and Hit-timed ones for the
                    // hit trigger. All others start as soon as they are armed.
                    m_EffectCheck.PlayEffectAnimation(eff, EffKind.Attack, pos);
                } else if (eff.activeTiming == EffActiveTiming.Hit) {
                    m_EffectCheck.PlayEffectAnimation(eff, EffKind.Hit, pos);
                } else {
                    m_EffectCheck.PlayEffectAnimation(eff, EffKind.Assign, pos);
                }
            }
        }
    }
}
