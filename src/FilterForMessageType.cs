/// <summary>
/// Maps message types and friend statuses onto the filter tabs. GetFilterForMessagesType puts Level
/// and Reward under Level, Lose and Win under Win, and Online and Offline under Online, and any
/// unlisted type goes to All. Friend statuses first become message types, and any unlisted status
/// is treated as Offline. GetFilterFromFriendStatus chains both steps, so Confirmation becomes
/// Confirmed and then All.
/// </summary>
public class FilterForMessageType
{
    public static Filter GetFilterForMessagesType(MessagesType type)
    {
        switch (type)
        {
            case MessagesType.Level:
            case MessagesType.Reward:
                return Filter.Level;
            case MessagesType.Quest:
                return Filter.Quest;
            case MessagesType.Lose:
            case MessagesType.Win:
                return Filter.Win;
            case MessagesType.Request:
                return Filter.Request;
            case MessagesType.Invite:
                return Filter.Invites;
            case MessagesType.Online:
            case MessagesType.Offline:
                return Filter.Online;
            default:
                return Filter.All;
        }
    }

    public static MessagesType GetMessagesTypeFromFriendStatus(FriendStatus status)
    {
        switch (status)
        {
            case FriendStatus.Online:
                return MessagesType.Online;
            case FriendStatus.Offline:
                return MessagesType.Offline;
            case FriendStatus.Confirmation:
                return MessagesType.Confirmed;
            case FriendStatus.InviteFrom:
                return MessagesType.Invite;
            default:
                return MessagesType.Offline;
        }
    }

    public static Filter GetFilterFromFriendStatus(FriendStatus status)
    {
        return GetFilterForMessagesType(GetMessagesTypeFromFriendStatus(status));
    }
}
