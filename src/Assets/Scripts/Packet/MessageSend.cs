/*
 * Wraps a repeated list of message records under tag 1 and has no other data fields.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MessageSend")]
    public class MessageSend : IExtensible
    {
        /// <summary>
        /// The list has only a getter, so callers add to it before serializing and decoding appends
        /// to it; it is never null.
        /// </summary>
        private readonly List<message> _message = new List<message>();
        [ProtoMember(1, Name = @"message", DataFormat = DataFormat.Default)]
        public List<message> message
        {
            get { return _message; }
        }
    
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
