/*
 * Defines protobuf-net message contracts whose instances carry the single-player stage and
 * bonus-stage values through serialization. Each class keeps its data in private backing fields
 * and exposes them through plain get/set properties. The field number in each ProtoMember
 * attribute, not the property order, decides where a value sits on the wire. Every class
 * implements IExtensible through one shared helper, so fields the contract does not know can still
 * be kept with the instance. No state is shared between instances, and no call order is required
 * beyond setting values before serializing.
 */
namespace Packet
{
    using global::System;
    using global::System.Collections.Generic;
    using global::ProtoBuf;


    /// <summary>
    /// The contract name here is what the serializer reports for this message, so it must match the
    /// peer's schema name even if the C# class is renamed.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SinglePlayerStage")]
    public class SinglePlayerStage : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// SerializeField makes the Unity serializer store this private field as well,
        /// independently of the protobuf path.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private int _stage_index;

        /// <summary>
        /// Stays null until GetExtensionObject is called with createIfMissing set to true; it then
        /// holds data for field numbers this class does not declare.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private global::ProtoBuf.IExtension extensionObject;

        public SinglePlayerStage() { }

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds the default 0, so a
        /// zero stage index still appears on the wire; TwosComplement writes it as a plain varint,
        /// e.g. 5 takes one byte and -1 takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stage_index
        {
            get { return _stage_index; }
            set { _stage_index = value; }
        }

        /// <summary>
        /// Passes the field by ref so the library can create the extension store on demand and
        /// write it back into extensionObject; with createIfMissing false and nothing stored, the
        /// field stays null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }

  
    /// <summary>
    /// Three required integer fields under tags 1 to 3; all of them are written on every
    /// serialization, zeros included.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SinglePlayerStageRes")]
    public class SinglePlayerStageRes : global::ProtoBuf.IExtensible
    {

        [global::UnityEngine.SerializeField]
        private int _status_code;

        [global::UnityEngine.SerializeField]
        private int _stage_index;

        [global::UnityEngine.SerializeField]
        private int _room_id;

        [global::UnityEngine.SerializeField]
        private global::ProtoBuf.IExtension extensionObject;

        public SinglePlayerStageRes() { }

        /// <summary>
        /// Tag 1 is fixed by the contract; changing the number breaks reading data written by a
        /// peer that still uses the old one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"stage_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stage_index
        {
            get { return _stage_index; }
            set { _stage_index = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int room_id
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
    /// Pairs an int identifier with two 64-bit values, all required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SingleStageUnit")]
    public class SingleStageUnit : global::ProtoBuf.IExtensible
    {
        [global::UnityEngine.SerializeField]
        private int _stage_id;

        [global::UnityEngine.SerializeField]
        private long _starting_date;

        /// <summary>
        /// Declared long, so values beyond the int range survive a round trip; as varints, 300
        /// takes two bytes.
        /// </summary>
        [global::UnityEngine.SerializeField]
        private long _expiry_date;
        [global::UnityEngine.SerializeField]
        private global::ProtoBuf.IExtension extensionObject;

        public SingleStageUnit() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        /// <summary>
        /// A long under TwosComplement is a signed varint, so negative values always cost ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"starting_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long starting_date
        {
            get { return _starting_date; }
            set { _starting_date = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"expiry_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long expiry_date
        {
            get { return _expiry_date; }
            set { _expiry_date = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }

    /// <summary>
    /// Unlike the three contracts above, its fields carry no SerializeField, so the Unity
    /// serializer does not store them, while protobuf-net still does.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StartBonusStage")]
    public class StartBonusStage : global::ProtoBuf.IExtensible
    {
        private int _bonus_stage_id;
        private global::ProtoBuf.IExtension extensionObject;

        public StartBonusStage() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int bonus_stage_id
        {
            get { return _bonus_stage_id; }
            set { _bonus_stage_id = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }

    /// <summary>
    /// Mixes two integers with two nested message fields whose types live elsewhere in the Packet
    /// namespace.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"StartBonusStageRes")]
    public class StartBonusStageRes : global::ProtoBuf.IExtensible
    {

        private int _status_code;

        private int _bonus_stage_id;

        /// <summary>
        /// Reference-typed fields start as null and stay null until a caller or the deserializer
        /// assigns an instance.
        /// </summary>
        private Packet.BonusStageInfo _stage_info;

        private Packet.BonusStageOpeningInfo _bonus_stage_opening_info;

        private global::ProtoBuf.IExtension extensionObject;

        public StartBonusStageRes() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int bonus_stage_id
        {
            get { return _bonus_stage_id; }
            set { _bonus_stage_id = value; }
        }

        /// <summary>
        /// DataFormat.Default on a message-typed member writes the nested object as a
        /// length-prefixed embedded message under tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"stage_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Packet.BonusStageInfo stage_info
        {
            get { return _stage_info; }
            set { _stage_info = value; }
        }

        /// <summary>
        /// Tag 4 is the last field in this contract; a new field needs a tag number not used above.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"bonus_stage_opening_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Packet.BonusStageOpeningInfo bonus_stage_opening_info
        {
            get { return _bonus_stage_opening_info; }
            set { _bonus_stage_opening_info = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }
}
