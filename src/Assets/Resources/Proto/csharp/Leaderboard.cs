/*
 * One leaderboard row as a protobuf-net message, with all fields required at tags 1 to 7: account
 * id, nickname, an sns_access_id string, rank, place, a 64-bit score and a country string. The
 * private backing fields are also marked for Unity serialization, so Unity keeps the same values
 * when an instance sits in a serialized Unity field. LeaderboardResponse holds two lists of these
 * rows.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"Leaderboard")]
    public partial class Leaderboard : IExtensible
    {
        public Leaderboard() {}
        
        /// <summary>
        /// SerializeField makes Unity store this private field. Unity sees only the backing fields,
        /// never the properties, so renaming a field changes what Unity saves even though the
        /// protobuf tag stays the same.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _account_sid;
        [ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        /// <summary>
        /// Strings are written as length-delimited UTF-8 under their tag. Here that is key byte
        /// 0x12, followed by the byte length and the text.
        /// </summary>
        [UnityEngine.SerializeField]
        private string _account_nickname;
        [ProtoMember(2, IsRequired = true, Name=@"account_nickname", DataFormat = DataFormat.Default)]
        public string account_nickname
        {
            get { return _account_nickname; }
            set { _account_nickname = value; }
        }
        [UnityEngine.SerializeField]
        private string _sns_access_id;
        [ProtoMember(3, IsRequired = true, Name=@"sns_access_id", DataFormat = DataFormat.Default)]
        public string sns_access_id
        {
            get { return _sns_access_id; }
            set { _sns_access_id = value; }
        }
        /// <summary>
        /// rank and place are separate wire fields, and nothing in this class ties one to the
        /// other.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _rank;
        [ProtoMember(4, IsRequired = true, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        [UnityEngine.SerializeField]
        private int _place;
        [ProtoMember(5, IsRequired = true, Name=@"place", DataFormat = DataFormat.TwosComplement)]
        public int place
        {
            get { return _place; }
            set { _place = value; }
        }
        /// <summary>
        /// Score is 64-bit here, wider than the int score in IntegralBase, so values above
        /// 2147483647 survive the round trip.
        /// </summary>
        [UnityEngine.SerializeField]
        private long _score;
        [ProtoMember(6, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        public long score
        {
            get { return _score; }
            set { _score = value; }
        }
        [UnityEngine.SerializeField]
        private string _country;
        [ProtoMember(7, IsRequired = true, Name=@"country", DataFormat = DataFormat.Default)]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
