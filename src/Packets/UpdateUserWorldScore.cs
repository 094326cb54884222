/*
 * Protocol-buffer message carrying battle_status, room_id and score as required integers, plus a
 * repeated list of UserItem entries. The integers are always written. Each list entry becomes its
 * own length-prefixed record under tag 4, and decoding appends these records to the list created
 * with the object.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserWorldScore")]
  public class UpdateUserWorldScore : global::ProtoBuf.IExtensible
  {
    private int _battle_status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battle_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_status
    {
      get { return _battle_status; }
      set { _battle_status = value; }
    }
    private int _room_id;
    /// <summary>
    /// Declared as int, so this message carries only room ids within the 32-bit signed range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    private int _score;
    /// <summary>
    /// A score of 300 encodes as the varint bytes 0xAC 0x02.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }
    private readonly global::System.Collections.Generic.List<UserItem> _use_item_data = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(4, Name=@"use_item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> use_item_data
    {
      get { return _use_item_data; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
