// Stand-in for the namespaces that src/ imports and calls nothing from: MiniJSON, LSG.MiniJSON and
// UnityEngine.Networking. Each needs one type to exist.
namespace MiniJSON
{
    internal static class Json
    {
    }
}

namespace LSG.MiniJSON
{
    internal static class Json
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class UnityWebRequest
    {
    }
}
