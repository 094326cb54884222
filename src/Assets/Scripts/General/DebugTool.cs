/*
 * Logging helpers that prefix a local-clock timestamp, a switchable wrapper that either runs an
 * action bare or catches and logs its exception, and a dump of an object's public properties.
 */
using System;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class DebugTool
{
    /// <summary>
    /// 開啟時 TryCatch 會攔下例外並記錄, 關閉時直接執行.
    /// </summary>
    public static bool enableTryCatch;

    public static void Log(string _message, Object _context = null)
    {
        Debug.Log(GetTimestamp() + _message, _context);
    }

    public static void TryCatch(Action _action, Action _catchAction = null)
    {
        if (!enableTryCatch)
        {
            // With the switch off, an exception goes straight to the caller and the catch action
            // never runs.
            _action();
            return;
        }

        try
        {
            _action();
        }
        catch (Exception e)
        {
            Debug.LogError(GetTimestamp() + e);
            if (_catchAction != null)
            {
                _catchAction();
            }
        }
    }

    public static string GetTimestamp()
    {
        return DateTime.Now.ToString("[HH:mm:ss.fff]");
    }

    public static string GetAllPropertyValue(object _target)
    {
        StringBuilder sb = new StringBuilder(_target.GetType().Name);
        foreach (var property in _target.GetType().GetProperties())
        {
            // Skips indexers, which GetValue cannot read without index arguments.
            if (property.GetIndexParameters().Length == 0)
            {
                sb.Append(" " + property.Name + "=" + property.GetValue(_target, null));
            }
        }
        return sb.ToString();
    }
}
