/*
 * Forwards every drop of a UIDragAndDrop item to the serialized PlantItem's Plant method.
 */
using UnityEngine;

/// <summary>
/// 可放置拖曳物件的區域 (牧場植株)
/// </summary>
public class DropDetect : MonoBehaviour
{
    [SerializeField]
    private PlantItem _plantItem;

    public void OnDrop(UIDragAndDrop dragItem)
    {
        _plantItem.Plant(dragItem);
    }
}
