using System;

namespace Belsavel.Core.Initialization
{
	/// <summary>
	/// Something that loads in steps and reports how far it has got, from 0 to 1.
	/// </summary>
	public interface IProgressNotifier
	{
		float Progress { get; }
		event Action<IProgressNotifier> ProgressUpdatedEvent;
		event Action<IProgressNotifier> ProgressCompleteEvent;
	}
}
