using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.DisplayNotice
{
	/// <summary>
	/// The controller of a kind of notice: it is made by its class name, handed its notice, then
	/// presented.
	/// </summary>
	public interface INoticeViewController
	{
		void SetNoticeMessage(INoticeMessage message);
		void Present(ViewPresentation type);
	}

	/// <summary>
	/// The notices the server has for the user ("DisplayNotices"). Each notice the game context
	/// brings is shown after the views already queued, by a new controller of the class its
	/// message names; a notice naming no class, or one that is not there, is left out.
	/// </summary>
	public class DisplayNoticeList : GameContextModel<DisplayNoticesMessage, DisplayNoticeList>
	{
		protected override void HandleDataUpdated(DisplayNoticesMessage data)
		{
			foreach (INoticeMessage notice in (data.displayNotices ?? new List<object>()).OfType<INoticeMessage>())
			{
				Type controllerType = string.IsNullOrEmpty(notice.ControllerNamespaceAndClassName) ? null : Type.GetType(notice.ControllerNamespaceAndClassName);
				INoticeViewController controller = controllerType == null ? null : Activator.CreateInstance(controllerType) as INoticeViewController;
				if (controller == null)
				{
					Debug.LogWarningFormat("No controller shows the notice {0}", notice.GetType().Name);
					continue;
				}
				controller.SetNoticeMessage(notice);
				controller.Present(ViewPresentation.Background);
			}
		}
	}
}
