/*
 * Drives a server and tester-ID picker. Each press disconnects from the current server, asks
 * SocketNetManager to change server or ID only when the choice differs, then recolors that button
 * row so the current choice is red and the rest white. It also sets the GameInitializer version
 * string from an input field.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class UIServerSelect : MonoBehaviour
{
    private SocketNetManager m_SocketNetManager;

    public Image[] m_ServerBtnImgComponentAry;
    public Image[] m_IDBtnImgComponentAry;
    public GameObject m_ServerBtnCollection;
    public GameObject m_IDBtnCollection;
    public InputField versionObject;
    public Text versionPlaceHolderTextComponent;

    private void Awake()
    {
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }

    private void RefreshServerBtnColor()
    {
        foreach(var serverBtnImgComponent in m_ServerBtnImgComponentAry)
        {
            serverBtnImgComponent.color = Color.white;
        }

        // ElementAtOrDefault yields null when the server index falls outside the array; every
        // button then stays white instead of the call throwing.
        var currentBtnImgComponent = m_ServerBtnImgComponentAry.ElementAtOrDefault((int)m_SocketNetManager.m_CurrentSelectServer);
        if (currentBtnImgComponent != null)
            currentBtnImgComponent.color = Color.red;
    }

    private void RefreshIDBtnColor()
    {
        foreach(var idBtnImgComponent in m_IDBtnImgComponentAry)
        {
            idBtnImgComponent.color = Color.white;
        }

        // IDs of 4 and above all share the fifth button; for example, ID 7 highlights index 4.
        // This needs at least five entries and a non-negative ID.
        m_IDBtnImgComponentAry[m_SocketNetManager.m_CurrentSelectID < 4 ? m_SocketNetManager.m_CurrentSelectID : 4].color = Color.red;
    }

    public void SetServer(int _TgtServerIndex)
    {
        // The disconnect happens even when the same server is picked again.
        m_SocketNetManager.DisconnectFromServer();

        // 切換伺服器
        if ((int)m_SocketNetManager.m_CurrentSelectServer != _TgtServerIndex)
        {
            m_SocketNetManager.ChangeServer((SocketNetManager.ServerEnum)_TgtServerIndex);
        }

        // 刷新server btn immg color
        RefreshServerBtnColor();
    }

    public void SetID(int _ID)
    {
        m_SocketNetManager.DisconnectFromServer();

        // set tester id
        if (m_SocketNetManager.m_CurrentSelectID != _ID)
        {
            m_SocketNetManager.ChangeID(_ID);
        }

        // 刷新testerIDbtn img color
        RefreshIDBtnColor();
    }

    public void SetID(string _ID)
    {
        int inputInteger = 0;
        // Text that is not an int, such as "abc", falls back to SetID(0). The text "12" sets ID 12
        // and highlights index 4.
        if (int.TryParse(_ID, out inputInteger))
        {
            m_SocketNetManager.DisconnectFromServer();

            // set tester id
            if (m_SocketNetManager.m_CurrentSelectID != inputInteger)
            {
                m_SocketNetManager.ChangeID(inputInteger);
            }

            // 刷新testerIDbtn img color
            RefreshIDBtnColor();
        }
        else
        {
            SetID(0);
        }
    }

    public void SetVersion(string _version)
    {
        if (!string.IsNullOrEmpty(_version))
        {
            GameInitializer.Instance.Version = _version;
        }
        else
        {
            // Empty input takes the placeholder text as the version, and either result is written
            // back into the field's text component.
            GameInitializer.Instance.Version = versionPlaceHolderTextComponent.text;
        }

        versionObject.textComponent.text = GameInitializer.Instance.Version;
    }
}
