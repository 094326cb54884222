/*
 * Carries a single required status code; because the field is required, tag 1 is written even when
 * the code is zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"MessageActionRes")]
    public class MessageActionRes : IExtensible
    {
        /// <summary>
        /// Under TwosComplement a negative code becomes a ten-byte varint, so -1 costs eleven bytes
        /// with its tag.
        /// </summary>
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
