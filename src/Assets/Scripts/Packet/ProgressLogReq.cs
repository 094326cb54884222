/*
 * Pairs an account id with a progress id. Both are required int varints and are written even when
 * zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"ProgressLogReq")]
    public class ProgressLogReq : IExtensible
    {
        /// <summary>
        /// As a required field, a zero id still costs two bytes: the tag byte and a one-byte varint
        /// value. The same holds for progress_id under tag 2.
        /// </summary>
        private int _account_sid;
        [ProtoMember(1, IsRequired = true, Name = @"account_sid", DataFormat = DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }

        private int _progress_id;
        [ProtoMember(2, IsRequired = true, Name = @"progress_id", DataFormat = DataFormat.TwosComplement)]
        public int progress_id
        {
            get { return _progress_id; }
            set { _progress_id = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
