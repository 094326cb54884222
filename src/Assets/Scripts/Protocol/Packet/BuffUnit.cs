/*
 * Describes one buff record as a protobuf-net message with ten required members: nine 32-bit ints
 * and a 64-bit expire_date, all written as varints. Each property only wraps its private field,
 * and unknown wire fields go to the extension store.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
        [Serializable, ProtoContract(Name=@"BuffUnit")]
  public class BuffUnit : IExtensible
  {
        private int _RecNo;
    [ProtoMember(1, IsRequired = true, Name=@"RecNo", DataFormat = DataFormat.TwosComplement)]
    public int RecNo
    {
      get { return _RecNo; }
      set { _RecNo = value; }
    }
        private int _account_sid;
    [ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
        private int _buff_code;
    [ProtoMember(3, IsRequired = true, Name=@"buff_code", DataFormat = DataFormat.TwosComplement)]
    public int buff_code
    {
      get { return _buff_code; }
      set { _buff_code = value; }
    }
        private int _buff_socket;
    [ProtoMember(4, IsRequired = true, Name=@"buff_socket", DataFormat = DataFormat.TwosComplement)]
    public int buff_socket
    {
      get { return _buff_socket; }
      set { _buff_socket = value; }
    }
        private int _buff_type;
    [ProtoMember(5, IsRequired = true, Name=@"buff_type", DataFormat = DataFormat.TwosComplement)]
    public int buff_type
    {
      get { return _buff_type; }
      set { _buff_type = value; }
    }
        private int _buff_effect;
    [ProtoMember(6, IsRequired = true, Name=@"buff_effect", DataFormat = DataFormat.TwosComplement)]
    public int buff_effect
    {
      get { return _buff_effect; }
      set { _buff_effect = value; }
    }
        private int _buff_rarity;
    [ProtoMember(7, IsRequired = true, Name=@"buff_rarity", DataFormat = DataFormat.TwosComplement)]
    public int buff_rarity
    {
      get { return _buff_rarity; }
      set { _buff_rarity = value; }
    }
        /// <summary>
        /// parent_type and parent_code under tags 8 and 9 are separate fields. The class does not
        /// link them, but both are required, so both are always written, even at 0.
        /// </summary>
        private int _parent_type;
    [ProtoMember(8, IsRequired = true, Name=@"parent_type", DataFormat = DataFormat.TwosComplement)]
    public int parent_type
    {
      get { return _parent_type; }
      set { _parent_type = value; }
    }
        private int _parent_code;
    [ProtoMember(9, IsRequired = true, Name=@"parent_code", DataFormat = DataFormat.TwosComplement)]
    public int parent_code
    {
      get { return _parent_code; }
      set { _parent_code = value; }
    }
        /// <summary>
        /// expire_date is a long written as a varint. A value such as 1,700,000,000 takes five
        /// bytes, and a negative value takes ten.
        /// </summary>
        private long _expire_date;
    [ProtoMember(10, IsRequired = true, Name=@"expire_date", DataFormat = DataFormat.TwosComplement)]
    public long expire_date
    {
      get { return _expire_date; }
      set { _expire_date = value; }
    }
    /// <summary>
    /// Unknown fields read into this message are kept here and written back when it is serialized.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
