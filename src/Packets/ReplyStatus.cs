namespace Packet
{
  /// <summary>
  /// status_code of a reply
  /// </summary>
  public enum ReplyStatus
  {
    Success = 1
  }
}
