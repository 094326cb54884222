/*
 * Protocol-buffer message pairing a 64-bit room_id with one nested dice message; both fields are
 * required.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseDice")]
  public class UseDice : global::ProtoBuf.IExtensible
  {
    private long _room_id;
    /// <summary>
    /// A long encoded as a varint: a room id of 1 takes one byte, and large or negative values take
    /// up to ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    private dice _dice_data;
    /// <summary>
    /// Starts null; nothing in this class creates a dice instance.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public dice dice_data
    {
      get { return _dice_data; }
      set { _dice_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
