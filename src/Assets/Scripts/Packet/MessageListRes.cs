/*
 * Returns a status code under tag 1 and a repeated list of message records under tag 2. Each
 * record is written as a length-prefixed embedded message.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MessageListRes")]
    public class MessageListRes : IExtensible
    {
        /// <summary>
        /// Decoding appends records to this list. An empty list writes nothing, so a reply that has
        /// no messages holds only tag 1.
        /// </summary>
        private readonly List<message> _message = new List<message>();
        [ProtoMember(2, Name = @"message", DataFormat = DataFormat.Default)]
        public List<message> message
        {
            get { return _message; }
        }
    
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
