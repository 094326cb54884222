/*
 * Returns a status code, a room id and an embedded AttributeUnit, all required.
 */
using ProtoBuf;
using System;

namespace Packet
{
    [Serializable, ProtoContract(Name = @"QuickBattleRes")]
    public class QuickBattleRes : IExtensible
    {
        private int _status_code;
        [ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }

        /// <summary>
        /// room_id is an int varint. A room number below 128, for example, takes two bytes with its
        /// tag.
        /// </summary>
        private int _room_id;
        [ProtoMember(2, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public int room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }

        /// <summary>
        /// This reference field starts null. Decoding creates the AttributeUnit only when tag 3 is
        /// present, so readers should expect null if the field was not sent.
        /// </summary>
        private AttributeUnit _attribute_data;
        [ProtoMember(3, IsRequired = true, Name = @"attribute_data", DataFormat = DataFormat.Default)]
        public AttributeUnit attribute_data
        {
            get { return _attribute_data; }
            set { _attribute_data = value; }
        }

        /// <summary>
        /// Holds unknown tags seen during decoding so they survive a round trip.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
