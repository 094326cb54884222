/*
 * Describes one friend link as a protobuf-net message: four required strings, an integer status
 * and a 64-bit date. Each string is length-prefixed on the wire and starts as null, so a new
 * instance has no key or ids until they are assigned or read.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFriend")]
  public class UserFriend : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Tags 1 to 4 are all strings. Swapping their numbers would make the other side read access
    /// ids into the wrong properties without any error.
    /// </summary>
    private string _compose_key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"compose_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string compose_key
    {
      get { return _compose_key; }
      set { _compose_key = value; }
    }
    private string _user_access_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_access_id
    {
      get { return _user_access_id; }
      set { _user_access_id = value; }
    }
    private string _friend_access_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"friend_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string friend_access_id
    {
      get { return _friend_access_id; }
      set { _friend_access_id = value; }
    }
    private string _friend_name;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"friend_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string friend_name
    {
      get { return _friend_name; }
      set { _friend_name = value; }
    }
    /// <summary>
    /// Status and gift date are varints. Because they are required, 0 is written too, so a reader
    /// cannot tell an unset value from a real zero.
    /// </summary>
    private int _friend_status;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"friend_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int friend_status
    {
      get { return _friend_status; }
      set { _friend_status = value; }
    }
    private long _gift_date;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"gift_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long gift_date
    {
      get { return _gift_date; }
      set { _gift_date = value; }
    }
    /// <summary>
    /// Keeps unknown tags from the stream so they are written back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
