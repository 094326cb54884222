/*
 * Loads a prefab under Resources that only holds a link, follows the link to the real prefab and
 * returns its component T, without instantiating anything.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Tool
{
    /// <summary>
    /// Resources 下的連結物件: 指向實際要生成的 prefab.
    /// </summary>
    public class ResourceLink : MonoBehaviour
    {
        public GameObject resource;

        public static T Load<T>(string _path) where T : Component
        {
            return Resources.Load<GameObject>(_path).GetComponent<ResourceLink>().resource.GetComponent<T>();
        }
    }
}
