namespace Belsavel.Core
{
	/// <summary>
	/// A request that finishes later: its error (null while fine), whether it has finished, and
	/// its progress from 0 to 1.
	/// </summary>
	public interface IAsyncRequest
	{
		string Error { get; }

		bool IsFinished { get; }

		float Progress { get; }
	}
}
