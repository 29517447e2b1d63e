using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game.DisplayNotice
{
	/// <summary>
	/// What the gift notice's dialog asks its controller: its texts, the gift and its picture, and
	/// what its buttons do.
	/// </summary>
	public interface IAppDynamicSingleGiftNoticeViewDelegate
	{
		string HeaderText { get; }
		string BodyText { get; }
		string ActionText { get; }
		int Quantity { get; }
		int Population { get; }
		string ImageName { get; }
		string ImagePrefab { get; }
		void CloseButtonTriggered();
		void ActionButtonTriggered();
	}

	/// <summary>
	/// The gift notice's dialog: the header, the text, the gift (its picture and quantity, and the
	/// population it brings when it is a building) and the action button. Closing or acting
	/// collects the gift.
	/// </summary>
	public class AppDynamicSingleGiftNoticeView : MonoBehaviour
	{
		[SerializeField] private FontController _headerLabel;
		[SerializeField] private FontController _bodyLabel;
		[SerializeField] private FontController _actionLabel;
		[SerializeField] private FontController _quantityLabel;
		[SerializeField] private FontController _populationLabel;
		[SerializeField] private GameObject _rewardContainer;
		[SerializeField] private UI3DImage _prizeImage;

		private IAppDynamicSingleGiftNoticeViewDelegate _delegate;

		public void Configure(IAppDynamicSingleGiftNoticeViewDelegate giftDelegate)
		{
			_delegate = giftDelegate;
			_headerLabel.text = giftDelegate.HeaderText;
			_bodyLabel.text = giftDelegate.BodyText;
			_actionLabel.text = giftDelegate.ActionText;
			_quantityLabel.text = string.Format("x{0}", giftDelegate.Quantity);
			_populationLabel.gameObject.SetActive(giftDelegate.Population > 0);
			_populationLabel.text = giftDelegate.Population.ToString("n0");
			_rewardContainer.SetActive(true);
			_prizeImage.Setup(giftDelegate.ImagePrefab, giftDelegate.ImageName, true);
		}

		/// <summary>
		/// Where the gift flies to the HUD from.
		/// </summary>
		public RectTransform GetPrizeRect()
		{
			return _prizeImage.transform as RectTransform;
		}

		public void HideReward()
		{
			_rewardContainer.SetActive(false);
		}

		public void OnClosePressed()
		{
			_delegate.CloseButtonTriggered();
		}

		public void OnActionPressed()
		{
			_delegate.ActionButtonTriggered();
		}
	}
}
