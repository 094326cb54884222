/*
 * Stands in for a TCP socket so network code can run against an in-process virtual server. Sends
 * hand their bytes to VirtualServer.Instance, connects finish at once, and every async result and
 * wait handle reports completion immediately. The members marked new only hide the Socket ones, so
 * they apply only when called through a FakeSocket-typed reference.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System;
using System.Threading;
using Assets.OO.Scripts.Network.VirtualServer;

public class FakeAsyncResult : IAsyncResult{
    public object AsyncState
    {
        get
        {
            return null;
        }
    }

    public WaitHandle AsyncWaitHandle
    {
        get
        {
            return new FakeWaitHandle();
        }
    }

    public bool CompletedSynchronously
    {
        get
        {
            return true;
        }
    }

    public bool IsCompleted
    {
        get
        {
            return true;
        }
    }
}

public class FakeWaitHandle : WaitHandle
{
    public override bool WaitOne(int millisecondsTimeout, bool exitContext)
    {
        return true;
    }
}


public class FakeSocket : System.Net.Sockets.Socket{
    public FakeSocket() : base(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
    {

    }

    public bool Connected
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Runs the callback synchronously, before returning null to the caller.
    /// </summary>
    public new IAsyncResult BeginConnect(IPEndPoint end_point, AsyncCallback callback, object state)
    {
        callback(new FakeAsyncResult());
        return null;
    }
    public new IAsyncResult BeginSend(byte[] _buffer, int _offset, int _size, SocketFlags _socketFlags, AsyncCallback _callback, object _state)
    {
        // Passes the whole buffer; offset and size are ignored.
        VirtualServer.Instance.ReceivePacket(_buffer);
        return new FakeAsyncResult();
    }

    public new void Disconnect(bool reuseSocket)
    {
        UnityEngine.Debug.Log("Disconnect");
    }

    public new void EndConnect(IAsyncResult result)
    {
        UnityEngine.Debug.Log("EndConnect");
    }


}
