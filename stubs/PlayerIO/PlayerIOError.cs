// Stands in for the Player.IO client SDK (and the game server's storage): errors handed to error callbacks.
namespace PlayerIOClient
{
    public enum ErrorCode
    {
        GeneralError,
        UnknownUser,
        InvalidPassword,
        InvalidAuth
    }

    public class PlayerIOError
    {
        public PlayerIOError(ErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public ErrorCode ErrorCode { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            return "[PlayerIOError] " + ErrorCode + ": " + Message;
        }
    }

    public class PlayerIORegistrationError : PlayerIOError
    {
        public PlayerIORegistrationError(string message) : base(ErrorCode.GeneralError, message)
        {
        }
    }
}
