// Namespaces that the message files import but whose members these sources do not hold. C# lets a
// using directive name only a namespace that holds a type, so each holds one empty marker.
namespace Belsavel.CellBoard.UserItemComponent
{
    internal static class NamespaceMarker
    {
    }
}

namespace Belsavel.CityHall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Belsavel.Game.Accounts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Belsavel.Game.Events
{
    internal static class NamespaceMarker
    {
    }
}
