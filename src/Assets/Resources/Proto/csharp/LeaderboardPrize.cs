/*
 * A protobuf-net prize rule with a cycle_code string, a least_win_times threshold and a rank
 * section given by lower and upper bounds. It also has three reward and quantity pairs at tags 5
 * to 10. Every field is required, so all ten are written on each serialization, including reward
 * slots left at zero. The class only carries data: it does not check that lower is at most upper,
 * or that quantities match rewards.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"LeaderboardPrize")]
    public partial class LeaderboardPrize : IExtensible
    {
        public LeaderboardPrize() {}
        
        /// <summary>
        /// A length-delimited string at tag 1, starting with key byte 0x0A.
        /// </summary>
        private string _cycle_code;
        [ProtoMember(1, IsRequired = true, Name=@"cycle_code", DataFormat = DataFormat.Default)]
        public string cycle_code
        {
            get { return _cycle_code; }
            set { _cycle_code = value; }
        }
        private int _least_win_times;
        [ProtoMember(2, IsRequired = true, Name=@"least_win_times", DataFormat = DataFormat.TwosComplement)]
        public int least_win_times
        {
            get { return _least_win_times; }
            set { _least_win_times = value; }
        }
        /// <summary>
        /// The bounds are stored exactly as given. This code never validates them and never decides
        /// whether either end is inclusive.
        /// </summary>
        private int _rank_section_lower;
        [ProtoMember(3, IsRequired = true, Name=@"rank_section_lower", DataFormat = DataFormat.TwosComplement)]
        public int rank_section_lower
        {
            get { return _rank_section_lower; }
            set { _rank_section_lower = value; }
        }
        private int _rank_section_upper;
        [ProtoMember(4, IsRequired = true, Name=@"rank_section_upper", DataFormat = DataFormat.TwosComplement)]
        public int rank_section_upper
        {
            get { return _rank_section_upper; }
            set { _rank_section_upper = value; }
        }
        /// <summary>
        /// Each reward and quantity are paired only by their number: reward_1 with quantity_1 at
        /// tags 5 and 6, reward_2 with quantity_2 at 7 and 8, and reward_3 with quantity_3 at 9 and
        /// 10.
        /// </summary>
        private int _reward_1;
        [ProtoMember(5, IsRequired = true, Name=@"reward_1", DataFormat = DataFormat.TwosComplement)]
        public int reward_1
        {
            get { return _reward_1; }
            set { _reward_1 = value; }
        }
        private int _quantity_1;
        [ProtoMember(6, IsRequired = true, Name=@"quantity_1", DataFormat = DataFormat.TwosComplement)]
        public int quantity_1
        {
            get { return _quantity_1; }
            set { _quantity_1 = value; }
        }
        private int _reward_2;
        [ProtoMember(7, IsRequired = true, Name=@"reward_2", DataFormat = DataFormat.TwosComplement)]
        public int reward_2
        {
            get { return _reward_2; }
            set { _reward_2 = value; }
        }
        private int _quantity_2;
        [ProtoMember(8, IsRequired = true, Name=@"quantity_2", DataFormat = DataFormat.TwosComplement)]
        public int quantity_2
        {
            get { return _quantity_2; }
            set { _quantity_2 = value; }
        }
        private int _reward_3;
        [ProtoMember(9, IsRequired = true, Name=@"reward_3", DataFormat = DataFormat.TwosComplement)]
        public int reward_3
        {
            get { return _reward_3; }
            set { _reward_3 = value; }
        }
        /// <summary>
        /// Tag 10 has key byte 0x50, from 10 shifted left by three with wire type 0. Every tag here
        /// is below 16, so each key fits in one byte.
        /// </summary>
        private int _quantity_3;
        [ProtoMember(10, IsRequired = true, Name=@"quantity_3", DataFormat = DataFormat.TwosComplement)]
        public int quantity_3
        {
            get { return _quantity_3; }
            set { _quantity_3 = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
