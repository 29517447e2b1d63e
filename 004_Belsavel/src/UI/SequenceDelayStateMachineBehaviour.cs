/*
 * Fires an animator trigger after a delay that grows with the object's sibling index, so siblings
 * entering the same state fire one after another. For example, the sibling at index 3 fires 0.1 +
 * 0.1 × 3 = 0.4 seconds after entering. Once that time has passed, the trigger is set on each
 * update.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public class SequenceDelayStateMachineBehaviour : StateMachineBehaviour
	{
		public string ActivationTriggerName = "SetupComplete";
		public float OffsetTime = 0.1f;
		public float DelayTime = 0.1f;

		private float _triggerTime;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var siblingIndex = animator.transform.GetSiblingIndex();
			var currentStateTime = stateInfo.normalizedTime * stateInfo.length;
			_triggerTime = currentStateTime + OffsetTime + DelayTime * siblingIndex;
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var currentStateTime = stateInfo.normalizedTime * stateInfo.length;
			if (currentStateTime > _triggerTime)
			{
				animator.SetTrigger(ActivationTriggerName);
			}
		}
	}
}
