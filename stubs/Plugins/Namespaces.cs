// Namespaces of plug-ins that the game only imports (DOTween, Crystal, Vectrosity, GameDataEditor); a marker type makes each one exist.
namespace DG { internal static class Marker { } }
namespace Crystal { internal static class Marker { } }
namespace Vectrosity { internal static class Marker { } }
namespace GameDataEditor { internal static class Marker { } }
