/*
 * Keeps a character's buffs grouped by the timing that fires them. Each timing gets a BuffGroup
 * with its own child GameObject, and each buff is a component on a node named after its skill ID.
 * AddBuff creates groups and buffs on demand, and merges later settings for an existing skill ID
 * into that buff. Trigger runs only the matching group, then sends AttackEnd, AttackMiss and
 * RoundEnd to every group.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    /// <summary>
    /// Groups are created only by AddBuff and never removed in this class.
    /// </summary>
    private Dictionary<SkillActiveTiming, BuffGroup> _buffGroups = new Dictionary<SkillActiveTiming, BuffGroup>();

    /// <summary>擁有者</summary>
    private PlayerCharacter _playerCache;
    /// <summary>
    /// Looked up with GetComponentInParent on first read. Unity's null check also treats a
    /// destroyed character as null and repeats the lookup. Existing groups keep the value they were
    /// created with.
    /// </summary>
    public PlayerCharacter player
    {
        get
        {
            if (_playerCache == null)
            {
                _playerCache = gameObject.GetComponentInParent<PlayerCharacter>();
            }
            return _playerCache;
        }
        set
        {
            _playerCache = value;
        }
    }

    /// <summary>
    /// If the timing's group already holds a buff for the setting's skill ID, that buff receives
    /// the setting and is returned whatever its type, so BuffType only matters on creation.
    /// </summary>
    public BuffBase AddBuff<BuffType>(SkillActiveTiming timing, SkillBase.Setting setting) where BuffType : BuffBase
    {
        BuffGroup group = null;
        _buffGroups.TryGetValue(timing, out group);
        if (group == null)
        {
            group = new BuffGroup(timing.ToString(), this.gameObject.transform, this.player, this);
            _buffGroups.Add(timing, group);
        }
        return group.Add<BuffType>(setting);
    }

    public void RemoveBuff(SkillBase skill)
    {
        foreach (var group in _buffGroups.Values)
        {
            group.Remove(skill);
        }
    }

    public void RemoveBuff(SkillID skillID)
    {
        foreach (var group in _buffGroups.Values)
        {
            group.Remove(skillID);
        }
    }

    /// <summary>
    /// The matching group's buffs run Trigger first. The AttackEnd, AttackMiss and RoundEnd hooks
    /// then reach every group, whatever timing the group was made for.
    /// </summary>
    public void Trigger(SkillActiveTiming timing, SkillBase.CheckSkillData data)
    {
        BuffGroup group = null;
        _buffGroups.TryGetValue(timing, out group);
        if(group!= null)
            group.Trigger(data);

        foreach (var kv in _buffGroups)
        {
            switch (timing)
            {
                case SkillActiveTiming.AttackEnd:
                    kv.Value.AttackEnd();
                    break;
                case SkillActiveTiming.AttackMiss:
                    kv.Value.AttackMiss();
                    break;
                case SkillActiveTiming.RoundEnd:
                    kv.Value.RoundEnd();
                    break;
            }
        }
    }

    /// <summary>
    /// Groups adjust the same dmg one after another, and each group sees the value the previous one
    /// left.
    /// </summary>
    public void AdjustDmg(SkillID id, ref int dmg)
    {
        foreach (var group in _buffGroups.Values)
        {
            group.AdjustDmg(id,ref dmg);
        }
    }

    /// <summary>
    /// False once any group reports false; true when there are no groups.
    /// </summary>
    public bool isHit
    {
        get
        {
            foreach (var group in _buffGroups.Values)
            {
                if (!group.isHit)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// True when any enabled Revive buff in any group lists at least one trigger character.
    /// </summary>
    public bool isReliveTriggered
    {
        get
        {
            var triggerCharacters = new List<Character>();
            foreach (var group in _buffGroups.Values)
            {
                var buff = group.GetBuff(SkillID.Revive);
                if (buff != null && buff.enabled)
                {
                    foreach (var character in buff.triggerCharacters)
                    {
                        if (!triggerCharacters.Contains(character))
                        {
                            triggerCharacters.Add(character);
                        }
                    }
                }
            }
            return triggerCharacters.Count > 0;
        }
    }

    private class BuffGroup
    {
        private BuffManager _buffManager;
        private PlayerCharacter _playerCache;
        private GameObject _root;
        /// <summary>
        /// At most one buff per skill ID within a timing.
        /// </summary>
        private Dictionary<SkillID, BuffBase> _buffs = new Dictionary<SkillID, BuffBase>();

        public BuffGroup(string name, Transform parent, PlayerCharacter player, BuffManager manager)
        {
            _playerCache = player;
            _root = new GameObject(name);
            _root.transform.SetParent(parent);
            _buffManager = manager;
        }

        public BuffBase Add<BuffType>(SkillBase.Setting setting) where BuffType : BuffBase
        {
            if (setting == null)
                return null;

            BuffBase buff = null;
            _buffs.TryGetValue(setting.skill.m_ID, out buff);

            if (buff == null)
            {
                GameObject node = new GameObject(setting.skill.m_ID.ToString());
                node.transform.SetParent(_root.transform);
                buff = node.AddComponent<BuffType>();
                // When the buff raises eventDestroy, Remove first clears its skills, then
                // DestroyBuff destroys the component and drops the entry.
                buff.eventDestroy += Remove;
                buff.eventDestroy += DestroyBuff;
                // Init runs before the first AddSetting, so the buff already has its owner and
                // manager when settings arrive.
                buff.Init(_playerCache, _buffManager);
                _buffs.Add(setting.skill.m_ID, buff);
            }
            buff.AddSetting(setting);
            return buff;
        }

        public void DestroyBuff(SkillID id)
        {
            if (!_buffs.ContainsKey(id))
                return;
            Destroy(_buffs[id]);
            _buffs.Remove(id);
        }

        /// <summary>
        /// Clears the buff's skills but keeps its entry; only DestroyBuff removes entries.
        /// </summary>
        public void Remove(SkillID id)
        {
            if (_buffs.ContainsKey(id))
            {
                _buffs[id].ClearAllSkill();
            }
        }

        public void Remove(SkillBase skill)
        {
            foreach (var buff in _buffs.Values)
            {
                buff.RemoveSetting(skill);
            }
        }

        public void Trigger(SkillBase.CheckSkillData data)
        {
            // Iterates a copy so that entries removed during the loop, such as through
            // DestroyBuff, don't break the enumeration. The hooks below copy for the same reason.
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.Trigger(data);
            }
        }

        public void RoundEnd()
        {
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.RoundEnd();
            }
        }

        public void AttackEnd()
        {
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.AttackEnd();
            }
        }

        public void AttackMiss()
        {
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.AttackMiss();
            }
        }

        public void AdjustDmg(SkillID id ,ref int dmg)
        {
            foreach (var buff in _buffs.Values.ToArray())
            {
                buff.AdjustDmg(id,ref dmg);
            }
        }

        public bool isHit
        {
            get
            {
                foreach (var buff in _buffs.Values.ToArray())
                {
                    if (!buff.isHit)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public BuffBase GetBuff(SkillID id)
        {
            if (!_buffs.ContainsKey(id))
                return null;
            return _buffs[id];
        }

        /// <summary>
        /// Builds a new list on each read, holding the enabled buffs that implement
        /// Character.ISealState.
        /// </summary>
        public List<Character.ISealState> sealTyprBuffs
        {
            get
            {
                var temp = new List<Character.ISealState>();
                foreach (var kv in _buffs)
                {
                    if (kv.Value is Character.ISealState && kv.Value.enabled)
                        temp.Add(kv.Value as Character.ISealState);
                }
                return temp;
            }
        }

    }
}
