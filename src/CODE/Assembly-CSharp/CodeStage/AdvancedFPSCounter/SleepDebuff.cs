/*
 * Puts one random owned character to sleep for each activating setting by sealing its actions. It
 * wakes that character when the skill deactivates or when the component is disabled. Each sleeper
 * is stored with an index one below its indexInRow. CheckStatus and ExecOnce compare that index
 * with the type of a matched orb pair, so they react when a sleeping character's orbs are matched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SleepDebuff : BuffBase, Character.ISealState {
    /// <summary>
    /// Seeded with the current UTC hour, so instances created within the same hour draw the same
    /// sequence.
    /// </summary>
    private System.Random _rand = new System.Random(System.DateTime.UtcNow.Hour);
    private List<Character> _sealList = new List<Character>();
    /// <summary>
    /// One sleeping character per setting; the key lets Deactive wake exactly the character that
    /// setting put to sleep.
    /// </summary>
    private Dictionary<SkillBase.Setting, Data> _sleepingActors = new Dictionary<SkillBase.Setting, Data>();

    public Character.SealState sealState() {
        return Character.SealState.Action;
    }

    public List<Character> listTarget() {
        var ret = new List<Character>();
        foreach (var item in _sleepingActors) {
            ret.Add(item.Value.actor);
        }

        return ret;
    }

    protected override void Active(SkillBase.Setting setting) {
        if (this._dataDict.Values.Contains(setting)
            || this._sleepingActors.ContainsKey(setting)) {
            return;
        }

        var list = new List<Data>();
        // Starts at 1, so the character in slot 0 is never a candidate; characters already asleep
        // are skipped too.
        for (var i = 1; i < _owner.m_OwnedCharacter.Length; i++) {
            var actor = _owner.m_OwnedCharacter[i];
            if (actor == null) {
                continue;
            }

            var sleeping = false;
            foreach (var item in _sleepingActors.Values) {
                if (item.actor == actor) {
                    sleeping = true;
                    break;
                }
            }

            if (!sleeping) {
                list.Add(new Data {
                    idx = actor.indexInRow - 1,
                    actor = actor
                });
            }
        }

        if (list.Count <= 0) {
            return;
        }

        var multiple = 100f / list.Count;
        // Maps a 0–99 roll to a candidate: with 4 candidates, multiple is 25 and a roll of 63
        // gives floor(2.52) = 2. The clamp keeps the index within the list.
        var index = Mathf.Clamp(Mathf.FloorToInt(_rand.Next(0, 100) / multiple), 0, list.Count() - 1);
        list[index].actor.SetSealStat(this, true);
        this._sleepingActors.Add(setting, list[index]);
        base.ShowMessage("SkillSleep", true);
        MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim((int)list[index].idx, "Buff039", _isPlayer);
    }

    private void OnDisable() {
        base.OnDisable();
        foreach (var item in this._sleepingActors.Values) {
            item.actor.SetSealStat(this, false);
            MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim((int)item.idx, "Out", _isPlayer);
        }
        this._sleepingActors.Clear();
    }

    protected override void Deactive(SkillBase skill) {
        if (!this._dataDict.ContainsKey(skill)) {
            return;
        }

        Data data = null;
        // Read before Remove so the character can still be woken; data stays null when that
        // setting put nobody to sleep.
        this._sleepingActors.TryGetValue(this._dataDict[skill], out data);

        this._sleepingActors.Remove(this._dataDict[skill]);
        if (data == null) {
            return;
        }

        data.actor.SetSealStat(this, false);
        MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.SetBuffAnim((int)data.idx, "Out", _isPlayer);
    }

    public override bool CheckStatus(SkillBase.CheckSkillData data) {
        // Reacts only when the first two orbs share a type and that type equals a sleeper's index.
        if (data == null || data.orbList.Count < 2 || data.orbList[0].OrbType != data.orbList[1].OrbType) {
            return false;
        }

        var type = (int)data.orbList[0].OrbType;
        foreach (Data item in _sleepingActors.Values) {
            if (item.idx == type) {
                return true;
            }
        }

        return false;
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data) {
        if (data.orbList.Count < 2 || data.orbList[0].OrbType != data.orbList[1].OrbType) {
            return;
        }

        var type = (int)data.orbList[0].OrbType;
        foreach (var item in _sleepingActors.Values) {
            if (item.idx == type) {
                if (this._effect(1) != null) {
                    this._effect(1).SetActive(false);
                    // The effect is moved to the second orb's position between the toggles, so it
                    // replays there.
                    this._effect(1).transform.position = data.orbList[1].transform.position;
                    this._effect(1).SetActive(true);
                }

                break;
            }
        }
    }

    public override bool IsCharacterSealed(Character actor) {
        foreach (var item in _sleepingActors.Values) {
            if (item.actor == actor) {
                return true;
            }
        }

        return false;
    }

    private class Data {
        public int idx;
        public Character actor;
    }
}
