/*
 * One protobuf-net result message with four required integers at tags 1 to 4 and two required
 * sub-messages: a UserPet at tag 5 and a TransformUnit at tag 6.
 * GashaponResponses.gashapon_responses holds a list of these.
 */
using System;
using ProtoBuf;
namespace Packet
{
    [Serializable, ProtoContract(Name=@"GashaponRes")]
    public partial class GashaponRes : IExtensible
    {
        public GashaponRes() {}
        
        /// <summary>
        /// All four integer fields use plain varints. A value of 0 is still written, because
        /// IsRequired is set; for serial_number that gives the two bytes 08 00.
        /// </summary>
        private int _serial_number;
        [ProtoMember(1, IsRequired = true, Name=@"serial_number", DataFormat = DataFormat.TwosComplement)]
        public int serial_number
        {
            get { return _serial_number; }
            set { _serial_number = value; }
        }
        private int _gashapon_status;
        [ProtoMember(2, IsRequired = true, Name=@"gashapon_status", DataFormat = DataFormat.TwosComplement)]
        public int gashapon_status
        {
            get { return _gashapon_status; }
            set { _gashapon_status = value; }
        }
        private int _gashapon_code;
        [ProtoMember(3, IsRequired = true, Name=@"gashapon_code", DataFormat = DataFormat.TwosComplement)]
        public int gashapon_code
        {
            get { return _gashapon_code; }
            set { _gashapon_code = value; }
        }
        private int _gashapon_rarity;
        [ProtoMember(4, IsRequired = true, Name=@"gashapon_rarity", DataFormat = DataFormat.TwosComplement)]
        public int gashapon_rarity
        {
            get { return _gashapon_rarity; }
            set { _gashapon_rarity = value; }
        }
        /// <summary>
        /// DataFormat.Default writes the UserPet as a length-delimited nested message. The key byte
        /// 0x2A (tag 5, wire type 2) comes first, then the byte length of the encoded pet.
        /// </summary>
        private UserPet _gashapon_pet;
        [ProtoMember(5, IsRequired = true, Name=@"gashapon_pet", DataFormat = DataFormat.Default)]
        public UserPet gashapon_pet
        {
            get { return _gashapon_pet; }
            set { _gashapon_pet = value; }
        }
        /// <summary>
        /// Uses the same nested encoding as gashapon_pet, with key byte 0x32 for tag 6.
        /// </summary>
        private TransformUnit _gashapon_transform;
        [ProtoMember(6, IsRequired = true, Name=@"gashapon_transform", DataFormat = DataFormat.Default)]
        public TransformUnit gashapon_transform
        {
            get { return _gashapon_transform; }
            set { _gashapon_transform = value; }
        }
        /// <summary>
        /// Holds fields that the contract does not declare, so they survive a read-then-write round
        /// trip. The object is created on first need when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
