using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Plays a view's animations through the animator on its object.
	/// </summary>
	[RequireComponent(typeof(AnimatorStateMachineAdapter))]
	public class AnimatorShowHideDelegate : MonoBehaviour
	{
		protected AnimatorStateMachineAdapter Adapter
		{
			get { return GetComponent<AnimatorStateMachineAdapter>(); }
		}
	}
}
