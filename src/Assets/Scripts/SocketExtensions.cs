/*
 * Adds a liveness check to Socket.
 */
using System.Net.Sockets;

internal static class SocketExtensions
{
    public static bool IsConnected(this Socket socket)
    {
        try
        {
            // Readable with no bytes available means the peer closed.
            return !(socket.Poll(1, SelectMode.SelectRead) && socket.Available == 0);
        }
        catch (SocketException) { return false; }
    }
}
