/*
 * Holds serialized references to the product and present preview window prefabs for other code to
 * read.
 */
using UnityEngine;

public class PageCollection : MonoBehaviour
{
    //*用來保存UIProductPreviewWindow主打Prefab，唯一方法
    public UIProductPreviewWindow uIProductPreviewWindowPrefab;
    //*用來保存UIPresentPreviewWindow主打Prefab，唯一方法
    public UIPresentPreviewWindow uIPresentPreviewWindowPrefab;

}
