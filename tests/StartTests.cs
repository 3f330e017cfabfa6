using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewDeviceSignsInAndReachesTheHangar()
	{
		World.Reset();
		var screen = World.BuildSplash();
		World.Frames(3);

		var room = World.ServiceRoom;
		Assert.Equal("$service-room$", room.RoomId);
		Assert.Equal("0", room.JoinData["authType"]);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, room.JoinData["deviceid"]);
		Assert.NotNull(PlayerIONetwork.Instance.Player);
		var ask = room.Sent.Single(m => m.Type == "pl_ask_version");
		Assert.Equal(MessagesID.ProtocolVersion, ask.GetUInt(0));
		Assert.NotEqual("", screen.StatusText.text);

		room.Receive(Message.Create("pl_ask_version", true));
		World.Frames(2);
		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.Contains(room.Sent, m => m.Type == new CheckFriendRequestsMessage().Type);
	}
}
