/*
 * A protobuf-net message that groups a 64-bit user_sid and a gashapon_status with a repeated list
 * of GashaponReq entries. Each entry is serialized as a length-prefixed sub-message under tag 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"GashaponRequest")]
    public partial class GashaponRequest : IExtensible
    {
        public GashaponRequest() {}
        
        /// <summary>
        /// This field is declared long, so it holds values outside the 32-bit range of
        /// GashaponReq.user_sid.
        /// </summary>
        private long _user_sid;
        [ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = DataFormat.TwosComplement)]
        public long user_sid
        {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        private int _gashapon_status;
        [ProtoMember(2, IsRequired = true, Name=@"gashapon_status", DataFormat = DataFormat.TwosComplement)]
        public int gashapon_status
        {
            get { return _gashapon_status; }
            set { _gashapon_status = value; }
        }
        /// <summary>
        /// The list is readonly and never null. protobuf-net appends decoded entries to this
        /// existing list, so deserializing into a reused instance adds to its old items. An empty
        /// list writes nothing.
        /// </summary>
        private readonly List<GashaponReq> _gashapon_request = new List<GashaponReq>();
        [ProtoMember(3, Name=@"gashapon_request")]
        public List<GashaponReq> gashapon_request
        {
            get { return _gashapon_request; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
