/*
 * Runs timed visual effects for a battle preview. LoadEfffect clones each effect prefab under a
 * pooled parent, hides it, and pairs it with a timing record kept at the same index in a second
 * list. PlayEffectAnimation or PlayEffectInOut arms a record with a delay and a play time. Update
 * counts the delay down, shows the object, then counts the play time down and hides it again.
 * Attack and Hit effects start counting only after their trigger is raised, while Assign effects
 * start at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectCheckMode : MonoBehaviour {
    //--------
    public GameObject m_EffectPool;
    /// <summary>
    /// Set from outside between frames. Update copies both triggers into every playing record and
    /// clears them at the end of its pass, so each raise is seen by one pass.
    /// </summary>
    public bool m_isAtkTrigger;
    public bool m_isHitTrigger;
    /// <summary>
    /// Latches m_isHitTrigger until another component sets it back to false, because Update never
    /// clears it.
    /// </summary>
    public bool m_isHitFlag;

    /// <summary>
    /// Both counters rise inside the same LoadEfffect call, so they differ only if that call stops
    /// between the two increments. ReleaseAllEffecct zeroes both.
    /// </summary>
    private int m_LoadCompleteCount;
    private int m_LoadCount;

    //----------
    private void Start() {
        // LoadEfffect parents its clones under this object, so Start must run before the first
        // load.
        m_EffectPool = new GameObject();
        m_EffectPool.name = "Effect Pool";
        m_isAtkTrigger = false;
        m_isHitTrigger = false;
        m_isHitFlag = false;
    }
    private void Update() {
        if (m_isHitFlag == false) {
            m_isHitFlag = m_isHitTrigger;
        }

        // effect update.
        for (var i = 0; i < m_EffectList.Count; i++) {
            // m_EffectList and m_EffectCheckList are filled and cleared together, so index i names
            // the same effect in both.
            var effcontain = m_EffectList[i];
            var effcheck = m_EffectCheckList[i];

            if (effcheck.isPlay) {
                // Latching the one-frame pulse into the record keeps it in force for the whole
                // delay countdown, after the shared trigger has been cleared.
                if (effcheck.isAtkFlag == false) {
                    effcheck.isAtkFlag = m_isAtkTrigger;
                }
                if (effcheck.isHitFlag == false) {
                    effcheck.isHitFlag = m_isHitTrigger;
                }

                if (effcheck.kind == EffKind.Attack) {
                    // Needs a positive delay, which the play methods ensure by adding 0.01. With
                    // delayTime 0, effDelay is 0.01, and a 0.016 s frame takes it to -0.006, which
                    // is clamped to 0 and shows the effect on that frame.
                    if (effcheck.isAtkFlag && effcheck.effDelay > 0) {
                        effcheck.effDelay -= Time.deltaTime;
                        if (effcheck.effDelay <= 0) {
                            effcheck.effDelay = 0.0f;
                            //----------
                            effcontain.effectObj.SetActive(true);
                            effcheck.isActive = true;
                            effcheck.isAtkFlag = false;
                        }
                    }
                } else if (effcheck.kind == EffKind.Hit) {
                    if (effcheck.isHitFlag && effcheck.effDelay > 0) {
                        effcheck.effDelay -= Time.deltaTime;
                        if (effcheck.effDelay <= 0) {
                            effcheck.effDelay = 0.0f;
                            //----------
                            effcontain.effectObj.SetActive(true);
                            effcheck.isActive = true;
                            effcheck.isHitFlag = false;
                        }
                    }
                } else if(effcheck.kind == EffKind.Assign) {
                    // Assign effects need no trigger and start counting as soon as they are armed.
                    if (effcheck.effDelay > 0) {
                        effcheck.effDelay -= Time.deltaTime;
                        if (effcheck.effDelay <= 0) {
                            effcheck.effDelay = 0.0f;
                            //----------
                            effcontain.effectObj.SetActive(true);
                            effcheck.isActive = true;
                            effcheck.isHitFlag = false;
                        }
                    }
                } else {
                    // none.
                }

                // Runs in the same pass that activated the effect. With a 0.016 s frame, a
                // playTime of 0 (stored as 0.01) hides the effect again in that pass.
                if (effcheck.isActive && effcheck.play > 0) {
                    effcheck.play -= Time.deltaTime;
                    if (effcheck.play <= 0) {
                        effcheck.play = 0.0f;
                        //----------
                        effcontain.effectObj.SetActive(false);
                        effcheck.isActive = false;
                        effcheck.isPlay = false;
                    }
                }
            }
        }

        //---------------
        m_isAtkTrigger = false;
        m_isHitTrigger = false;
    }

    //-------------
    public List<EffectContain> m_EffectList = new List<EffectContain>();
    private List<EffectCheck> m_EffectCheckList = new List<EffectCheck>();
    
    //----------------
    public void ResetHitFlag() {
        // Drops latched flags so that a trigger left from an earlier action cannot start the next
        // action's delays early. Callers run this before arming new effects.
        for (var i = 0; i < m_EffectList.Count; i++) {
            var effcheck = m_EffectCheckList[i];
            // 前提是判定不可以case by case成立.
            if (effcheck.isAtkFlag) effcheck.isAtkFlag = false;
            if (effcheck.isHitFlag) effcheck.isHitFlag = false;
        }
    }

    /// <summary>
    /// Replaces effectObj on the passed container with a hidden clone. It then appends the
    /// container and a disarmed record at matching indices.
    /// </summary>
    public void LoadEfffect(EffectContain effcontain) {
        m_LoadCount += 1; 

        var effcheck = new EffectCheck();

        effcheck.effDelay = 0.0f;
        effcheck.play = 0.0f;

        effcheck.isActive = false;
        effcheck.kind = EffKind.None;


        effcontain.effectObj = Instantiate(effcontain.effectObj) as GameObject;
        effcontain.effectObj.transform.parent = m_EffectPool.transform;
        effcontain.effectObj.SetActive(false);

        m_EffectList.Add(effcontain);
        m_EffectCheckList.Add(effcheck);        
        m_LoadCompleteCount += 1;        
    }
    public bool IsLoadComplate() {
        if (m_LoadCompleteCount == m_LoadCount) return true;
        return false;
    }

    /// <summary>
    /// Destroys every clone and empties both lists together, keeping them parallel. The pool object
    /// itself stays.
    /// </summary>
    public void ReleaseAllEffecct() {
        m_LoadCount = 0;
        m_LoadCompleteCount = 0;
        foreach (var effcontain in m_EffectList) {
            Destroy(effcontain.effectObj);
        }
        m_EffectList.Clear();
        m_EffectCheckList.Clear();
    }

    /// <summary>
    /// The kind's numeric value, 0 through 3, is used directly as a list index, so the in/out
    /// effects must be the first entries loaded. Any other value is ignored. The record is switched
    /// to Assign so it starts without a trigger.
    /// </summary>
    public void PlayEffectInOut(EffKind kind, Vector3 pos) {
        var kindnum = (int)kind;
        if(kindnum>= 0 && kindnum <= 3) {
            m_EffectCheckList[kindnum].effDelay = m_EffectList[kindnum].delayTime + 0.01f;
            m_EffectCheckList[kindnum].play = m_EffectList[kindnum].playTime + 0.01f;
            m_EffectCheckList[kindnum].kind = EffKind.Assign;
            m_EffectCheckList[kindnum].isActive = false;
            m_EffectCheckList[kindnum].isPlay = true;
            m_EffectList[kindnum].effectObj.transform.position = pos;
            // The stored position is an offset added to the given world position.
            m_EffectList[kindnum].effectObj.transform.position += m_EffectList[kindnum].position;
        }
    }
    /// <summary>
    /// Finds the record with IndexOf, so eff must be a container passed to LoadEfffect; otherwise
    /// the index is -1 and nothing happens. Arming resets isActive and restarts both countdowns.
    /// </summary>
    public void PlayEffectAnimation(EffectContain eff, EffKind kind, Vector3 pos) {
        var index = m_EffectList.IndexOf(eff);
        if (index > -1) {
            // Local-value > Global-value.
            m_EffectCheckList[index].effDelay = eff.delayTime + 0.01f; 
            m_EffectCheckList[index].play = eff.playTime + 0.01f;
            m_EffectCheckList[index].kind = kind;
            m_EffectCheckList[index].isActive = false;
            m_EffectCheckList[index].isPlay = true;
            eff.effectObj.transform.localScale = eff.scale;
            eff.effectObj.transform.position = pos;
            eff.effectObj.transform.position += eff.position;
        }
    }
}
