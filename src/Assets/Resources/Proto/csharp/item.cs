/*
 * A protobuf-net message describing one item. It holds a 64-bit item_sid and item_type plus a
 * 32-bit item_value and item_status, all required at tags 1 to 4. Fields not in the contract are
 * kept through the extension object.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"item")]
    public partial class item : IExtensible
    {
        public item() {}
        
        private long _item_sid;
        [ProtoMember(1, IsRequired = true, Name=@"item_sid", DataFormat = DataFormat.TwosComplement)]
        public long item_sid
        {
            get { return _item_sid; }
            set { _item_sid = value; }
        }
        /// <summary>
        /// item_type is 64-bit, while item_value and item_status are 32-bit, so assigning a long to
        /// either of those from outside needs an explicit cast.
        /// </summary>
        private long _item_type;
        [ProtoMember(2, IsRequired = true, Name=@"item_type", DataFormat = DataFormat.TwosComplement)]
        public long item_type
        {
            get { return _item_type; }
            set { _item_type = value; }
        }
        private int _item_value;
        [ProtoMember(3, IsRequired = true, Name=@"item_value", DataFormat = DataFormat.TwosComplement)]
        public int item_value
        {
            get { return _item_value; }
            set { _item_value = value; }
        }
        /// <summary>
        /// All four fields are written even at zero, at one key byte and one value byte each, so
        /// the smallest encoding of an item is eight bytes.
        /// </summary>
        private int _item_status;
        [ProtoMember(4, IsRequired = true, Name=@"item_status", DataFormat = DataFormat.TwosComplement)]
        public int item_status
        {
            get { return _item_status; }
            set { _item_status = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
