/*
 * Holds the last profile and attribute data as plain references. Both stay null until a setter
 * runs. Each getter returns the same object every time, so a handler that changes it also changes
 * this cache, even without calling a setter.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Models
{
    /// <summary>
    /// The server's in-memory copy of the logged-in player's data.
    /// </summary>
    public class PlayerData : MonoBehaviour
    {
        private Packet.UserData lastRemoteData;
        private Packet.AttributeUnit lastRemoteAttData;

        public Packet.UserData GetLastRemoteData()
        {
            return lastRemoteData;
        }

        public void SetLastRemoteData(Packet.UserData _remoteData)
        {
            lastRemoteData = _remoteData;
        }

        public Packet.AttributeUnit GetLastRemoteAttData()
        {
            return lastRemoteAttData;
        }

        public void SetLastRemoteAttData(Packet.AttributeUnit _remoteAttData)
        {
            lastRemoteAttData = _remoteAttData;
        }
    }
}
