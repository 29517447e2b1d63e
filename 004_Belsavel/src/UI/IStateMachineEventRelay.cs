using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// A state machine behaviour that passes animator state events on to the adapter.
	/// </summary>
	public interface IStateMachineEventRelay
	{
		void RelayEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorStateEventBitmask eventMask);
	}

	public interface IStateMachineEnterEventRelay : IStateMachineEventRelay
	{
	}

	public interface IStateMachineExitEventRelay : IStateMachineEventRelay
	{
	}

	public interface IStateMachineIKEventRelay : IStateMachineEventRelay
	{
	}

	public interface IStateMachineMoveEventRelay : IStateMachineEventRelay
	{
	}

	public interface IStateMachineUpdateEventRelay : IStateMachineEventRelay
	{
	}
}
