// Stands in for the Player.IO client SDK (and the game server's storage): sign-in against users kept in memory.
using System.Collections.Generic;

namespace PlayerIOClient
{
    public class QuickConnect
    {
        /// <summary>Registered users, name to password.</summary>
        public readonly Dictionary<string, string> Users = new Dictionary<string, string>();

        /// <summary>
        /// The gameId is ignored here. The name is looked up only among registered usernames, so an
        /// email matches only if it was registered as a username, whereas the real service also
        /// accepts the user's email.
        /// </summary>
        public void SimpleConnect(string gameId, string usernameOrEmail, string password, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
        {
            string stored;
            if (!Users.TryGetValue(usernameOrEmail, out stored))
            {
                errorCallback(new PlayerIOError(ErrorCode.UnknownUser, "Unknown user: " + usernameOrEmail));
            }
            else if (stored != password)
            {
                errorCallback(new PlayerIOError(ErrorCode.InvalidPassword, "Invalid password"));
            }
            else
            {
                successCallback(new Client("simple" + usernameOrEmail));
            }
        }

        public void SimpleRegister(string gameId, string username, string password, string email, string captchaKey, string captchaValue, Dictionary<string, string> extraData, string partnerId, Callback<Client> successCallback, Callback<PlayerIORegistrationError> errorCallback)
        {
            if (Users.ContainsKey(username))
            {
                errorCallback(new PlayerIORegistrationError("Username already exists: " + username));
                return;
            }
            Users[username] = password;
            successCallback(new Client("simple" + username));
        }

        /// <summary>The sign-in service is not reachable here: always fails.</summary>
        public void FacebookOAuthConnect(string gameId, string accessToken, string partnerId, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
        {
            errorCallback(new PlayerIOError(ErrorCode.InvalidAuth, "Facebook sign-in is not available"));
        }
    }
}
