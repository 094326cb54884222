/*
 * Builds a mission execution request from an account id and a mission id and passes it to the
 * socket manager through Send. Unlike MissionList.Send, it takes no result handler, so code that
 * wants the MissionExecutionRes reply must subscribe to MissionExecutionRes.resultEvent itself.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MissionExecution")]
    public class MissionExecution : IExtensible
    {
        public void Send(Action onNetworkFail = null)
        {
            MonoSingleton<SocketNetManager>.Instance.SendPacket<MissionExecution>((int)PacketType.MissionExecution, this, PacketType.MissionExecutionRes, null, onNetworkFail);
        }

        private int _account_sid;
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it is 0, and TwosComplement is
        /// the plain varint form.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"account_sid", DataFormat = DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }

        private int _mission_id;
        [ProtoMember(2, IsRequired = true, Name = @"mission_id", DataFormat = DataFormat.TwosComplement)]
        public int mission_id
        {
            get { return _mission_id; }
            set { _mission_id = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
