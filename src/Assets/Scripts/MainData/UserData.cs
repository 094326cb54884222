/*
 * Holds one account's full state as a protobuf-net message: scalar counters and dates, three
 * embedded messages, five lists and two optional fields, tagged 1 to 30. The non-list fields up to
 * 27 are required and always written, while 28 and 29 are left out when zero. Each private field
 * also carries SerializeField, so Unity's serializer can store the same state apart from the wire
 * path, which goes through the public properties. The lists have no setters, so protobuf-net fills
 * the instances created by the field initializers.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserData")]
  public class UserData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// SerializeField exposes the private backing field to Unity serialization and the Inspector.
    /// The ProtoMember attribute sits on the property instead.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _account_sid;
    /// <summary>
    /// Tag 1 is required and varint-encoded, so a value of 0 is still written. Keep the tag number
    /// fixed when editing, because it is what the other side matches on.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _account_nickname;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string account_nickname
    {
      get { return _account_nickname; }
      set { _account_nickname = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _account_status;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"account_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_status
    {
      get { return _account_status; }
      set { _account_status = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _account_level;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"account_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_level
    {
      get { return _account_level; }
      set { _account_level = value; }
    }
    /// <summary>
    /// Unlike the int counters around it, experience is a 64-bit value, so it can exceed int range.
    /// A negative value would take ten bytes as a twos-complement varint.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _account_exp;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"account_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long account_exp
    {
      get { return _account_exp; }
      set { _account_exp = value; }
    }
    [global::UnityEngine.SerializeField]
    private string _account_country;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"account_country", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string account_country
    {
      get { return _account_country; }
      set { _account_country = value; }
    }
    /// <summary>
    /// There are two separate emerald counters, under tags 7 and 8. Nothing in this class sums them
    /// or keeps them consistent.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _official_emerald;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"official_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int official_emerald
    {
      get { return _official_emerald; }
      set { _official_emerald = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _account_emerald;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"account_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_emerald
    {
      get { return _account_emerald; }
      set { _account_emerald = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _account_gold;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"account_gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_gold
    {
      get { return _account_gold; }
      set { _account_gold = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _account_aggro;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"account_aggro", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_aggro
    {
      get { return _account_aggro; }
      set { _account_aggro = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _gashapon_status;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_status
    {
      get { return _gashapon_status; }
      set { _gashapon_status = value; }
    }
    /// <summary>
    /// This is a 64-bit date, like the login and logout values further down. No unit is fixed here.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _gashapon_date;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"gashapon_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long gashapon_date
    {
      get { return _gashapon_date; }
      set { _gashapon_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _attendance_month;
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"attendance_month", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int attendance_month
    {
      get { return _attendance_month; }
      set { _attendance_month = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _continuous_times;
    [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"continuous_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int continuous_times
    {
      get { return _continuous_times; }
      set { _continuous_times = value; }
    }
    /// <summary>
    /// No check here keeps present_amount within present_limit. Both are simply stored as ints.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _present_limit;
    [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"present_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int present_limit
    {
      get { return _present_limit; }
      set { _present_limit = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _present_amount;
    [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"present_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int present_amount
    {
      get { return _present_amount; }
      set { _present_amount = value; }
    }
    /// <summary>
    /// Login and logout dates are independent longs, and no ordering between them is enforced.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _login_date;
    [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"login_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long login_date
    {
      get { return _login_date; }
      set { _login_date = value; }
    }
    [global::UnityEngine.SerializeField]
    private long _logout_date;
    [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name=@"logout_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long logout_date
    {
      get { return _logout_date; }
      set { _logout_date = value; }
    }
    /// <summary>
    /// Nested messages start as null. protobuf-net writes each one as a length-prefixed sub-message
    /// under its tag, here 19.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private RankData _standing_data;
    [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public RankData standing_data
    {
      get { return _standing_data; }
      set { _standing_data = value; }
    }
    /// <summary>
    /// This embeds the UserFarming message, whose seventeen required fields are written inside this
    /// sub-message under tag 20.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private UserFarming _farming_data;
    [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"farming_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public UserFarming farming_data
    {
      get { return _farming_data; }
      set { _farming_data = value; }
    }
    /// <summary>
    /// This list has no setter, so protobuf-net reads items by adding them to the list the getter
    /// returns, and the initializer has to stay. Merging into an existing instance appends to what
    /// it already holds rather than replacing it.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<UserRole> _user_role = new global::System.Collections.Generic.List<UserRole>();
    /// <summary>
    /// There is no IsRequired here. An empty list writes nothing, and each element is written as
    /// its own tag 21 entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(21, Name=@"user_role", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserRole> user_role
    {
      get { return _user_role; }
    }

    /// <summary>
    /// Pets follow the same getter-only list pattern under tag 22.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<UserPet> _user_pet = new global::System.Collections.Generic.List<UserPet>();
    [global::ProtoBuf.ProtoMember(22, Name=@"user_pet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserPet> user_pet
    {
      get { return _user_pet; }
    }

    /// <summary>
    /// Items follow the same pattern under tag 23, so the list is never null.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<UserItem> _user_item = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(23, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_item
    {
      get { return _user_item; }
    }

    /// <summary>
    /// Map stages follow the same pattern under tag 24, and entries are added on read.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<MapStage> _map_stage = new global::System.Collections.Generic.List<MapStage>();
    [global::ProtoBuf.ProtoMember(24, Name=@"map_stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapStage> map_stage
    {
      get { return _map_stage; }
    }

    /// <summary>
    /// This is the third embedded message, under tag 25. Like the others it starts as null until it
    /// is assigned or read.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private BonusStageOpeningInfo _bonus_stage_opening_info;
    [global::ProtoBuf.ProtoMember(25, IsRequired = true, Name=@"bonus_stage_opening_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public BonusStageOpeningInfo bonus_stage_opening_info
    {
      get { return _bonus_stage_opening_info; }
      set { _bonus_stage_opening_info = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _tutorial_progress;
    [global::ProtoBuf.ProtoMember(26, IsRequired = true, Name=@"tutorial_progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tutorial_progress
    {
      get { return _tutorial_progress; }
      set { _tutorial_progress = value; }
    }
    [global::UnityEngine.SerializeField]
    private int _first_gashapon_pet;
    [global::ProtoBuf.ProtoMember(27, IsRequired = true, Name=@"first_gashapon_pet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int first_gashapon_pet
    {
      get { return _first_gashapon_pet; }
      set { _first_gashapon_pet = value; }
    }
    /// <summary>
    /// This field is optional with a DefaultValue of 0. protobuf-net skips writing it when it
    /// equals 0, so sending 0 and sending nothing both read back as 0.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private int _entertain_days;
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"entertain_days", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int entertain_days
    {
      get { return _entertain_days; }
      set { _entertain_days = value; }
    }
    /// <summary>
    /// The same optional rule applies to this long, so a value of 0L is left off the wire and a
    /// missing field reads as 0L.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private long _entertain_dat;
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"entertain_dat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long entertain_dat
    {
      get { return _entertain_dat; }
      set { _entertain_dat = value; }
    }
    /// <summary>
    /// Tag 30 is a list like tags 21 to 24. Its position after the optional fields does not matter
    /// on the wire, where members are identified by tag rather than by where they sit in the class.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<product> _purchased_product = new global::System.Collections.Generic.List<product>();
    [global::ProtoBuf.ProtoMember(30, Name=@"purchased_product", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<product> purchased_product
    {
      get { return _purchased_product; }
    }

    /// <summary>
    /// This stores tags not declared in this class, so a read-then-write round trip keeps them.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
