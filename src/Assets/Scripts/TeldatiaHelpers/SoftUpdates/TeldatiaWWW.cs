/*
 * Wraps a Unity WWW request so that it can be configured, started by Send as a coroutine through
 * TeldatiaThread, and read through accessors that hide failures. RunWWW creates the request, as a
 * form POST if POST was called and as a plain GET otherwise, polls it once per frame and then
 * invokes the callback. The text, texture, bytes, audioClip and assetBundle accessors log a
 * warning and return "" or null when there is no request yet or it reported an error.
 */
using UnityEngine;
using System;
using System.Collections;

public class TeldatiaWWW
{
    /// <summary>
    /// Becomes true when polling sees the request finished, or when Dispose is called.
    /// </summary>
    public bool isDone { get { return m_IsDone; } }
    public string text
    {
        get
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);
                    return "";
                }
                return m_WWW.text;
            }
            Debug.LogWarning("www.text = WWW is null.");
            return "";
        }
    }
    public Texture texture
    {
        get
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);
                    return null;
                }
                return m_WWW.textureNonReadable;
            }
            Debug.LogWarning("www.texture = WWW is null.");
            return null;
        }
    }
    public byte[] bytes
    {
        get
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);
                    return null;
                }
                return m_WWW.bytes;
            }
            Debug.LogWarning("www.bytes = WWW is null.");
            return null;
        }
    }
    public AudioClip audioClip
    {
        get
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);
                    return null;
                }
                return m_WWW.GetAudioClip();
            }
            Debug.LogWarning("www.audio = WWW is null.");
            return null;
        }
    }
    public AssetBundle assetBundle
    {
        get
        {
            if (m_WWW != null)
            {
                if (m_WWW.error != null)
                {
                    Debug.LogWarning(m_WWW.error);
                    return null;
                }
                return m_WWW.assetBundle;
            }
            Debug.LogWarning("www.assetBundle = WWW is null.");
            return null;
        }
    }
    /// <summary>
    /// 0 until Send has created the request.
    /// </summary>
    public float progress { get { return m_WWW == null ? 0f : m_WWW.progress; } }

    private string m_URL;
    private WWW m_WWW = null;
    private Hashtable _postArgs;
    private bool m_IsDone = false;
    public TeldatiaWWW(string iURL)
    {
        m_URL = iURL;
        m_WWW = null;
        m_IsDone = false;
    }

    /// <summary>
    /// Must be called before Send, since RunWWW reads the arguments when it builds the request; for
    /// a repeated name the first value is kept.
    /// </summary>
    public void POST(string iName, string iValue)
    {
        if (_postArgs == null) _postArgs = new Hashtable();
        if (!_postArgs.ContainsKey(iName))
        {
            _postArgs.Add(iName, iValue);
        }
    }

    /// <summary>
    /// Parses "name=value" lines from the response, starting at the first occurrence of
    /// iPropertyName and reading to the next newline or the end of the text. For example, with text
    /// "a=1\nb=22", GET("b") finds sp=4, assign=5 and dot=-1 (so 8), and returns Substring(6, 2),
    /// which is "22". It requires Send to have created the request.
    /// </summary>
    public string GET(string iPropertyName)
    {
        if (m_WWW.text != null)
        {
            int sp = m_WWW.text.IndexOf(iPropertyName);
            int assign = m_WWW.text.IndexOf("=", sp);
            int dot = m_WWW.text.IndexOf("\n", assign);
            if (dot < 0) dot = m_WWW.text.Length;
            return m_WWW.text.Substring(assign + 1, dot - assign - 1);
        }
        return "";
    }

    public void Send(Action iResponse = null)
    {
        m_IsDone = false;
        TeldatiaThread.Start(RunWWW(iResponse));
    }

    IEnumerator RunWWW(Action iResponse = null)
    {
        if (_postArgs == null)
            m_WWW = new WWW(m_URL);
        else
            m_WWW = new WWW(m_URL, GetPostData());

        // The loop also ends when Dispose sets m_IsDone, and the callback still runs in that case.
        while (!m_IsDone)
        {
            if (m_WWW != null && m_WWW.isDone)
            {
                m_IsDone = true;
            }
            yield return null;
        }

        if (iResponse != null) iResponse();
    }

    /// <summary>
    /// Keys and values are converted with ToString, and the Hashtable's enumeration order decides
    /// the field order.
    /// </summary>
    WWWForm GetPostData()
    {
        WWWForm retData = new WWWForm();
        foreach (DictionaryEntry item in _postArgs)
        {
            retData.AddField(item.Key.ToString(), item.Value.ToString());
        }
        return retData;
    }

    /// <summary>
    /// Requires at least one earlier POST call, because _postArgs is null otherwise and the loop
    /// would throw.
    /// </summary>
    public string GetPostString()
    {
        string retData = "?";
        foreach (DictionaryEntry item in _postArgs)
        {
            Debug.Log(item.Key.ToString() + " , " + (item.Key == null).ToString() + " , " + (item.Value == null).ToString());
            retData += item.Key.ToString() + "=" + item.Value.ToString() + "&";
        }
        retData.Substring(retData.Length - 1, 1);
        return retData;
    }

    /// <summary>
    /// Valid only after Send. It marks the helper done, so a polling RunWWW stops on its next frame
    /// and calls its callback.
    /// </summary>
    public void Dispose()
    {
        Debug.LogWarning("Dispose");
        m_WWW.Dispose();
        m_WWW = null;
        m_IsDone = true;
    }
}
