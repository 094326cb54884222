/*
 * Carries bonus stage opening data as a protobuf-net message: the player's win count, the wins
 * required, an open flag and a stage id. All four are required members whose private backing
 * fields are marked for Unity serialization.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Packet {
  [Serializable, ProtoContract(Name=@"BonusStageOpeningInfo")]
  public class BonusStageOpeningInfo : IExtensible
  {

    [UnityEngine.SerializeField]
    private int _player_win_times;
    [UnityEngine.SerializeField]
    private int _required_win_times;
    [UnityEngine.SerializeField]
    private bool _isOpenBonusStage;
    [UnityEngine.SerializeField]
    private string _bonus_stage_id;

    [ProtoMember(1, IsRequired = true, Name=@"player_win_times", DataFormat = DataFormat.TwosComplement)]
    public int player_win_times
    {
      get { return _player_win_times; }
      set { _player_win_times = value; }
    }
    [ProtoMember(2, IsRequired = true, Name=@"required_win_times", DataFormat = DataFormat.TwosComplement)]
    public int required_win_times
    {
      get { return _required_win_times; }
      set { _required_win_times = value; }
    }
    /// <summary>
    /// The open flag is sent as its own field and is not computed from the two win counts. They can
    /// therefore differ: for example, 3 wins out of 5 required with the flag true.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name=@"isOpenBonusStage", DataFormat = DataFormat.Default)]
    public bool isOpenBonusStage
    {
      get { return _isOpenBonusStage; }
      set { _isOpenBonusStage = value; }
    }
    /// <summary>
    /// This bonus_stage_id is a string, while ClearBonusStage carries bonus_stage_id as an int, so
    /// moving the value between them needs a conversion.
    /// </summary>
    [ProtoMember(4, IsRequired = true, Name=@"bonus_stage_id", DataFormat = DataFormat.Default)]
    public string bonus_stage_id
    {
      get { return _bonus_stage_id; }
      set { _bonus_stage_id = value; }
    }
    [UnityEngine.SerializeField]
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
