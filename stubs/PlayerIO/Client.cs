// Stands in for the Player.IO client SDK (and the game server's storage): a signed-in user's client.
namespace PlayerIOClient
{
    public class Client
    {
        public Client(string connectUserId)
        {
            ConnectUserId = connectUserId;
            BigDB = new BigDB(connectUserId);
            Multiplayer = new Multiplayer();
        }

        public string ConnectUserId { get; private set; }

        public BigDB BigDB { get; private set; }

        public Multiplayer Multiplayer { get; private set; }
    }
}
