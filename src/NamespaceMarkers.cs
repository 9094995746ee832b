// The project imports these namespaces, but none of their types are left in the sources.
// A namespace exists only through a type declared in it, so each gets one marker.
namespace Core.FSM
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.Maps
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.Economics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.DataManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Core.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace Boosts
{
    internal static class NamespaceMarker
    {
    }
}

namespace AddScore
{
    internal static class NamespaceMarker
    {
    }
}

namespace ArrayExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace GameDataEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace local.applicationControlAssembly
{
    internal static class NamespaceMarker
    {
    }
}

namespace ObdeLor.HasOffers
{
    internal static class NamespaceMarker
    {
    }
}
