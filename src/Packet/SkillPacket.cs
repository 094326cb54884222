/*
 * Defines one protobuf-net contract that groups an integer, a list of integers and a list of
 * floats, together with a single float. Both lists are created with the instance and have no
 * setter, so they are never null and deserialization appends to them.
 */
namespace Packet
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"skillData")]
        public class skillData : global::ProtoBuf.IExtensible
        {
			private int _character_id;
			/// <summary>
			/// Not packed, so every id is written with its own tag byte (16 for field 2) followed
			/// by its varint, e.g. ids 3 and 7 take four bytes in all.
			/// </summary>
			private readonly global::System.Collections.Generic.List<int> _skill_id = new global::System.Collections.Generic.List<int>();
			private float _active_rate;
			private readonly global::System.Collections.Generic.List<float> _additional_rate = new global::System.Collections.Generic.List<float>();
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int character_id
            {
                get { return _character_id; }
                set { _character_id = value; }
            }

            [global::ProtoBuf.ProtoMember(2, Name=@"skill_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> skill_id
            {
                get { return _skill_id; }
            }

            /// <summary>
            /// FixedSize writes the float as four raw bytes, so every value costs the same whatever
            /// its magnitude.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"active_rate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public float active_rate
            {
                get { return _active_rate; }
                set { _active_rate = value; }
            }

            /// <summary>
            /// Each element gets a one-byte tag (37) plus four bytes; three rates therefore take
            /// fifteen bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, Name=@"additional_rate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public global::System.Collections.Generic.List<float> additional_rate
            {
                get { return _additional_rate; }
            }
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
}
