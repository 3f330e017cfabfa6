// Namespaces that the game's using lines name and that hold no type yet.
namespace Assets.Scripts.Layout { }
namespace Assets.Scripts.Helpers { }
namespace Assets.Scripts.ServiceRoom.MessagePayload { }
namespace Assets.Scripts.Environment.Description { }
namespace Assets.Scripts.GameUi.Stars { }
namespace Assets.Scripts.Audio { }
namespace Assets.Scripts.Items { }
