/*
 * Defines a MonoBehaviour whose Start and Restart methods have empty bodies.
 */
using UnityEngine;

public class UIRestart : MonoBehaviour
{
    #region 一般方法
    void Start()
    {

    }

    public void Restart()
    {

    }
    #endregion

    #region 私有方法
    #endregion

    #region 公開方法
    #endregion

    #region 事件方法
    #endregion
}
