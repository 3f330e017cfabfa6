/// <summary>
/// Message kinds; the int stored as a message's "Type" indexes the prefab list (AddUserMessage
/// stores 0 for a loss and 3 for a win).
/// </summary>
public enum MessagesType
{
    Lose = 0,
    Level,
    Reward,
    Win = 3,
    Quest,
    Request,
    Invite,
    Online,
    Offline,
    Confirmed,
    Contract,
    Offer
}
