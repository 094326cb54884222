namespace Packet
{
    /// <summary>
    /// message.message_type: 0 is a gift mail, 1 a notice
    /// </summary>
    public enum EMessageType
    {
        officialNotice = 0,
        activityNotice = 1
    }

    /// <summary>
    /// message.item_type: what a gift mail carries
    /// </summary>
    public enum ETransferType
    {
        item = 1,
        gold = 2,
        emerald = 3
    }

    /// <summary>
    /// MessageAction.message_action (receiving every gift mail at once is action 3)
    /// </summary>
    public enum EMessageHandleType
    {
        EMessageHandleType_Receive = 2
    }

    /// <summary>
    /// MessageActionRes.status_code
    /// </summary>
    public enum EMESSAGEGETERRORCODE
    {
        EMESSAGEGETERRORCODE_SUCCESS = 1
    }

    /// <summary>
    /// ReplyUserAttributeUnit.status_code
    /// </summary>
    public enum EREQUESTUSERATTERRORCODE
    {
        EREQUESTUSERATTERRORCODE_SUCCESS = 1
    }
}
