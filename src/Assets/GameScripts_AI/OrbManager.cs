/*
 * Builds and manages a set of orb GameObjects parented under this object. CreateOrbs or
 * CreateBonusOrbs instantiates prefabs into m_OrbObj, then CollectOrbs reads each one's OrbSE into
 * m_OrbAry and gives it an m_OrbID equal to its array index. The remaining methods work on
 * m_OrbAry as a whole: they stack orbs above this transform or shuffle them into a 4x4 bonus grid,
 * change their covered or disabled state, count states, and swap the center mesh between gray and
 * color. Since m_OrbAry is filled by CollectOrbs unless it is assigned from outside, a create call
 * has to come before most other methods. OrbChangeMesh and ResetAllOrbs index m_OrbAry by orb ID,
 * so they depend on each ID equalling the orb's array position.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbManager : MonoBehaviour
{
    /// <summary>
    /// The OrbSE components of the spawned orbs, in spawn order. CollectOrbs rebuilds this array,
    /// and every other method iterates or indexes it.
    /// </summary>
    public OrbSE[] m_OrbAry;
    private bool m_isCheckFlag;
    /// <summary>
    /// The instantiated orb GameObjects. CreateOrbs or CreateBonusOrbs fills it before CollectOrbs
    /// reads it. Its length also serves as the orb count in CheckEnableOrbCount and
    /// OrbsAllChangeMesh.
    /// </summary>
    private GameObject[] m_OrbObj;

    //此為伺服器版本戰球用
    private List<OrbSE> m_CheckList = new List<OrbSE>();

    /// <summary>
    /// Ensures every orb carries a ClassType component, reusing one already on the orb's own
    /// GameObject before adding a new one. The returned list is in m_OrbAry order, so element k
    /// belongs to m_OrbAry[k].
    /// </summary>
    public List<ClassType> AddComponentToOrbs<ClassType>() where ClassType : MonoBehaviour
    {
        List<ClassType> normalAlophyScript = new List<ClassType>();//球體控制類別
        ClassType classScript = null;
        foreach (OrbSE orb in m_OrbAry)
        {
            classScript = orb.gameObject.GetComponent<ClassType>();

            if (classScript == null)
                classScript = orb.gameObject.AddComponent<ClassType>();

            normalAlophyScript.Add(classScript);
        }
        return normalAlophyScript;
    }

    /// <summary>
    /// Uses GetComponentInChildren, which also searches the orb's own object and its children. It
    /// can therefore toggle a component that AddComponentToOrbs and RemoveComponentOnOrbs, which
    /// look only at the orb's own object, would not see. Orbs that have no such component are
    /// skipped.
    /// </summary>
    public void EnableComponentOnOrbs<ClassType>(bool enable) where ClassType : MonoBehaviour
    {
        ClassType classScript = null;
        foreach (OrbSE orb in m_OrbAry)
        {
            classScript = orb.gameObject.GetComponentInChildren<ClassType>();

            if (classScript != null)
                classScript.enabled = enable;
        }
    }

    /// <summary>
    /// Only the orb's own GameObject is searched, matching where AddComponentToOrbs puts
    /// components.
    /// </summary>
    public void RemoveComponentOnOrbs<ClassType>() where ClassType : MonoBehaviour
    {
        ClassType classScript = null;
        foreach (OrbSE orb in m_OrbAry)
        {
            classScript = orb.gameObject.GetComponent<ClassType>();

            if (classScript != null)
            {
                // Unity destroys a component only at the end of the frame, so it is disabled first
                // to stop its Update and similar callbacks from running in the meantime.
                classScript.enabled = false;
                Destroy(classScript);
            }
        }
    }
    //玩家球的收集和添加prefabs的功能
    public void CollectOrbs()
    {

        // Rebuilt from scratch on every call, so the array always matches the current contents of
        // m_OrbObj. m_OrbObj must already be filled, and each of its objects must carry an OrbSE.
        m_OrbAry = new OrbSE[m_OrbObj.Length];
        for (int n = 0; n < m_OrbObj.Length; n++)
        {
            m_OrbAry[n] = m_OrbObj[n].GetComponent<OrbSE>();
            // Parents each orb under this manager, which is why positions set later through
            // localPosition are relative to this object.
            m_OrbAry[n].transform.SetParent(transform);
            //strange Bug 用Index會不對應 
            m_OrbAry[n].m_OrbID = n;
            m_OrbAry[n].FreezePosition();
        }
    }

    public void CoverAllOrb()
    {
        foreach (OrbSE orb in m_OrbAry)
        {
            orb.SetCovered();
        }
    }

    /// <summary>
    /// Only orbs currently in the Discovered state are covered again; orbs in any other state keep
    /// their state.
    /// </summary>
    public void CoverOrbsForDisCoverd()
    {
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            if (m_OrbAry[n].CurrentState == OrbSE.OrbStateList.Discovered)
            {
                m_OrbAry[n].SetCovered();
            }
        }
    }

    /// <summary>
    /// Resets every orb to an upright covered state with gravity off. It assigns bonus IDs in pairs
    /// from the stage's bonus info and then scatters the orbs over a fixed 4x4 grid of 16 local
    /// positions, using a random, collision-free permutation.
    /// </summary>
    public void SetOrbBonusPosition()
    {
        // Marks which grid slots have been taken during the shuffle below; it is indexed by slot,
        // not by orb.
        bool[] m_CheckFlag = new bool[m_OrbAry.Length];
        int random = UnityEngine.Random.Range(0, m_OrbAry.Length);
        // Four x columns (-5, -1.65, 1.65, 5) by four z rows (3.9, 0.9, -2.1, -5.15), all at the
        // same local y. Slot k has column k % 4 and row k / 4, and the shuffle can only reach
        // slots below m_OrbAry.Length.
        Vector3[] m_PosList = { new Vector3(-5.0f, -19.83f, 3.9f), new Vector3(-1.65f, -19.83f, 3.9f), new Vector3(1.65f, -19.83f, 3.9f),new Vector3(5.0f, -19.83f, 3.9f),
                                new Vector3(-5.0f, -19.83f, 0.9f), new Vector3(-1.65f, -19.83f, 0.9f), new Vector3(1.65f, -19.83f, 0.9f),new Vector3(5.0f, -19.83f, 0.9f),
                                new Vector3(-5.0f, -19.83f, -2.1f), new Vector3(-1.65f, -19.83f, -2.1f), new Vector3(1.65f, -19.83f, -2.1f),new Vector3(5.0f, -19.83f, -2.1f),
                                new Vector3(-5.0f, -19.83f, -5.15f), new Vector3(-1.65f, -19.83f, -5.15f), new Vector3(1.65f, -19.83f, -5.15f),new Vector3(5.0f, -19.83f, -5.15f)};
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            m_CheckFlag[n] = false;
            m_OrbAry[n].gameObject.SetActive(true);
            m_OrbAry[n].m_CaseTransForm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_OrbAry[n].gameObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
            // SetResetCovered and CloseGravity run after scale and rotation are reset, so every
            // orb begins the bonus layout from the same pose.
            m_OrbAry[n].SetResetCovered();
            m_OrbAry[n].CloseGravity();
        }
        // Uses the last two digits of the current stage number as a 1-based stage position. For
        // example, "1203" gives 3, which selects StageList[2] below.
        int tempStageNo = int.Parse(Player.Instance.m_CurrentPlayingStage) % 100;
        StageData tempStage = StageManager.Instance.m_StageData;
        var tempSetting = tempStage.GetStageSetting();
        StageBonus tempPlayBonus = tempSetting.StageList[tempStageNo - 1].PlayBonus;

        // Bonus entry i owns the orb pair at indices 2i and 2i+1, the same pairing CreateBonusOrbs
        // uses when it spawns two orbs per bonus. With eight entries this covers orbs 0 to 15.
        for (int i = 0; i < tempStage.m_GetBonusInfo.Length; i++)
        {

            m_OrbAry[i * 2].m_BonusID = i;
            m_OrbAry[i * 2 + 1].m_BonusID = i;
            // Both orbs of a Dead bonus get ID -1 in place of the bonus index.
            if (tempStage.m_GetBonusInfo[i].type == BonusType.Dead)
            {
                m_OrbAry[i * 2].m_BonusID = -1;
                m_OrbAry[i * 2 + 1].m_BonusID = -1;
            }

        }

        // For each orb, picks a random start slot and probes forward with wrap-around until a free
        // slot is found, so every orb ends up in a distinct slot. For example, with 16 orbs and
        // slots 3 and 4 taken, a roll of 3 goes to 4 and then lands in 5.
        for (int n = 0; n < m_OrbAry.Length; n++)
        {

            random = UnityEngine.Random.Range(0, m_OrbAry.Length);
            if (random < 0 || random >= m_OrbAry.Length)
                random = 0;
            // The inner loop is bounded by the orb count. Since orb n runs while only n slots are
            // taken, a free slot is always found before the loop ends.
            for (int i = 0; i < m_OrbAry.Length; i++)
            {
                if (m_CheckFlag[random] == false)
                {
                    m_CheckFlag[random] = true;
                    m_OrbAry[n].gameObject.transform.localPosition = m_PosList[random];

                    break;
                }
                else
                {
                    random++;
                    if (random >= m_OrbAry.Length)
                        random = 0;
                }
            }
        }
    }

    /// <summary>
    /// Sets orbs up for a tutorial-style layout. Every orb is activated, unfrozen and rescaled.
    /// Then Length/4 orbs at even indices starting from 2 are flipped, and all orbs are stacked
    /// vertically above this transform.
    /// </summary>
    public void TeachOrbReset()
    {
        int count = 0;
        // The number of orbs flipped. With 16 orbs it is 4, so orbs 2, 4, 6 and 8 are flipped.
        int maxCount = m_OrbAry.Length / 4;
        int index = 2;
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            m_OrbAry[n].gameObject.SetActive(true);
            m_OrbAry[n].UnFreezePosition();
            m_OrbAry[n].m_CaseTransForm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            if (count < maxCount)
            {
                count++;
                m_OrbAry[index].gameObject.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
                // Steps over one orb each time and wraps with modulo so the index stays inside the
                // array even for small counts.
                index = (index + 2) % m_OrbAry.Length;
            }
            else
            {
                break;
            }
        }

        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            // Stacks the orbs in array order at 0.35 spacing. For example, orb 3 sits 1.05 above
            // this object's world position.
            m_OrbAry[n].gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + (0.35f * n), transform.position.z);
        }
    }
    
    /// <summary>
    /// Drops every orb back into a stack above this transform in a random order. Each orb gets a
    /// distinct height slot, a small random horizontal offset, a heavier rigidbody and an initial
    /// downward speed.
    /// </summary>
    public void ResetOrbPostion()
    {
        int random = UnityEngine.Random.Range(0, m_OrbAry.Length);
        bool[] m_CheckFlag = new bool[m_OrbAry.Length];
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            m_OrbAry[n].gameObject.SetActive(true);
            m_CheckFlag[n] = false;
            m_OrbAry[n].UnFreezePosition();
            m_OrbAry[n].m_CaseTransForm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            // Sets a world rotation of 180 degrees around z on every orb, whatever its previous
            // pose.
            m_OrbAry[n].gameObject.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
            if (m_OrbAry[n].m_Rigidbody)
            {
                // Sets a heavy mass on every orb that has a rigidbody before it falls; orbs
                // without a rigidbody are skipped.
                m_OrbAry[n].m_Rigidbody.mass = 300.0f;
            }
        }
        // The same free-slot probing as in SetOrbBonusPosition, but here the slot chooses the
        // height (0.35 per slot) in place of a grid cell.
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            random = UnityEngine.Random.Range(0, m_OrbAry.Length);
            if (random < 0 || random >= m_OrbAry.Length)
                random = 0;
            for (int i = 0; i < m_OrbAry.Length; i++)
            {
                if (m_CheckFlag[random] == false)
                {
                    m_CheckFlag[random] = true;

                    // The x and z offsets fall between -0.25 and +0.25 around this object's
                    // position. For example, slot 4 with rolls of 0.1 and 0.4 gives (x-0.15,
                    // y+1.4, z+0.15).
                    m_OrbAry[n].gameObject.transform.position = new Vector3(transform.position.x - 0.25f + UnityEngine.Random.Range(0.0f, 0.5f), transform.position.y + (0.35f * random),
                                                        transform.position.z - 0.25f + UnityEngine.Random.Range(0.0f, 0.5f));

                    break;
                }
                else
                {
                    random++;
                    if (random >= m_OrbAry.Length)
                        random = 0;
                }
            }
        }
        // Runs only after all orbs are placed. It gives each rigidbody a downward velocity of 7.5
        // and lowers every orb by 1, so slot 4 in the example above ends 0.4 above this object.
        for (int n = 0; n < m_OrbAry.Length; n++)
        {
            if (m_OrbAry[n].m_Rigidbody)
            {
                m_OrbAry[n].m_Rigidbody.velocity = Vector3.down * 7.5f;
            }
            m_OrbAry[n].gameObject.transform.position = new Vector3(
                                                            m_OrbAry[n].gameObject.transform.position.x,
                                                            m_OrbAry[n].gameObject.transform.position.y - 1.0f,
                                                            m_OrbAry[n].gameObject.transform.position.z);
        }
    }

    /// <summary>
    /// A deterministic stack with no randomness: each orb is placed by its m_OrbID at 0.25 spacing
    /// directly above this object. For example, ID 5 goes to y+1.25.
    /// </summary>
    public void ClientResetOrbPosition()
    {
        foreach (OrbSE orb in m_OrbAry)
        {
            int o = orb.m_OrbID;
            orb.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f * o, transform.position.z);
        }
    }

    /// <summary>
    /// The local flag is set when any orb reports movement, and the method returns its negation. It
    /// therefore returns true only if no orb is moving, and also returns true for an empty array.
    /// </summary>
    public bool IsAllOrbStop()
    {
        bool isAllStop = false;
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].IsOrbMoving())
            {
                isAllStop = true;
            }
        }
        return !isAllStop;
    }

    /// <summary>
    /// Resets the landmine skill on both sides first. It then disables every orb that is not yet
    /// disabled, one after another, staggered from left to right by local x.
    /// </summary>
    public void ResetAllOrbs()
    {
        MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().ResetLandmineSkill();
        MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().ResetLandmineSkill();
        Dictionary<int, float> m_RankDic = new Dictionary<int, float>();
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].CurrentState != OrbSE.OrbStateList.Disabled)
            {
                // Keys are orb IDs, which are unique because CollectOrbs numbers them, so Add
                // cannot hit a duplicate key here.
                m_RankDic.Add(m_OrbAry[i].m_OrbID, m_OrbAry[i].transform.localPosition.x);
            }

        }

        //User Comparer 版需要先 將 Dictionary 做 Value 排序
        List<KeyValuePair<int, float>> myList = new List<KeyValuePair<int, float>>(m_RankDic);
        // Sorts by local x in ascending order, so the leftmost orb comes first.
        myList.Sort(delegate (KeyValuePair<int, float> s1, KeyValuePair<int, float> s2) {
            return s1.Value.CompareTo(s2.Value);
        });

        // The dictionary is refilled from the sorted list so that the loop below visits orbs in
        // the order they were re-added.
        m_RankDic.Clear();
        foreach (KeyValuePair<int, float> o in myList)
        {
            m_RankDic.Add(o.Key, o.Value);
        }

        float seTime = 0.00f;
        // Each orb gets a delay 0.02 larger than the one before it: the first gets 0.02, the
        // second 0.04 and so on. The key is used directly as an array index because orb IDs equal
        // array positions.
        foreach (KeyValuePair<int, float> s in m_RankDic)
        {
            seTime += 0.02f;
            m_OrbAry[s.Key].OrbResetDisable(seTime);
        }
    }

    //因為一按下reset按鈕時，有可能球還在獲得特效，會有拉扯問題
    public void FreezeAllOrbPos()
    {
        foreach (OrbSE orb in m_OrbAry)
        {
            orb.FreezePosition();
        }
    }

    /// <summary>
    /// Undoes FreezeAllOrbPos by calling UnFreezePosition on every orb.
    /// </summary>
    public void UnFreezeAllOrbPos()
    {
        foreach (OrbSE orb in m_OrbAry)
        {
            orb.UnFreezePosition();
        }
    }

    /// <summary>
    /// 檢查場上是否剩下已經消除的球
    /// </summary>
    /// <returns></returns>
    public bool IsAllOrbDisabled()
    {
        // Returns false at the first orb that is not Disabled. With no orbs at all it returns
        // true.
        foreach (OrbSE orb in m_OrbAry)
        {
            if (orb.CurrentState != OrbSE.OrbStateList.Disabled)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Calls SetDisabled only on orbs that are not already disabled, so that call never runs twice
    /// on the same orb. It then forces the state to Disabled on every orb, whatever SetDisabled
    /// left it as.
    /// </summary>
    public void SetAllOrbsDisable()
    {
        for (int a = 0; a < m_OrbAry.Length; a++)
        {
            if (m_OrbAry[a].CurrentState != OrbSE.OrbStateList.Disabled)
            {
                m_OrbAry[a].SetDisabled();
            }
            m_OrbAry[a].CurrentState = OrbSE.OrbStateList.Disabled;
        }
    }

    /// <summary>
    /// Counts orbs whose state is exactly Covered; orbs in any other state are not counted.
    /// </summary>
    public int CheckCoverdOrbCount()
    {
        int amount = 0;
        foreach (OrbSE orb in m_OrbAry)
        {
            if (orb.CurrentState == OrbSE.OrbStateList.Covered)
            {
                ++amount;
            }
        }
        return amount;
    }

    /// <summary>
    /// Starts from the number of spawned objects in m_OrbObj and subtracts the disabled orbs in
    /// m_OrbAry. This depends on both arrays having the same length, which CollectOrbs ensures.
    /// </summary>
    public int CheckEnableOrbCount()
    {
        int enableCount = m_OrbObj.Length;
        foreach (OrbSE orb in m_OrbAry)
        {
            if (orb.CurrentState == OrbSE.OrbStateList.Disabled)
            {
                --enableCount;
            }
        }
        return enableCount;
    }

    /// <summary>
    /// Clears the AI's saved orbs before resetting, then returns every orb to the covered state
    /// with gravity off.
    /// </summary>
    public void AllOrbSetResetCovered()
    {
        MonoSingleton<StageManager>.Instance.m_AIProcess.ClearSaveOrb();
        foreach (OrbSE orbObj in m_OrbAry)
        {
            orbObj.SetResetCovered();
            orbObj.CloseGravity();
        }
    }

    // 戰鬥中生Bonus球
    public void CreateBonusOrbs()
    {
        int index = 0;
        // Always allocates 16 slots. Each supported bonus entry fills two, and whatever is left
        // over is filled with skull orbs, so there is room for eight pairs at most.
        m_OrbObj = new GameObject[16];
        for (int i = 0; i < StageManager.Instance.m_StageData.m_GetBonusInfo.Length; i++)
        {

            CBonusStageInfo tempStage = StageManager.Instance.m_StageData.m_GetBonusInfo[i];
            if (tempStage.type == BonusType.MoneyBig)
            {


                // MoneyBig, Diamond and Item each spawn two copies of their prefab high above the
                // origin at (0, 20, 0). Entries of any other type spawn nothing here.
                m_OrbObj[index] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_GoldBig.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                index++;
                m_OrbObj[index] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_GoldBig.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                index++;
            }
            if (tempStage.type == BonusType.Diamond)
            {

                m_OrbObj[index] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Diamond.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                index++;
                m_OrbObj[index] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Diamond.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                index++;
            }
            if (tempStage.type == BonusType.Item)
            {
                // Takes five characters starting at index 1 of the content string and uses them as
                // the item prefab suffix. The content must be at least six characters long, or
                // Substring throws.
                string itemPath = tempStage.content.Substring(1, 5);
                GameObject item = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_" + itemPath) as GameObject;
                m_OrbObj[index] = GameObject.Instantiate(item, new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity);
                index++;
                m_OrbObj[index] = GameObject.Instantiate(item, new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity);
                index++;
            }

        }

        // Pads the remaining slots with skull orbs so that all 16 entries are set before
        // CollectOrbs reads them. For example, three bonus pairs fill slots 0 to 5, and slots 6 to
        // 15 become skulls.
        if (index < 16)
        {
            for (int i = index; i < 16; i++)
            {
                m_OrbObj[i] = (Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Skull.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject);
            }
        }
        // Turns the new objects into m_OrbAry and assigns their IDs, which makes the orbs usable
        // by the other methods.
        CollectOrbs();
    }

    /// <summary>
    /// Spawns the team's orbs. The array size comes from the amount value: the base set is two each
    /// of B, G, R and Y (8 orbs), and every color marked 2 in the enum name adds another pair. For
    /// example, B2_G1_R2_Y1 gives 12.
    /// </summary>
    public void CreateOrbs(OrbAmountList amount)
    {
        // Prefab paths are built from this team code as Prefab/Orb/{code}/{code}_{color}.prefab.
        string teamCode = IDConverter.GetStringID(Player.Instance.m_LocalData.m_CurrentTeam.bead_code);
        if (amount == OrbAmountList.B1_G1_R1_Y1)
        {
            m_OrbObj = new GameObject[8];
        }
        else if (amount == OrbAmountList.B2_G1_R1_Y1
            || amount == OrbAmountList.B1_G2_R1_Y1
            || amount == OrbAmountList.B1_G1_R2_Y1
            || amount == OrbAmountList.B1_G1_R1_Y2)
        {
            m_OrbObj = new GameObject[10];
        }
        else if (amount == OrbAmountList.B2_G2_R1_Y1
                || amount == OrbAmountList.B2_G1_R2_Y1
                || amount == OrbAmountList.B2_G1_R1_Y2
                || amount == OrbAmountList.B1_G2_R2_Y1
                || amount == OrbAmountList.B1_G2_R1_Y2
                || amount == OrbAmountList.B1_G1_R2_Y2)
        {
            m_OrbObj = new GameObject[12];
        }
        else if (amount == OrbAmountList.B2_G2_R2_Y1
                || amount == OrbAmountList.B1_G2_R2_Y2
                || amount == OrbAmountList.B2_G1_R2_Y2
                || amount == OrbAmountList.B2_G2_R1_Y2)
        {
            m_OrbObj = new GameObject[14];
        }
        else
        {
            m_OrbObj = new GameObject[16];
        }
        //新增InstantiateOrbs...

        //新增B球
        m_OrbObj[0] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[1] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;

        //新增G球
        m_OrbObj[2] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[3] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;

        //新增R球
        m_OrbObj[4] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[5] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;

        //新增Y球
        m_OrbObj[6] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[7] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        

        // Extra pairs go in slots 8 and up, in B, G, R, Y order for the colors marked 2. For
        // example, B1_G2_R1_Y2 puts G at 8-9 and Y at 10-11.
        switch (amount)
        {
            case OrbAmountList.B2_G1_R1_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G2_R1_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G1_R2_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G1_R1_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G2_R1_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G1_R2_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G1_R1_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G2_R2_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G2_R1_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G1_R2_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G2_R2_Y1:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B1_G2_R2_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G1_R2_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G2_R1_Y2:

                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;

            case OrbAmountList.B2_G2_R2_Y2:
                m_OrbObj[8] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[14] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[15] = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + teamCode + "/" + teamCode + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
        }
        // CollectOrbs has to run after every slot is filled, because it reads each slot's OrbSE.
        CollectOrbs();

    }

    /// <summary>
    /// Swaps one orb's center renderer material and mesh to those of its gray or color variant.
    /// Switching to gray is skipped for an orb that reports itself transparent, while switching
    /// back to color always happens. orbID is used directly as an index into m_OrbAry.
    /// </summary>
    public void OrbChangeMesh(int orbID, bool isGray)
    {
        if (isGray)
        {
            if (!m_OrbAry[orbID].IsTransparent())
            {
                m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[orbID].m_GrayMesh.GetComponent<MeshRenderer>().material;
                m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[orbID].m_GrayMesh.GetComponent<MeshFilter>().mesh;
            }
        }
        else
        {
            m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[orbID].m_ColorMesh.GetComponent<MeshRenderer>().material;
            m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[orbID].m_ColorMesh.GetComponent<MeshFilter>().mesh;
        }
    }

    public void OrbsAllChangeMesh(bool isGray)
    {
        // Iterates by the length of m_OrbObj but indexes m_OrbAry, which CollectOrbs keeps the
        // same length. Each orb gets the same gray or color rule as in OrbChangeMesh.
        for (int i = 0; i < m_OrbObj.Length; i++)
        {
            if (isGray)
            {
                if (!m_OrbAry[i].IsTransparent())
                {
                    m_OrbAry[i].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[i].m_GrayMesh.GetComponent<MeshRenderer>().material;
                    m_OrbAry[i].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[i].m_GrayMesh.GetComponent<MeshFilter>().mesh;
                }
            }
            else
            {
                m_OrbAry[i].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[i].m_ColorMesh.GetComponent<MeshRenderer>().material;
                m_OrbAry[i].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[i].m_ColorMesh.GetComponent<MeshFilter>().mesh;
            }

        }
    }

    /// <summary>
    ///  檢查球是不是真的載入了
    /// </summary>
    /// <returns></returns>
    public bool IsLoadOrbComplete()
    {
        // Returns true unconditionally; nothing about the orbs is inspected.
        return true;
    }

}
