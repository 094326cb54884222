/*
 * A protobuf-net message of four required fields at tags 1 to 4: status_code, a 64-bit
 * game_channel_id, user_sid and score. All four are plain varints written even when zero. Unknown
 * fields are kept in the extension object for round trips.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"IntegralBase")]
    public partial class IntegralBase : IExtensible
    {
        public IntegralBase() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        /// <summary>
        /// This is the only long field here; user_sid and score are int. A channel id of 5000000000
        /// needs 33 bits, so it encodes as a five-byte varint after the key byte 0x10.
        /// </summary>
        private long _game_channel_id;
        [ProtoMember(2, IsRequired = true, Name=@"game_channel_id", DataFormat = DataFormat.TwosComplement)]
        public long game_channel_id
        {
            get { return _game_channel_id; }
            set { _game_channel_id = value; }
        }
        private int _user_sid;
        [ProtoMember(3, IsRequired = true, Name=@"user_sid", DataFormat = DataFormat.TwosComplement)]
        public int user_sid
        {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        private int _score;
        [ProtoMember(4, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
