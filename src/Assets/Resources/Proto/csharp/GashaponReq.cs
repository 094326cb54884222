/*
 * A protobuf-net message of three required 32-bit integers, user_sid, coin_type and coin_value, at
 * tags 1 to 3. Fields the contract does not declare are kept in the extension object, so they are
 * written back when the message is serialized again.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"GashaponReq")]
    public partial class GashaponReq : IExtensible
    {
        public GashaponReq() {}
        
        private int _user_sid;
        /// <summary>
        /// IsRequired puts the value on the wire even when it is zero. TwosComplement is a plain
        /// varint, so user_sid 300 encodes as bytes 08 AC 02, and any negative value takes ten
        /// bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = DataFormat.TwosComplement)]
        public int user_sid
        {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        private int _coin_type;
        [ProtoMember(2, IsRequired = true, Name=@"coin_type", DataFormat = DataFormat.TwosComplement)]
        public int coin_type
        {
            get { return _coin_type; }
            set { _coin_type = value; }
        }
        private int _coin_value;
        [ProtoMember(3, IsRequired = true, Name=@"coin_value", DataFormat = DataFormat.TwosComplement)]
        public int coin_value
        {
            get { return _coin_value; }
            set { _coin_value = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
