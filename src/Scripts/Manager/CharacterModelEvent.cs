/*
 * Each handler first finds which model slot fired it by walking up from this transform to the
 * nearest ancestor listed in ModelManager.m_CharacterModelList. It then works on that slot's
 * CheckPoint. When no ancestor matches, the key is -1 and the handler does nothing.
 */
using UnityEngine;

/// <summary>
/// キャラモデルのアニメーションイベント受け側: 攻撃・命中・退場のタイミングを ModelManager に立て、
/// 命中時に相手の未処理ダメージ (m_NeedSubHealthAry) を HP から引く
/// </summary>
public class CharacterModelEvent : MonoBehaviour
{
    public void SetAtkFlag()
    {
        CheckPoint point = GetCheckPoint(out int key);
        if (point != null)
        {
            point.isAtkFlag = true;
        }
    }

    public void SetHitFlag()
    {
        CheckPoint point = GetCheckPoint(out int key);
        if (point == null)
        {
            return;
        }
        point.isHitFlag = true;

        // 攻撃側 (0-4: プレイヤー, 5-9: 敵) の相手に、その枠のダメージを与える
        StageData stageData = MonoSingleton<StageManager>.Instance.m_StageData;
        PlayerCharacter target = key < 5 ? stageData.GetEnemy() : stageData.GetPlayer();
        // For example, key 7 is enemy slot 2, so the player loses m_NeedSubHealthAry[2]. Key 2
        // hits the enemy's slot 2 instead.
        int index = key % 5;
        target.m_CurrentHealthPoint -= target.m_NeedSubHealthAry[index];
        // Clearing the entry stops a second hit event for the same slot from subtracting again.
        // With HP 30 and 45 pending, HP ends at 0 through the clamp below.
        target.m_NeedSubHealthAry[index] = 0;
        if (target.m_CurrentHealthPoint < 0)
        {
            target.m_CurrentHealthPoint = 0;
        }
    }

    public void SetExitFlag()
    {
        CheckPoint point = GetCheckPoint(out int key);
        if (point != null)
        {
            point.isExitFlag = true;
        }
    }

    CheckPoint GetCheckPoint(out int key)
    {
        ModelManager modelManager = MonoSingleton<ModelManager>.Instance;
        for (Transform t = transform; t != null; t = t.parent)
        {
            foreach (var model in modelManager.m_CharacterModelList)
            {
                if (model.Value.transform == t)
                {
                    key = model.Key;
                    return modelManager.m_RoleCheckList[key];
                }
            }
        }
        key = -1;
        return null;
    }
}
