using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// A slot of the market: a category tab and a subcategory in it.
	/// </summary>
	public struct AppCategorySlotDisplayIndex
	{
		public int categoryIndex;
		public int subCategoryIndex;

		public AppCategorySlotDisplayIndex(int categoryIndex, int subCategoryIndex)
		{
			this.categoryIndex = categoryIndex;
			this.subCategoryIndex = subCategoryIndex;
		}
	}

	/// <summary>
	/// What the market's actions do for the quest actions, until the views area brings in the
	/// market (ShopViewController), which opens at the slot or item (delete this file then): they
	/// open the market view.
	/// </summary>
	public class GameActionHighlightItemInMarket
	{
		public GameActionHighlightItemInMarket(int itemId, bool showHighlightArrow)
		{
		}

		public void Execute()
		{
			ViewManagerRegistry.MainViewManager.FindReuseOrCreate<ReusableView>("ShopSlider", view => view.Show());
		}
	}

	public class GameActionHighlightCategoryInMarket
	{
		public GameActionHighlightCategoryInMarket(AppCategorySlotDisplayIndex slot)
		{
		}

		public void Execute()
		{
			ViewManagerRegistry.MainViewManager.FindReuseOrCreate<ReusableView>("ShopSlider", view => view.Show());
		}
	}
}
