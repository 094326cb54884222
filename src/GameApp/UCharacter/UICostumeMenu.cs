/*
 * Fills a grid with one costume button per owned role in the same role family as the given hero,
 * and passes a clicked button's record to the optional callback. Disabling clears the callback and
 * destroys the grid's children, so Initial must run again after the menu is re-enabled.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UICostumeMenu : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Action<UserRole> changeHeroAction;

    [Header("Editor Ref.")]
    public RectTransform custumeBtnGrid;
    public UICostumeButton costumeBtnPrefab;

    public void Initial(UserRole _heroUserData, Action<UserRole> _changeHeroAction = null)
    {
        changeHeroAction = _changeHeroAction;

        // Integer division groups codes by hundreds: 1203 / 100 = 12 matches 1201 but not 1301.
        var costumeList = MonoSingleton<Player>.Instance.m_RemoteData.user_role.Where(x => x.role_code / 100 == _heroUserData.role_code / 100);
        foreach (var costumeData in costumeList)
        {
            var newCostumeBtn = Instantiate(costumeBtnPrefab);

            newCostumeBtn.transform.SetParent(custumeBtnGrid);
            newCostumeBtn.transform.localPosition = Vector3.zero;
            newCostumeBtn.transform.localScale = Vector3.one;

            newCostumeBtn.Initial(costumeData);
            // The lambda captures the button declared in this iteration and reads its record at
            // click time.
            newCostumeBtn.buttonComponent.onClick.AddListener(() => { ChangeHero(newCostumeBtn.heroData); });
        }
    }

    void OnDisable()
    {
        changeHeroAction = null;

        ReleaseButton();
    }

    void ChangeHero(UserRole _role)
    {
        // The callback is optional and is cleared on disable.
        if (changeHeroAction != null)
            changeHeroAction(_role);
    }

    void ReleaseButton()
    {
        // Removes every child of the grid, not only buttons created by Initial.
        foreach (Transform child in custumeBtnGrid)
        {
            Destroy(child.gameObject);
        }
    }
}
