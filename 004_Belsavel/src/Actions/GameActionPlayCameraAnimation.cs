using UnityEngine;
using Belsavel.CameraTools;

namespace Belsavel.Actions
{
	public class GameActionPlayCameraAnimation : IGameAction
	{
		public void Execute()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.PlayAnimation);
			// The cast relies on ChangeState having switched to PlayAnimation just before.
			CameraStatePlayAnimation playAnimationState = (CameraStatePlayAnimation) cameraController.GetCurrentState();
			playAnimationState.Play();
		}

		// Stop doesn't restore the previous state, because doing that tended to make the user disposition
		// settings (like max zoom) stick. Since GameActionPlayCameraAnimation is used mostly for guides, the starting state is appropriate.
		public void Stop()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(cameraController.GetStartingState().StateID);
		}
		
		public void Undo()
		{
		}
	}
}
