/*
 * Binds the menu controller to the table view: the controller receives the cell size set in the
 * inspector and becomes the table's data source.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Ads.UI
{
	public class PromotionAdMenuView : PromotionAdsLauncher, IConfigurable<PromotionAdMenuViewController>
	{
		[SerializeField]
		private VerticalTableView 	_tableView;
		[SerializeField]
		private Vector2				_cellSize;

		private PromotionAdMenuViewController _controller;

		public void Configure(PromotionAdMenuViewController inputController) 
		{
			_controller = inputController;
			_controller.cellSize = _cellSize;
			_tableView.DataSource = _controller;
		}
	}
}
