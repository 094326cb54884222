/*
 * Creates an unconnected TCP socket for a server host, picking IPv4 or IPv6 from a tagged string
 * of the form host, "&&", family tag. The constructor resolves the host through getIPType, stores
 * the chosen host in resultServerIp and builds the socket with the matching address family.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text.RegularExpressions;

public class SocketClient
{
    public Socket socketClient = null;

    public string resultServerIp;

    //得到服务器IPV6地址
    public static string GetIPv6(string mHost, string mPort)
    {
        return mHost + "&&ipv4";
    }

    private void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily mIPType)
    {
        mIPType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {
            string mIPv6 = GetIPv6(serverIp, serverPorts);
            if (!string.IsNullOrEmpty(mIPv6))
            {
                string[] m_StrTemp = System.Text.RegularExpressions.Regex.Split(mIPv6, "&&");
                if (m_StrTemp != null && m_StrTemp.Length >= 2)
                {
                    string IPType = m_StrTemp[1];
                    if (IPType == "ipv6")
                    {
                        newServerIp = m_StrTemp[0];
                        mIPType = AddressFamily.InterNetworkV6;
                    }
                }
            }
        }
        catch (Exception e)
        {

        }
    }

    public SocketClient(string serverIp, string serverPorts)
    {
        //得到地址类型  IPV4 IPV6
        string newServerIp = "";
        AddressFamily ipType = AddressFamily.InterNetwork;
        getIPType(serverIp, serverPorts, out newServerIp, out ipType);
        // An empty resolved host falls back to the caller's serverIp.
        if (!string.IsNullOrEmpty(newServerIp))
        {
            serverIp = newServerIp;
        }
        resultServerIp = serverIp;
        // The family chosen above fixes which kind of address this socket can connect to.
        socketClient = new Socket(ipType, SocketType.Stream, ProtocolType.Tcp);
    }

}
