using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// The timed order set's dialog ("BoardwalkDialog"), opened from its building; its views get
	/// the controller.
	/// </summary>
	public class TimedOrderSetViewController : DialogViewController<TimedOrderSetViewController>
	{
		public TimedOrderSetViewController() : base("BoardwalkDialog")
		{
		}

		public static void Present(TimedOrderSetViewController controller, ViewPresentation presentation)
		{
			PresentDialog(controller, presentation);
		}
	}
}
