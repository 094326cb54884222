/*
 * Carries a product type and a 64-bit user id. Both are required varints and are written even when
 * zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"ProductList")]
    public class ProductList : IExtensible
    {
        private int _product_type;
        [ProtoMember(1, IsRequired = true, Name = @"product_type", DataFormat = DataFormat.TwosComplement)]
        public int product_type
        {
            get { return _product_type; }
            set { _product_type = value; }
        }

        /// <summary>
        /// Because this is a long, ids beyond the int range still fit: 3,000,000,000, for example,
        /// encodes as a five-byte varint.
        /// </summary>
        private long _user_sid;
        [ProtoMember(2, IsRequired = true, Name = @"user_sid", DataFormat = DataFormat.TwosComplement)]
        public long user_sid
        {
            get { return _user_sid; }
            set { _user_sid = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
