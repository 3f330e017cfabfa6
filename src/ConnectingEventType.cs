/// <summary>
/// Steps of signing in, sent with the "connectingEvent".
/// </summary>
public enum ConnectingEventType
{
    ConnectingToPlayerIO,
    AuthenticatingViaDeviceId,
    AuthenticatingViaFacebook,
    ConnectingToServiceRoom,
    LoadingPlayerInfo,
    ConnectionFailed
}
