using System;

namespace Belsavel.UI
{
	/// <summary>
	/// The animator state events a callback can be registered for.
	/// </summary>
	[Flags]
	public enum AnimatorStateEventBitmask
	{
		StateEnter = 1,
		StateExit = 2,
		StateIK = 4,
		StateMove = 8,
		StateUpdate = 16
	}

	public delegate void StateEventCallback();
}
