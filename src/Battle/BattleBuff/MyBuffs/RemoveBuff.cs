/*
 * Plays a cleanse effect at the owner's model and clears the buff of every listed skill ID in all
 * timing groups through the manager. Then it shows the SkillCleanse message.
 */
using UnityEngine;

public class RemoveBuff : BuffBase
{
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        var effect = _effect(1);
        if (effect != null)
        {
            effect.SetActive(false);
            effect.transform.position = _modelCache.transform.position;
            effect.SetActive(true);
        }

        foreach (var id in _setting.skillIdList) 
        {
            _buffManager.RemoveBuff(id);
        }
        ShowMessage("SkillCleanse");
    }
}
