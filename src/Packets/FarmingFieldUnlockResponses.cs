/*
 * Holds the reply to a farming field unlock: a status code, a tree number and type, and a target
 * date. Subscribers attach to the static resultEvent, which stays across replies until they are
 * removed or Reset clears it.
 */
namespace Packet
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingFieldUnlockResponses")]
  public class FarmingFieldUnlockResponses : global::ProtoBuf.IExtensible
  {
    public static event global::System.Action<FarmingFieldUnlockResponses> resultEvent;

    public static void Reset()
    {
      resultEvent = null;
    }

    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _tree_number;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"tree_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tree_number
    {
      get { return _tree_number; }
      set { _tree_number = value; }
    }
    private int _tree_type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"tree_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tree_type
    {
      get { return _tree_type; }
      set { _tree_type = value; }
    }
    private long _target_date;
    /// <summary>
    /// The date is a 64-bit integer written as a plain varint. IsRequired makes protobuf-net write
    /// it even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"target_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long target_date
    {
      get { return _target_date; }
      set { _target_date = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Keeps fields the decoder does not recognise so they survive when the message is written
    /// again.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
