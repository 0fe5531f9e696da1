// Namespaces the game's scripts import in `using` lines but from which nothing is referenced:
// the outside libraries DOTween (DG.Tweening), SimpleJSON and MiniJSON, Unity's SceneManagement,
// and the studio's own libraries that were not shipped. C# needs a type for a namespace to exist.
namespace DG.Tweening { internal static class Placeholder { } }
namespace SimpleJSON { internal static class Placeholder { } }
namespace MiniJSON { internal static class Placeholder { } }
namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace Etc.Classes.Misc { internal static class Placeholder { } }
namespace Etc.Classes.Logger { internal static class Placeholder { } }
namespace Etc.Classes.GlobalService { internal static class Placeholder { } }
namespace Etc.TGlib.XmlLib { internal static class Placeholder { } }
namespace Etc.Utility.StringUtility { internal static class Placeholder { } }
namespace TGLib.Protocol { internal static class Placeholder { } }
namespace TGNet { internal static class Placeholder { } }
namespace TGNetwork { internal static class Placeholder { } }
namespace TG.Lib { internal static class Placeholder { } }
namespace TG.Encryption { internal static class Placeholder { } }
namespace gen { internal static class Placeholder { } }
namespace Models { internal static class Placeholder { } }
namespace JalnoTro.Utils { internal static class Placeholder { } }
namespace DalroLio.TGTrip.Classes { internal static class Placeholder { } }
