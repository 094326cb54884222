/*
 * Sends a share of the damage dealt to the owner back to the attacker after a 1.3 second delay. It
 * plays a reflect effect that is instantiated on first use under the owner's model.
 */
using UnityEngine;

public class DmgReflection : BuffBase {
    private GameObject _reflectEffectCache;

    private GameObject _reflectEffect
    {
        get
        {
            if (_setting == null)
                return null;
            if (_reflectEffectCache == null && _setting.effects[1] != null)
            {
                _reflectEffectCache = Instantiate(_setting.effects[1]);
                var chara = _reflectEffectCache.gameObject;
                chara.transform.SetParent(_modelCache.transform);
                chara.transform.position = Vector3.zero;
                chara.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
            }
            return _reflectEffectCache;
        }
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        Destroy(_reflectEffectCache);
        _reflectEffectCache = null;
    }

    private float _dmg;
    private PlayerCharacter _target;
    private void DelayAffect()
    {
        // Reads _dmg and _target as the latest ExecOnce left them. The result is clamped so the
        // attacker keeps at least 1 HP, and game over is checked afterwards.
        _target.m_CurrentHealthPoint = Mathf.Clamp(_target.m_CurrentHealthPoint - (int)_dmg, 1, int.MaxValue);
        if (_reflectEffectCache != null)
        {
            _reflectEffectCache.SetActive(false);
        }
        if (BattleStage.Instance != null)
            BattleStage.Instance.CheckGameOver();
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data.activePlayer == _owner)
            return;
        float value = 1;
        if(_setting.affectValues.Count > 0)
            value = Mathf.Clamp(_setting.affectValues[0], 0.1f, 1);

        _target = data.activePlayer;
        _reflectEffect.SetActive(false);
        _reflectEffect.SetActive(true);
        _dmg = Mathf.Clamp(value * data.Damage, 1, float.MaxValue);
        Invoke("DelayAffect", 1.3f);
    }
}
