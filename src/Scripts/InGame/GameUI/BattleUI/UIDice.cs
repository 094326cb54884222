/*
 * Holds one dice object as a child of this GameObject.
 */
using UnityEngine;

public class UIDice : MonoBehaviour
{
    [SerializeField]
    GameObject _diceCache;

    public GameObject dice
    {
        get { return _diceCache; }
        // Assigning the same object does nothing; the old dice is deactivated, not destroyed, and
        // the new one is parented here with reset local transform but not activated.
        set
        {
            if (_diceCache == value)
                return;

            if (_diceCache != null)
            {
                _diceCache.SetActive(false);
            }

            _diceCache = value;

            if (_diceCache == null)
                return;

            _diceCache.transform.SetParent(this.gameObject.transform);
            _diceCache.transform.localPosition = Vector3.zero;
            _diceCache.transform.localRotation = Quaternion.identity;
            _diceCache.transform.localScale = Vector3.one;
        }
    }
}
