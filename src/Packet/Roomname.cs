/*
 * Defines protobuf-net contracts for one room entry, which holds scalar fields plus a list of
 * nested pet messages, and for a request and response pair that carry integers only. Properties
 * map one to one onto private fields, and tag numbers fix the wire layout. The list in room is
 * created with the instance and exposed without a setter, so deserialization fills the existing
 * list instead of replacing it. Each class also keeps unrecognized fields through the shared
 * extension helper.
 */
namespace Packet
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

        /// <summary>
        /// Ten required scalar or string fields under tags 1 to 5 and 7 to 11, with the repeated
        /// pet list under tag 6 between them.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"room")]
        public class room : global::ProtoBuf.IExtensible
        {
            private int _id;
            private string _name;
            private string _owner_name;
            private int _bead_type;
            private int _captain;
            /// <summary>
            /// Readonly and created at construction, so pet_list is never null and callers add or
            /// remove items rather than assign a new list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<Packet.UserPet> _pet_list = new global::System.Collections.Generic.List<Packet.UserPet>();
            private string _sns_id;
            private int _item_code;
            private int _dice_code;
            private string _country;
            /// <summary>
            /// A double field; this value is not restricted to whole numbers the way the integer
            /// fields are.
            /// </summary>
            private double _distance;
            private global::ProtoBuf.IExtension extensionObject;
            public room() {}

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"owner_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string owner_name
            {
                get { return _owner_name; }
                set { _owner_name = value; }
            }
            
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"bead_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int bead_type
            {
                get { return _bead_type; }
                set { _bead_type = value; }
            }

            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"captain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int captain
            {
                get { return _captain; }
                set { _captain = value; }
            }        

            /// <summary>
            /// Repeated fields take no IsRequired; an empty list writes nothing, and each element
            /// is written as its own length-prefixed entry under tag 6. Deserializing into an
            /// instance that already has items appends to them.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, Name=@"pet_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<Packet.UserPet> pet_list
            {
                get { return _pet_list; }
            }

            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string sns_id
            {
                get { return _sns_id; }
                set { _sns_id = value; }
            }

            [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"item_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int item_code
            {
                get { return _item_code; }
                set { _item_code = value; }
            }

            [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"dice_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dice_code
            {
                get { return _dice_code; }
                set { _dice_code = value; }
            }

            /// <summary>
            /// Strings use DataFormat.Default, which writes UTF-8 bytes behind a length prefix.
            /// </summary>
            [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string country
            {
                get { return _country; }
                set { _country = value; }
            }

            /// <summary>
            /// Tag 11 is the highest number in this contract.
            /// </summary>
            [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"distance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public double distance
            {
                get { return _distance; }
                set { _distance = value; }
            }

            /// <summary>
            /// Same lazy pattern as the other contracts: the extension store exists only after a
            /// call with createIfMissing true.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
                
        /// <summary>
        /// Has no explicit constructor; the compiler-supplied parameterless one is what
        /// protobuf-net uses to create instances.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShoppingMallVersion")]
        public class ShoppingMallVersion : global::ProtoBuf.IExtensible
        {
            private int _product_type;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"product_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int product_type
            {
                get { return _product_type; }
                set { _product_type = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Two required integers, so a status of 0 and a version of 0 are both still written.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShoppingMallVersionRes")]
        public class ShoppingMallVersionRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private int _version_id;
            private global::ProtoBuf.IExtension extensionObject;


            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"version_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int version_id
            {
                get { return _version_id; }
                set { _version_id = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
}
