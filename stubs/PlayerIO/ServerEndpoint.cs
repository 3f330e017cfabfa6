// Stands in for the Player.IO client SDK (and the game server's storage): a development server address.
namespace PlayerIOClient
{
    public class ServerEndpoint
    {
        public ServerEndpoint(string address, int port)
        {
            Address = address;
            Port = port;
        }

        public string Address { get; private set; }

        public int Port { get; private set; }
    }
}
