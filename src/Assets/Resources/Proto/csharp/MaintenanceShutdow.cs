/*
 * A protobuf-net message whose five fields are all optional: event_code, machine_type, two 64-bit
 * dates and a website_address string. A field that holds its declared default is left off the
 * wire. A field missing on read keeps its initializer value. A message with every field at its
 * default therefore serializes to zero bytes.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"MaintenanceShutdow")]
    public partial class MaintenanceShutdow : IExtensible
    {
        public MaintenanceShutdow() {}

        /// <summary>
        /// The initializer and the DefaultValue attribute must agree, because the serializer skips
        /// any value equal to DefaultValue. For example, event_code 0 is omitted, and a reader gets
        /// 0 back from the initializer.
        /// </summary>
        private int _event_code = default(int);
        [ProtoMember(1, IsRequired = false, Name=@"event_code", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int event_code
        {
            get { return _event_code; }
            set { _event_code = value; }
        }
        private int _machine_type = default(int);
        [ProtoMember(2, IsRequired = false, Name=@"machine_type", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int machine_type
        {
            get { return _machine_type; }
            set { _machine_type = value; }
        }
        /// <summary>
        /// These dates are 64-bit varints. A value of 0 is omitted, so a reader cannot tell an
        /// unset starting_date from an explicit 0.
        /// </summary>
        private long _starting_date = default(long);
        [ProtoMember(3, IsRequired = false, Name=@"starting_date", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long starting_date
        {
            get { return _starting_date; }
            set { _starting_date = value; }
        }
        private long _expiry_date = default(long);
        [ProtoMember(4, IsRequired = false, Name=@"expiry_date", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long expiry_date
        {
            get { return _expiry_date; }
            set { _expiry_date = value; }
        }
        /// <summary>
        /// Strings follow the same rule: a value equal to the DefaultValue attribute is not
        /// written, and a reader keeps the initializer.
        /// </summary>
        private string _website_address = @"";
        [ProtoMember(5, IsRequired = false, Name=@"website_address", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string website_address
        {
            get { return _website_address; }
            set { _website_address = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
