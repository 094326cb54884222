/*
 * Carries the reply to a mission execution request and hands it out through one static event. Exec
 * passes this reply to every current subscriber, and Reset drops them all. Because the event is
 * static, subscriptions outlive any single reply and last until they are removed or Reset runs.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MissionExecutionRes")]
    public class MissionExecutionRes : IExtensible
    {
        public static event Action<MissionExecutionRes> resultEvent;

        public void Exec()
        {
            // Raising an event with no subscribers would throw, hence the null check.
            if (resultEvent != null)
            {
                resultEvent(this);
            }
        }

        public static void Reset()
        {
            resultEvent = null;
        }

        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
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
