/*
 * Requests the missions of one mission type. Send can subscribe a handler to
 * MissionListRes.resultEvent before it passes the request to the socket manager.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MissionList")]
    public class MissionList : IExtensible
    {
        public void Send(Action<MissionListRes> resultEvent = null, Action onNetworkFail = null, bool checkLogin = false)
        {
            if (resultEvent != null)
            {
                // Removing before adding keeps the same handler from being subscribed twice when
                // Send is called repeatedly. Send never removes it afterwards, so it also receives
                // later MissionListRes replies.
                MissionListRes.resultEvent -= resultEvent;
                MissionListRes.resultEvent += resultEvent;
            }

            MonoSingleton<SocketNetManager>.Instance.SendPacket<MissionList>((int)PacketType.MissionList, this, PacketType.MissionListRes, null, onNetworkFail, 10, null, checkLogin);
        }

        private int _mission_type;
        [ProtoMember(1, IsRequired = true, Name = @"mission_type", DataFormat = DataFormat.TwosComplement)]
        public int mission_type
        {
            get { return _mission_type; }
            set { _mission_type = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
