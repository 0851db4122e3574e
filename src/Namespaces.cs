// Namespaces that files import but take no type from; each only has to exist.
namespace Runes.LevelSelection { }
namespace AssemblyCSharp { }
namespace ShadowCore.AssetManagement { }
namespace MagicAcademy.Assets.Content.Scripts.Ui { }
namespace MagicAcademy.Assets.Content.Scripts.Utils { }
namespace MagicAcademy.Assets.Content.Scripts.Model.Leaderboard.Controller { }
