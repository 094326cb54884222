/*
 * Pairs a repeated list of message ids with one required action code, so the action code applies
 * to the whole batch.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MessageAction")]
    public class MessageAction : IExtensible
    {
        /// <summary>
        /// The list is readonly and has only a getter, so decoding appends ids to it. Each long id
        /// is a varint: 300, for example, takes two bytes.
        /// </summary>
        private readonly List<long> _message_sid = new List<long>();
        [ProtoMember(1, Name = @"message_sid", DataFormat = DataFormat.TwosComplement)]
        public List<long> message_sid
        {
            get { return _message_sid; }
        }
    
        private int _message_action;
        [ProtoMember(2, IsRequired = true, Name = @"message_action", DataFormat = DataFormat.TwosComplement)]
        public int message_action
        {
            get { return _message_action; }
            set { _message_action = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
