/*
 * Protobuf contract for one owned item: account, item code, type, amount, status, a compose key,
 * take status, and create and expire times. All nine members are required and keep field numbers 1
 * to 9. Numbers are two's-complement varints, so a small positive value takes one byte but -1
 * takes ten.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserItem")]
  public class UserItem : global::ProtoBuf.IExtensible
  {
    [global::UnityEngine.SerializeField]
    private int _account_sid;
    /// <summary>
    /// Field numbers, not names, identify members on the wire, so renaming a property keeps old
    /// data readable but renumbering breaks it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _item_code;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_code
    {
      get { return _item_code; }
      set { _item_code = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _item_type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_type
    {
      get { return _item_type; }
      set { _item_type = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _item_amount;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_amount
    {
      get { return _item_amount; }
      set { _item_amount = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _item_status;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"item_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_status
    {
      get { return _item_status; }
      set { _item_status = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _ComposeKey;
    /// <summary>
    /// The only string member, written in the default format: UTF-8 bytes with a length prefix.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ComposeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ComposeKey
    {
      get { return _ComposeKey; }
      set { _ComposeKey = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _take_status;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"take_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int take_status
    {
      get { return _take_status; }
      set { _take_status = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _create_date;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long create_date
    {
      get { return _create_date; }
      set { _create_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _expire_date;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long expire_date
    {
      get { return _expire_date; }
      set { _expire_date = value; }
    }
    /// <summary>
    /// Null until first needed. It keeps unknown fields read from data so they are written back
    /// out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// An explicit interface implementation, so it is reachable only through an IExtensible
    /// reference, which is how protobuf-net reaches it while reading and writing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
