// Namespaces that the message files import but whose members these sources do not hold. C# lets a
// using directive name only a namespace that holds a type, so each holds one empty marker.
namespace Belsavel.Core.Global
{
    internal static class NamespaceMarker
    {
    }
}

namespace Belsavel.Core.EventTracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace Belsavel.PerformanceTracking.Data
{
    internal static class NamespaceMarker
    {
    }
}
