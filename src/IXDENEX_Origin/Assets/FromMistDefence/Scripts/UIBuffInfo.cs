using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色資訊頁的突破能力圖示.
/// </summary>
public class UIBuffInfo : MonoBehaviour
{
    public Image iconImage;
    public Button buttonComponent;

    public void Initial(AbilitySetting _setting)
    {
        // The setting's id is cast to int to look up the icon in the DataTable singleton.
        iconImage.sprite = MonoSingleton<DataTable>.Instance.GetAdvancedSkillIcon((int)_setting.id);
    }

    /// <summary>
    /// 已達成的能力不透明, 未達成的半透明.
    /// </summary>
    public void DisTransparent(bool _value)
    {
        // Color is a struct, so the alpha is set on a copy and written back.
        Color color = iconImage.color;
        color.a = _value ? 1f : 0.5f;
        iconImage.color = color;
    }
}
