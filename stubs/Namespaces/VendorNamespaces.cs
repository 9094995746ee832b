// Stand-in for vendor namespaces the game only imports (nothing from them is used): one marker type each,
// since a C# namespace exists only through a type declared in it.
namespace GameAnalyticsSDK
{
    internal static class NamespaceMarker
    {
    }
}

namespace GameAnalyticsSDK.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace TORVONO
{
    internal static class NamespaceMarker
    {
    }
}

namespace ParseGames
{
    internal static class NamespaceMarker
    {
    }
}

namespace A4
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class NamespaceMarker
    {
    }
}
