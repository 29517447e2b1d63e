/*
 * Debug-only label that shows the timed order set schedule index each time it is enabled. In
 * non-debug builds the object destroys itself in Awake.
 */
namespace Belsavel.Game
{
	using UnityEngine;
	using UnityEngine.UI;

	public class TimedOrderSetRewardInfoDebugView : MonoBehaviour
	{
		[SerializeField]
		private Text _scheduleIndexLabel;
		
		private void Awake()
		{
			if (!Debug.isDebugBuild)
			{
				Object.Destroy(this.gameObject);
			}
		}

		private void OnEnable()
		{
			// The label is optional; without it OnEnable does nothing.
			if (this._scheduleIndexLabel != null)
			{
				this._scheduleIndexLabel.gameObject.SetActive(true);
				this._scheduleIndexLabel.text = string.Format("Schedule Index: {0}", Singleton<AppTimedOrderSetManager>.Instance.ScheduleIndex.ToString());
			}
		}
	}
}
