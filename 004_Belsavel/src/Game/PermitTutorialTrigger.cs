using Belsavel.Tutorials;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// On a view that shows a permit earned: starts the permit tutorial, which runs once.
	/// </summary>
	public class PermitTutorialTrigger : MonoBehaviour
	{
		public void TriggerTutorial(GameObject view)
		{
			TutorialManager.Instance.StartTutorial(AppConstants.Instance.PermitTutorialId);
		}
	}
}
