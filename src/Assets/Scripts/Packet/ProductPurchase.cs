/*
 * Describes a purchase of one product by one account, with two optional strings for transaction
 * and billing data. The two int ids are required and always written. Each string is optional and
 * is skipped when it equals its declared default. Declaration order differs from tag order, but
 * the wire follows tag numbers.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"ProductPurchase")]
    public class ProductPurchase : IExtensible
    {
        private int _product_sid;
        [ProtoMember(1, IsRequired = true, Name = @"product_sid", DataFormat = DataFormat.TwosComplement)]
        public int product_sid
        {
            get { return _product_sid; }
            set { _product_sid = value; }
        }

        /// <summary>
        /// The initializer matches DefaultValue, so a value equal to it is not written under tag 3,
        /// and when tag 3 is absent on decode the field keeps that value rather than null.
        /// </summary>
        private string _transactions = "";
        [ProtoMember(3, IsRequired = false, Name = @"transactions", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string transactions
        {
            get { return _transactions; }
            set { _transactions = value; }
        }

        /// <summary>
        /// This is tag 2 even though it is declared after tag 3. protobuf-net writes it between
        /// product_sid and transactions.
        /// </summary>
        private int _account_sid = default(int);
        [ProtoMember(2, IsRequired = true, Name = @"account_sid", DataFormat = DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }

        /// <summary>
        /// Uses the same default handling as transactions, but under tag 4: the initializer and
        /// DefaultValue must stay equal, or an unset field would be read back differently from how
        /// it was written.
        /// </summary>
        private string _billing_data = "";
        [ProtoMember(4, IsRequired = false, Name = @"billing_data", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string billing_data
        {
            get { return _billing_data; }
            set { _billing_data = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
