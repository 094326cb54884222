/*
 * Two serializable data holders: CheckPoint keeps five boolean flags, all false by default, and
 * ChTeam keeps a list of GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CheckPoint
{
    public bool isInFlag = false;
    public bool isShowFlag = false;
    public bool isAtkFlag = false;
    public bool isHitFlag = false;
    public bool isExitFlag = false;
}

[System.Serializable]
public class ChTeam
{
    public List<GameObject> Contain = new List<GameObject>();
}
