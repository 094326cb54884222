using System;

/// <summary>
/// message.message_type of a mail a player sends
/// </summary>
public enum MailType
{
    System = (int)Packet.EMessageType.officialNotice
}

/// <summary>
/// message.item_type of a mail a player sends
/// </summary>
public enum MailContentType
{
    MONEY = (int)Packet.ETransferType.gold
}

/// <summary>
/// message.status
/// </summary>
public enum MailStatusType
{
    UNREAD = 0
}

public static class EnumExtensions
{
    /// <summary>
    /// The number of an enum value, as the int fields of a packet hold it
    /// </summary>
    public static int floatValue(this Enum _value)
    {
        return Convert.ToInt32(_value);
    }
}
