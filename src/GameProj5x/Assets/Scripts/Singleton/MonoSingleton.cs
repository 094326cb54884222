/*
 * Gives each type T one shared instance. An existing scene object is reused first; otherwise a new
 * GameObject named after T is made and kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// 單例 MonoBehaviour: 先找場景中已有的, 沒有就新建一個同名物件掛上, 切換場景不刪除.
/// 程式結束中回傳 null.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;
    private static bool m_IsQuitting;

    public static T Instance
    {
        get
        {
            if (m_IsQuitting)
            {
                return null;
            }

            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                if (m_Instance == null)
                {
                    // Only an object created here gets DontDestroyOnLoad; one found in the scene
                    // is not marked.
                    GameObject singleton = new GameObject(typeof(T).Name);
                    m_Instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return m_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        m_IsQuitting = true;
    }
}
