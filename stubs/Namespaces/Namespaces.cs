// Stand-in for the namespaces of outside assets (DOTween, A* Pathfinding, Total JSON, a virtual joystick, a map
// generator ...) that the game only imports with `using` and never uses: each needs one type to exist so
// the `using` line compiles. One internal placeholder per namespace, nothing more.
namespace DG.Tweening { internal static class ImportedOnly { } }
namespace Pathfinding { internal static class ImportedOnly { } }
namespace Leguar.TotalJSON { internal static class ImportedOnly { } }
namespace Zendevan_VirtualJoystick { internal static class ImportedOnly { } }
namespace GTA_MapGenerator { internal static class ImportedOnly { } }
namespace FillingSystem { internal static class ImportedOnly { } }
namespace DependencyInjection { internal static class ImportedOnly { } }
namespace VehicleBehaviour { internal static class ImportedOnly { } }
