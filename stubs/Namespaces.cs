// Stand-in for namespaces the game imports but uses no type from: Master Audio, FarrokhGames shaders, the studio's CoreLib, DBPackage and Scripts.Interfaces, Unity UI and Unity IAP.
namespace DarkTonic.MasterAudio
{
}

namespace FarrokhGames.Shaders
{
}

namespace CoreLib
{
}

namespace DBPackage
{
}

namespace Scripts.Interfaces
{
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Purchasing
{
}
