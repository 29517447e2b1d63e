namespace Belsavel.Core
{
	/// <summary>
	/// Tells the crash reporter (Bugsnag) what the game was doing, for the reports it sends.
	/// </summary>
	public class CrashReporterController : Singleton<CrashReporterController>
	{
		public void LeaveBreadcrumb(string breadcrumb)
		{
			Bugsnag.LeaveBreadcrumb(breadcrumb);
		}
	}
}
