/*
 * Holds an account's attribute snapshot as a protobuf-net message with 27 numbered members, each
 * mapped onto a private backing field. Each public property only reads or writes its field, so the
 * serializer and game code share the same storage. The backing fields carry Unity's SerializeField
 * so Unity can store and show them even though they are private. Members 1 to 26 are required and
 * always written. entertain_days is optional and is left out when it is zero. ClearBonusStageRes
 * nests this type as new_attribute_data.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
  [Serializable, ProtoContract(Name=@"AttributeUnit")]
  public class AttributeUnit : IExtensible
  {

    /// <summary>
    /// The order of the backing fields has no effect on the wire, because protobuf-net matches
    /// members by the tag numbers on the properties below.
    /// </summary>
    [UnityEngine.SerializeField]
    private int _attribute_status;
    [UnityEngine.SerializeField]
    private int _account_sid;
    [UnityEngine.SerializeField]
    private string _account_nickname;
    [UnityEngine.SerializeField]
    private string _account_conuntry;
    [UnityEngine.SerializeField]
    private int _account_status;
    [UnityEngine.SerializeField]
    private string _bind_access_id;
    [UnityEngine.SerializeField]
    private string _bind_access_token;
    [UnityEngine.SerializeField]
    private int _official_emerald;
    [UnityEngine.SerializeField]
    private int _account_emerald;
    [UnityEngine.SerializeField]
    private int _account_gold;
    [UnityEngine.SerializeField]
    private int _account_aggro;
    [UnityEngine.SerializeField]
    private int _gashapon_status;
    [UnityEngine.SerializeField]
    private long _gashapon_date;
    [UnityEngine.SerializeField]
    private int _battle_rank;
    [UnityEngine.SerializeField]
    private int _battle_experience;
    [UnityEngine.SerializeField]
    private int _present_limit;
    [UnityEngine.SerializeField]
    private int _present_amount;
    [UnityEngine.SerializeField]
    private int _attendance_month;
    [UnityEngine.SerializeField]
    private int _continuous_times;
    [UnityEngine.SerializeField]
    private long _login_date;
    [UnityEngine.SerializeField]
    private long _logout_date;
    [UnityEngine.SerializeField]
    private long _create_date;
    [UnityEngine.SerializeField]
    private int _reward_rank;
    [UnityEngine.SerializeField]
    private int _is_open_story_mode;
    [UnityEngine.SerializeField]
    private int _tutorial_progress;
    [UnityEngine.SerializeField]
    private int _first_gashapon_pet;
    [UnityEngine.SerializeField]
    private int _entertain_days;


    /// <summary>
    /// Tag 1 is the wire key for this member. Changing any tag number breaks reading data written
    /// by the other side, while the property name can change. TwosComplement is a plain varint: 0
    /// to 127 take one byte, 300 takes two, and any negative int takes ten.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"attribute_status", DataFormat = DataFormat.TwosComplement)]
    public int attribute_status
    {
      get { return _attribute_status; }
      set { _attribute_status = value; }
    }
    [ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    /// <summary>
    /// Strings are written length-prefixed in UTF-8, so a five-letter ASCII nickname costs one tag
    /// byte, one length byte and five data bytes.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name=@"account_nickname", DataFormat = DataFormat.Default)]
    public string account_nickname
    {
      get { return _account_nickname; }
      set { _account_nickname = value; }
    }
    [ProtoMember(4, IsRequired = true, Name=@"account_conuntry", DataFormat = DataFormat.Default)]
    public string account_conuntry
    {
      get { return _account_conuntry; }
      set { _account_conuntry = value; }
    }
    [ProtoMember(5, IsRequired = true, Name=@"account_status", DataFormat = DataFormat.TwosComplement)]
    public int account_status
    {
      get { return _account_status; }
      set { _account_status = value; }
    }
    [ProtoMember(6, IsRequired = true, Name=@"bind_access_id", DataFormat = DataFormat.Default)]
    public string bind_access_id
    {
      get { return _bind_access_id; }
      set { _bind_access_id = value; }
    }
    [ProtoMember(7, IsRequired = true, Name=@"bind_access_token", DataFormat = DataFormat.Default)]
    public string bind_access_token
    {
      get { return _bind_access_token; }
      set { _bind_access_token = value; }
    }
    [ProtoMember(8, IsRequired = true, Name=@"official_emerald", DataFormat = DataFormat.TwosComplement)]
    public int official_emerald
    {
      get { return _official_emerald; }
      set { _official_emerald = value; }
    }
    [ProtoMember(9, IsRequired = true, Name=@"account_emerald", DataFormat = DataFormat.TwosComplement)]
    public int account_emerald
    {
      get { return _account_emerald; }
      set { _account_emerald = value; }
    }
    [ProtoMember(10, IsRequired = true, Name=@"account_gold", DataFormat = DataFormat.TwosComplement)]
    public int account_gold
    {
      get { return _account_gold; }
      set { _account_gold = value; }
    }
    [ProtoMember(11, IsRequired = true, Name=@"account_aggro", DataFormat = DataFormat.TwosComplement)]
    public int account_aggro
    {
      get { return _account_aggro; }
      set { _account_aggro = value; }
    }
    [ProtoMember(12, IsRequired = true, Name=@"gashapon_status", DataFormat = DataFormat.TwosComplement)]
    public int gashapon_status
    {
      get { return _gashapon_status; }
      set { _gashapon_status = value; }
    }
    /// <summary>
    /// Date members such as this are 64-bit varints holding whatever number the sender supplies; no
    /// unit or time-zone conversion is applied here.
    /// </summary>
    [ProtoMember(13, IsRequired = true, Name=@"gashapon_date", DataFormat = DataFormat.TwosComplement)]
    public long gashapon_date
    {
      get { return _gashapon_date; }
      set { _gashapon_date = value; }
    }
    [ProtoMember(14, IsRequired = true, Name=@"battle_rank", DataFormat = DataFormat.TwosComplement)]
    public int battle_rank
    {
      get { return _battle_rank; }
      set { _battle_rank = value; }
    }
    [ProtoMember(15, IsRequired = true, Name=@"battle_experience", DataFormat = DataFormat.TwosComplement)]
    public int battle_experience
    {
      get { return _battle_experience; }
      set { _battle_experience = value; }
    }
    [ProtoMember(16, IsRequired = true, Name=@"present_limit", DataFormat = DataFormat.TwosComplement)]
    public int present_limit
    {
      get { return _present_limit; }
      set { _present_limit = value; }
    }
    [ProtoMember(17, IsRequired = true, Name=@"present_amount", DataFormat = DataFormat.TwosComplement)]
    public int present_amount
    {
      get { return _present_amount; }
      set { _present_amount = value; }
    }
    [ProtoMember(18, IsRequired = true, Name=@"attendance_month", DataFormat = DataFormat.TwosComplement)]
    public int attendance_month
    {
      get { return _attendance_month; }
      set { _attendance_month = value; }
    }
    [ProtoMember(19, IsRequired = true, Name=@"continuous_times", DataFormat = DataFormat.TwosComplement)]
    public int continuous_times
    {
      get { return _continuous_times; }
      set { _continuous_times = value; }
    }
    [ProtoMember(20, IsRequired = true, Name=@"login_date", DataFormat = DataFormat.TwosComplement)]
    public long login_date
    {
      get { return _login_date; }
      set { _login_date = value; }
    }
    [ProtoMember(21, IsRequired = true, Name=@"logout_date", DataFormat = DataFormat.TwosComplement)]
    public long logout_date
    {
      get { return _logout_date; }
      set { _logout_date = value; }
    }
    [ProtoMember(22, IsRequired = true, Name=@"create_date", DataFormat = DataFormat.TwosComplement)]
    public long create_date
    {
      get { return _create_date; }
      set { _create_date = value; }
    }
    [ProtoMember(23, IsRequired = true, Name=@"reward_rank", DataFormat = DataFormat.TwosComplement)]
    public int reward_rank
    {
      get { return _reward_rank; }
      set { _reward_rank = value; }
    }
    /// <summary>
    /// This member is an int rather than a bool, so any varint value is accepted; nothing here
    /// limits it to 0 or 1.
    /// </summary>
    [ProtoMember(24, IsRequired = true, Name=@"is_open_story_mode", DataFormat = DataFormat.TwosComplement)]
    public int is_open_story_mode
    {
      get { return _is_open_story_mode; }
      set { _is_open_story_mode = value; }
    }
    [ProtoMember(25, IsRequired = true, Name=@"tutorial_progress", DataFormat = DataFormat.TwosComplement)]
    public int tutorial_progress
    {
      get { return _tutorial_progress; }
      set { _tutorial_progress = value; }
    }
    [ProtoMember(26, IsRequired = true, Name=@"first_gashapon_pet", DataFormat = DataFormat.TwosComplement)]
    public int first_gashapon_pet
    {
      get { return _first_gashapon_pet; }
      set { _first_gashapon_pet = value; }
    }
    /// <summary>
    /// This is the only optional member. With DefaultValue 0, protobuf-net skips writing it when it
    /// is 0, and a message without tag 27 leaves the field at 0. The reader therefore cannot tell 0
    /// apart from absent.
    /// </summary>
    [ProtoMember(27, IsRequired = false, Name=@"entertain_days", DataFormat = DataFormat.TwosComplement)]
    [System.ComponentModel.DefaultValue(default(int))]
    public int entertain_days
    {
      get { return _entertain_days; }
      set { _entertain_days = value; }
    }

    /// <summary>
    /// Holds wire fields with tags this class does not declare, such as a tag 28, so they are kept
    /// and written back out.
    /// </summary>
    [UnityEngine.SerializeField]
    private IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation used by protobuf-net. When createIfMissing is true, the
    /// helper creates the store through the ref field on first use; otherwise it can return null if
    /// nothing unknown was read.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
