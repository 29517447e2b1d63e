namespace Belsavel.CellBoard
{
	/// <summary>
	/// The building state of a cell's building animator: when the timer runs out, the building is
	/// finished.
	/// </summary>
	public class CellBuildingTimerStateBehaviour : CellBuildingStateMachineBehaviour
	{
		public override void OnStateUpdate(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (BuildingBehaviour != null && !BuildingBehaviour.CellBuildingModel.IsBuilding)
			{
				BuildingBehaviour.FinishBuildingTimer();
			}
		}
	}
}
