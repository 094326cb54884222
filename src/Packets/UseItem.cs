/*
 * Protocol-buffer message naming a room and a user by integer ids and carrying one nested
 * UserItem; all three fields are required. The ids are written as varints and the item as a
 * length-prefixed sub-message under tag 3.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItem")]
  public class UseItem : global::ProtoBuf.IExtensible
  {
    private int _room_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private UserItem _item_data;
    /// <summary>
    /// This is the same UserItem type used in UseItemRes and the reward lists, so a decoded item
    /// can be passed between them without conversion.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public UserItem item_data
    {
      get { return _item_data; }
      set { _item_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
