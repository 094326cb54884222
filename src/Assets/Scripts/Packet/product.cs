/*
 * Describes one product offer: what it grants (item type, code and amount), its currency and
 * price, a platform type and identifier, an availability window given by start and end values, and
 * ordering, limit and status fields. ProductListRes carries a list of these. Most fields are
 * required. platform_type, identifier and limit_number are optional and are skipped on write when
 * they equal their initial values.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using UnityEngine;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"product")]
    public class product : IExtensible
    {
        [SerializeField]
        private int _product_sid;
        /// <summary>
        /// product_sid is the same id that ProductPurchase sends under its own tag 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"product_sid", DataFormat = DataFormat.TwosComplement)]
        public int product_sid
        {
            get { return _product_sid; }
            set { _product_sid = value; }
        }

        [SerializeField]
        private int _product_type;
        [ProtoMember(2, IsRequired = true, Name = @"product_type", DataFormat = DataFormat.TwosComplement)]
        public int product_type
        {
            get { return _product_type; }
            set { _product_type = value; }
        }

        /// <summary>
        /// item_type, item_code and item_amount are required int varints; each value below 128
        /// takes one byte after its tag.
        /// </summary>
        [SerializeField]
        private int _item_type;
        [ProtoMember(3, IsRequired = true, Name = @"item_type", DataFormat = DataFormat.TwosComplement)]
        public int item_type
        {
            get { return _item_type; }
            set { _item_type = value; }
        }

        [SerializeField]
        private int _item_code;
        [ProtoMember(4, IsRequired = true, Name = @"item_code", DataFormat = DataFormat.TwosComplement)]
        public int item_code
        {
            get { return _item_code; }
            set { _item_code = value; }
        }

        [SerializeField]
        private int _item_amount;
        [ProtoMember(5, IsRequired = true, Name = @"item_amount", DataFormat = DataFormat.TwosComplement)]
        public int item_amount
        {
            get { return _item_amount; }
            set { _item_amount = value; }
        }

        /// <summary>
        /// currency is a plain int here, so it is encoded like any other id and is sent even when
        /// zero.
        /// </summary>
        [SerializeField]
        private int _currency;
        [ProtoMember(6, IsRequired = true, Name = @"currency", DataFormat = DataFormat.TwosComplement)]
        public int currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// FixedSize writes the float as a fixed 32-bit value rather than a varint. A price of
        /// 0.99, for example, always takes five bytes: one tag byte and four data bytes.
        /// </summary>
        [SerializeField]
        private float _price;
        [ProtoMember(7, IsRequired = true, Name = @"price", DataFormat = DataFormat.FixedSize)]
        public float price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// This field is optional with a default of 0, so a zero platform_type is not written. When
        /// tag 8 is absent on decode, the field stays 0.
        /// </summary>
        [SerializeField]
        private int _platform_type;
        [ProtoMember(8, IsRequired = false, Name = @"platform_type", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int platform_type
        {
            get { return _platform_type; }
            set { _platform_type = value; }
        }

        /// <summary>
        /// The initializer equals DefaultValue, so a value equal to it is skipped on write and is
        /// also what an absent tag 9 leaves in place.
        /// </summary>
        [SerializeField]
        private string _identifier = "";
        [ProtoMember(9, IsRequired = false, Name = @"identifier", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// start_date and end_date are required long varints, so both are always written, each
        /// taking up to ten bytes.
        /// </summary>
        [SerializeField]
        private long _start_date;
        [ProtoMember(10, IsRequired = true, Name = @"start_date", DataFormat = DataFormat.TwosComplement)]
        public long start_date
        {
            get { return _start_date; }
            set { _start_date = value; }
        }

        [SerializeField]
        private long _end_date;
        [ProtoMember(11, IsRequired = true, Name = @"end_date", DataFormat = DataFormat.TwosComplement)]
        public long end_date
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        /// <summary>
        /// belong is a required int and is written even when zero.
        /// </summary>
        [SerializeField]
        private int _belong;
        [ProtoMember(12, IsRequired = true, Name = @"belong", DataFormat = DataFormat.TwosComplement)]
        public int belong
        {
            get { return _belong; }
            set { _belong = value; }
        }

        /// <summary>
        /// Unlike mission's optional sequence, this sequence is required, so it is always written,
        /// even as zero.
        /// </summary>
        [SerializeField]
        private int _sequence;
        [ProtoMember(13, IsRequired = true, Name = @"sequence", DataFormat = DataFormat.TwosComplement)]
        public int sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        /// <summary>
        /// This field is optional with a default of 0, so a zero limit is omitted. A limit of 5,
        /// for example, costs two bytes.
        /// </summary>
        [SerializeField]
        private int _limit_number;
        [ProtoMember(14, IsRequired = false, Name = @"limit_number", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int limit_number
        {
            get { return _limit_number; }
            set { _limit_number = value; }
        }

        /// <summary>
        /// status is the last required field, tag 15; tags up to 15 fit in a single tag byte.
        /// </summary>
        [SerializeField]
        private int _status;
        [ProtoMember(15, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Keeps fields with unknown tags from decoding so that re-serializing a product writes
        /// them back.
        /// </summary>
        [SerializeField]
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
