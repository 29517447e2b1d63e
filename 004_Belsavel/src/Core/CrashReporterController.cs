using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Collects what the crash reporter sends with a report.
	/// </summary>
	public class CrashReporterController : Singleton<CrashReporterController>
	{
		private readonly List<string> _breadcrumbs = new List<string>();

		public void LeaveBreadcrumb(string breadcrumb)
		{
			_breadcrumbs.Add(breadcrumb);
		}
	}
}
