/*
 * Spawns a prefab as a child effect and replays it whenever the component is enabled; Awake
 * disables it, so something else must enable it. With onceEffect, the effect plays once and is
 * destroyed on disable; otherwise it is kept and its particles are stopped.
 */
using UnityEngine;

public class EffectComponent : MonoBehaviour {
    public bool onceEffect = true;

    public GameObject effectPrefab;

    private GameObject _effectCache;
    private GameObject _effect {
        get {
            if (_effectCache == null && effectPrefab != null) {
                _effectCache = GameObject.Instantiate(effectPrefab);
                _effectCache.transform.SetParent(this.transform);
            }

            // Clearing the prefab means a destroyed once-effect is never re-created on a later
            // enable.
            if (onceEffect) {
                effectPrefab = null;
            }

            return _effectCache;
        }
    }

    private void Awake()
    {
        enabled = false;
    }

    private void OnEnable()
    {
        if (_effect != null) {
            // Toggling off then on restarts the effect even if it was already active.
            _effect.SetActive(false);
            _effect.SetActive(true);
            _effect.transform.localPosition = Vector3.zero;
            _effect.transform.rotation = Quaternion.identity;
        }
    }

    private void OnDisable() {
        if (_effectCache != null) {
            if (onceEffect) {
                Destroy(_effectCache);
                _effectCache = null;
            } else {
                var effects = _effectCache.GetComponentsInChildren<ParticleSystem>();
                foreach (var item in effects) {
                    item.Stop();
                }
            }
        }
    }

    private void OnDestroy() {
        Destroy(_effectCache);
        _effectCache = null;
        effectPrefab = null;
    }
}
