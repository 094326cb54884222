/*
 * A protobuf-net leaderboard reply: status code, a 64-bit game channel id and a leaderboard type,
 * followed by two repeated lists of Leaderboard rows at tags 4 and 5. On the wire, the tag is what
 * tells the two lists apart, not the element type. Swapping their tag numbers would silently swap
 * their contents for any reader.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"LeaderboardResponse")]
    public partial class LeaderboardResponse : IExtensible
    {
        public LeaderboardResponse() {}
        
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private long _game_channel_id;
        [ProtoMember(2, IsRequired = true, Name=@"game_channel_id", DataFormat = DataFormat.TwosComplement)]
        public long game_channel_id
        {
            get { return _game_channel_id; }
            set { _game_channel_id = value; }
        }
        private int _leaderboard_type;
        [ProtoMember(3, IsRequired = true, Name=@"leaderboard_type", DataFormat = DataFormat.TwosComplement)]
        public int leaderboard_type
        {
            get { return _leaderboard_type; }
            set { _leaderboard_type = value; }
        }
        /// <summary>
        /// Filled in place during deserialization. A response with no rows leaves this list empty
        /// rather than null.
        /// </summary>
        private readonly List<Leaderboard> _leaderboard = new List<Leaderboard>();
        [ProtoMember(4, Name=@"leaderboard")]
        public List<Leaderboard> leaderboard
        {
            get { return _leaderboard; }
        }

        /// <summary>
        /// Uses the same row type as leaderboard, but under tag 5, so each entry starts with key
        /// byte 0x2A.
        /// </summary>
        private readonly List<Leaderboard> _user_leaderboard = new List<Leaderboard>();
        [ProtoMember(5, Name=@"user_leaderboard")]
        public List<Leaderboard> user_leaderboard
        {
            get { return _user_leaderboard; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
