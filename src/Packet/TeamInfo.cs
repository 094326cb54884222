/*
 * Defines protobuf-net contracts for room join, leave, list, open, round-end and step exchanges,
 * most of them as a plain class and a matching Res class. Each class stores its values in private
 * fields behind get/set properties, and the ProtoMember tag numbers fix the wire layout that both
 * sides must share. Nested fields refer to message types declared elsewhere in the Packet
 * namespace, and RoomListRes carries a list of the room contract. Every class keeps unknown fields
 * through the shared extension helper, and instances share no state, so the only required order is
 * setting values before serializing.
 */
namespace Packet
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;

        /// <summary>
        /// Seven required fields, two of them nested messages; all are written on serialization,
        /// defaults included.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomJoin")]
        public class RoomJoin : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private int _room_id;
            private string _player_name;
            private string _sns_id;
            /// <summary>
            /// Holds a reference to a nested team message, null until assigned.
            /// </summary>
            private Packet.team _team_data;
            private string _country;
            private Packet.RankData _standing_data;
            private global::ProtoBuf.IExtension extensionObject;

            /// <summary>
            /// An int under TwosComplement: a status of 1 takes one byte, a status of -1 takes ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            /// <summary>
            /// Declared int here, while several later contracts use long for the same field name;
            /// TwosComplement writes the same varint bytes for equal values of either type.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }

            /// <summary>
            /// Strings are written as length-prefixed UTF-8 under tag 3.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string player_name
            {
                get { return _player_name; }
                set { _player_name = value; }
            }
            
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string sns_id
            {
                get { return _sns_id; }
                set { _sns_id = value; }
            }

            /// <summary>
            /// Default format on a message field writes the team object as an embedded message
            /// under tag 5.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public Packet.team team_data
            {
                get { return _team_data; }
                set { _team_data = value; }
            }


            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string country
            {
                get { return _country; }
                set { _country = value; }
            }

            /// <summary>
            /// Tag 7 carries a nested RankData message, written in the same embedded form as
            /// team_data.
            /// </summary>
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public Packet.RankData standing_data
            {
                get { return _standing_data; }
                set { _standing_data = value; }
            }

            /// <summary>
            /// Creates the extension store only when asked and keeps it in extensionObject, so
            /// unrecognized fields read into this instance can be written back out.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Carries a required status integer and a required nested RankData message.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomJoinRes")]
        public class RoomJoinRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private Packet.RankData _standing_data;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public Packet.RankData standing_data
            {
                get { return _standing_data; }
                set { _standing_data = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
        
        /// <summary>
        /// A single 64-bit identifier under tag 1.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomLeave")]
        public class RoomLeave : global::ProtoBuf.IExtensible
        {
            private long _room_id;
            private global::ProtoBuf.IExtension extensionObject;

            /// <summary>
            /// As a varint, a room id of 300 takes two bytes, no matter that the field is declared
            /// long.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Only a required status integer, which is written even when it is 0.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomLeaveRes")]
        public class RoomLeaveRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Two required doubles under tags 1 and 2.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomList")]
        public class RoomList : global::ProtoBuf.IExtensible
        {
            private double _latitude;
            private double _longitude;
            private global::ProtoBuf.IExtension extensionObject;

            /// <summary>
            /// The tag number and data format form part of the wire contract; changing either one
            /// breaks reading data from a peer that still uses the old values.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"latitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public double latitude
            {
                get { return _latitude; }
                set { _latitude = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"longitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public double longitude
            {
                get { return _longitude; }
                set { _longitude = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// A status integer followed by a repeated field of room messages.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomListRes")]
        public class RoomListRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            /// <summary>
            /// Readonly and created with the instance, so room_data is never null; an empty list
            /// writes no tag-2 entries at all.
            /// </summary>
            private readonly global::System.Collections.Generic.List<Packet.room> _room_data = new global::System.Collections.Generic.List<Packet.room>();
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            /// <summary>
            /// Each room is written as its own length-prefixed message under tag 2, and
            /// deserializing into an existing instance adds to the items already present.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"room_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<Packet.room> room_data
            {
                get { return _room_data; }
            }
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Carries a long room identifier under tag 1.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoommateData")]
        public class RoommateData : global::ProtoBuf.IExtensible
        {
            private long _room_id;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Pairs a status integer with a nested team message, null until assigned.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoommateDataRes")]
        public class RoommateDataRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private Packet.team _team_data;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public Packet.team team_data
            {
                get { return _team_data; }
                set { _team_data = value; }
            }

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Five required fields: two strings, two doubles and a nested team message.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomOpen")]
        public class RoomOpen : global::ProtoBuf.IExtensible
        {            
            private string _room_name;
            private double _latitude;
            private double _longitude;
            private string _sns_id;
            private Packet.team _team_data;
            private global::ProtoBuf.IExtension extensionObject;


            /// <summary>
            /// Tag 1 here is a string, unlike the integer tag 1 in most other contracts in this
            /// namespace; tag numbers are scoped to each message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string room_name
            {
                get { return _room_name; }
                set { _room_name = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"latitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public double latitude
            {
                get { return _latitude; }
                set { _latitude = value; }
            }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"longitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public double longitude
            {
                get { return _longitude; }
                set { _longitude = value; }
            }
            
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string sns_id
            {
                get { return _sns_id; }
                set { _sns_id = value; }
            }

            /// <summary>
            /// The nested team object is written under tag 5 as an embedded message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public Packet.team team_data
            {
                get { return _team_data; }
                set { _team_data = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Returns a status integer together with a 64-bit room identifier.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoomOpenRes")]
        public class RoomOpenRes : global::ProtoBuf.IExtensible
        {                  
            private int _status_code;
            private long _room_id;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Two required longs, room_id and user_sid, with the same tags as StepNumber.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoundEnd")]
        public class RoundEnd : global::ProtoBuf.IExtensible
        {
            private long _room_id;
            private long _user_sid;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }

            /// <summary>
            /// A long under TwosComplement, so a negative value always costs ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long user_sid
            {
                get { return _user_sid; }
                set { _user_sid = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Status-only contract; a status of 0 is still written.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RoundEndRes")]
        public class RoundEndRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Same field set and tags as RoundEnd, so the bytes alone do not tell the two apart; the
        /// receiver must already know which contract to read.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StepNumber")]
        public class StepNumber : global::ProtoBuf.IExtensible
        {
            private long _room_id;
            private long _user_sid;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long user_sid
            {
                get { return _user_sid; }
                set { _user_sid = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// A status integer plus an int step_id under tag 2.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StepNumberRes")]
        public class StepNumberRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private int _step_id;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"step_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int step_id
            {
                get { return _step_id; }
                set { _step_id = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Extends the RoundEnd layout with an int step_id under tag 3.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendStepNumber")]
        public class SendStepNumber : global::ProtoBuf.IExtensible
        {
            private long _room_id;
            private long _user_sid;
            private int _step_id;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long room_id
            {
                get { return _room_id; }
                set { _room_id = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long user_sid
            {
                get { return _user_sid; }
                set { _user_sid = value; }
            }

            /// <summary>
            /// Tag 3 is the only int in this contract; the other two fields are long.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"step_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int step_id
            {
                get { return _step_id; }
                set { _step_id = value; }
            }
            
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        /// <summary>
        /// Carries only a required status integer.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SendStepNumberRes")]
        public class SendStepNumberRes : global::ProtoBuf.IExtensible
        {
            private int _status_code;
            private global::ProtoBuf.IExtension extensionObject;

            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status_code
            {
                get { return _status_code; }
                set { _status_code = value; }
            }

            /// <summary>
            /// Uses the same extension helper as every other contract here, so unknown fields
            /// survive a read-then-write round trip.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
}
