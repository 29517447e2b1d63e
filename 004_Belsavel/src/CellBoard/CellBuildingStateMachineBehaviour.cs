/*
 * Animator state behaviour that CellBuildingBehaviour assigns itself to on Awake, so animator
 * states can reach their building.
 */
using UnityEngine;

namespace Belsavel.CellBoard {
  public class CellBuildingStateMachineBehaviour : StateMachineBehaviour {
    public CellBuildingBehaviour BuildingBehaviour {get; set;}
  }
}
