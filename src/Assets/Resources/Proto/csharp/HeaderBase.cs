/*
 * A protobuf-net message of five required 32-bit integers, status_code, user_sid, sum, begin and
 * end, at tags 1 to 5. Every field is written on each serialization, so a header with all values
 * at zero still costs ten bytes: one key byte and one value byte per field. The extension object
 * keeps any undeclared fields for round trips.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"HeaderBase")]
    public partial class HeaderBase : IExtensible
    {
        public HeaderBase() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private int _user_sid;
        [ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = DataFormat.TwosComplement)]
        public int user_sid
        {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        /// <summary>
        /// sum, begin and end are independent fields. Nothing in this class checks that begin is at
        /// most end, or that either value relates to sum.
        /// </summary>
        private int _sum;
        [ProtoMember(3, IsRequired = true, Name=@"sum", DataFormat = DataFormat.TwosComplement)]
        public int sum
        {
            get { return _sum; }
            set { _sum = value; }
        }
        private int _begin;
        [ProtoMember(4, IsRequired = true, Name=@"begin", DataFormat = DataFormat.TwosComplement)]
        public int begin
        {
            get { return _begin; }
            set { _begin = value; }
        }
        private int _end;
        [ProtoMember(5, IsRequired = true, Name=@"end", DataFormat = DataFormat.TwosComplement)]
        public int end
        {
            get { return _end; }
            set { _end = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
