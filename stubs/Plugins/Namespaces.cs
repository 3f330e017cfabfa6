// Stands in for the plug-in namespaces the game's using lines name and takes nothing from (one placeholder type each).
namespace Com.Dorsafen.P31 { internal static class Placeholder { } }
namespace ConstantsNS { internal static class Placeholder { } }
namespace P31RestKit { internal static class Placeholder { } }
namespace FacebookGames { internal static class Placeholder { } }
