using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// What a reward cell shows: the amount, the reward's image and its 3D prefab.
	/// </summary>
	public class RewardViewConfig
	{
		public string rewardAmountText;
		public string rewardImageURL;
		public string rewardPrefabName;
	}

	/// <summary>
	/// A reward's cell: its amount and picture (the prefab's model, else the image).
	/// </summary>
	public class RewardView : MonoBehaviour, IConfigurable<RewardViewConfig>, ICollectionViewElement
	{
		[SerializeField] private FontController _amountLabel;
		[SerializeField] private UI3DImage _rewardImage;

		public int Index { get; set; }

		public void Configure(RewardViewConfig config)
		{
			_amountLabel.text = config.rewardAmountText;
			_rewardImage.Setup(config.rewardPrefabName, config.rewardImageURL, true);
		}
	}

	/// <summary>
	/// A reward's cell made from the prefab under the parent, kept by a ViewControllerPool.
	/// </summary>
	public class RewardViewController : IPoolableViewController
	{
		private readonly GameObject _parent;
		private readonly string _prefabName;
		private IReward _reward;
		private RewardView _view;

		public RewardViewController(GameObject parent, string prefabName, IReward reward)
		{
			_parent = parent;
			_prefabName = prefabName;
			_reward = reward;
		}

		public IReward Reward
		{
			set { _reward = value; }
		}

		public void Present()
		{
			PrefabLoader.InstantiateOnObject(_parent, _prefabName, obj =>
			{
				_view = obj.GetComponent<RewardView>();
				Refresh();
			});
		}

		public void Refresh()
		{
			if (_view != null)
			{
				_view.Configure(new RewardViewConfig { rewardAmountText = _reward.Count().ToString("n0"), rewardImageURL = _reward.DisplaySpriteName(), rewardPrefabName = _reward.DisplayPrefabName() });
			}
		}

		public void Dismiss()
		{
			if (_view != null)
			{
				PrefabLoader.DestroyObject(_view.gameObject, _prefabName);
				_view = null;
			}
		}
	}
}
