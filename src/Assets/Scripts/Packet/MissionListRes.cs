/*
 * Carries the mission list reply and hands it out through a static event. Exec passes this reply
 * to every subscriber, including handlers added by MissionList.Send, and Reset clears them all.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MissionListRes")]
    public class MissionListRes : IExtensible
    {
        public static event Action<MissionListRes> resultEvent;

        public void Exec()
        {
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

        /// <summary>
        /// The list is created empty and has no setter. protobuf-net adds decoded entries to it, so
        /// a reply with no missions leaves an empty list, not null.
        /// </summary>
        private readonly List<mission> _mission = new List<mission>();
        [ProtoMember(2, Name = @"mission", DataFormat = DataFormat.Default)]
        public List<mission> mission
        {
            get { return _mission; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
