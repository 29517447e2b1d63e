// Namespaces that the game's files import but whose members are not part of this build. C# lets a
// using directive name only a namespace that holds a type, so each holds one empty marker.
namespace Belsavel.Core.Comparers
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.Core.Services.Data
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.SlotBoard.Board
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.SlotBoard.ItemBehaviours
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.UI.Components.Animations
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.CellBoard.Utils
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.TutorialGraph
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.Library
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.CellBoard.Layout
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.UI.ViewControllers
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.UI.Startup
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.UI.Tutorials
{
	internal static class NamespaceMarker
	{
	}
}

namespace HomeCity.Tutorials
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.CellBoard.Items
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.Game.Sound
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.UI.MessageBox
{
	internal static class NamespaceMarker
	{
	}
}

namespace Belsavel.Stats
{
	internal static class NamespaceMarker
	{
	}
}
