// Stands in for the Player.IO client SDK (and the game server's storage): a development server address.
namespace PlayerIOClient
{
    public class ServerEndpoint
    {
        public ServerEndpoint(string address, int port)
        {
        }
    }
}
