using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Services
{
    /// <summary>
    /// Keeps the server's copy of the player's profile under persistentDataPath, one copy per server and ID,
    /// so a later start logs the same player in.
    /// </summary>
    public class StorageService : MonoSingleton<StorageService>
    {
        /// <summary>
        /// The selected server and ID name every file, so they must be set before any load or save.
        /// </summary>
        [SerializeField] private SocketNetManager socketNetManager;

        public StorageService Initial(SocketNetManager _socketNetManager)
        {
            socketNetManager = _socketNetManager;

            return this;
        }

        /// <returns>null when the player has no saved profile yet.</returns>
        public Packet.UserData LoadRemoteData()
        {
            return ProtoLoader.loadObjectFromPath<Packet.UserData>(Application.persistentDataPath + GetFileName("RemoteData"));
        }

        /// <returns>null when the player has no saved profile yet.</returns>
        public Packet.AttributeUnit LoadRemoteAttData()
        {
            return ProtoLoader.loadObjectFromPath<Packet.AttributeUnit>(Application.persistentDataPath + GetFileName("RemoteAttData"));
        }

        public void SaveRemoteData(Packet.UserData _remoteData)
        {
            // Saving takes the folder and file name apart, while loading takes the joined path.
            // Both use GetFileName, so the two must keep matching.
            ProtoLoader.saveObjectToPath(Application.persistentDataPath, GetFileName("RemoteData"), _remoteData);
        }

        public void SaveRemoteAttData(Packet.AttributeUnit _remoteAttData)
        {
            ProtoLoader.saveObjectToPath(Application.persistentDataPath, GetFileName("RemoteAttData"), _remoteAttData);
        }

        /// <summary>
        /// Server data the profile does not hold (mailbox, finished missions, invite reward), kept as its packet.
        /// </summary>
        /// <returns>null when the player has none saved yet.</returns>
        public T LoadServerData<T>(string _dataName)
        {
            // _dataName must differ from "RemoteData" and "RemoteAttData", or it shares their
            // file.
            return ProtoLoader.loadObjectFromPath<T>(Application.persistentDataPath + GetFileName(_dataName));
        }

        public void SaveServerData<T>(string _dataName, T _data)
        {
            ProtoLoader.saveObjectToPath(Application.persistentDataPath, GetFileName(_dataName), _data);
        }

        private string GetFileName(string _dataName)
        {
            // For example, server 2, ID 15 and "RemoteData" give
            // "/VirtualServerRemoteData215.data".
            return "/VirtualServer" + _dataName + (int)socketNetManager.m_CurrentSelectServer + socketNetManager.m_CurrentSelectID + ".data";
        }
    }
}
