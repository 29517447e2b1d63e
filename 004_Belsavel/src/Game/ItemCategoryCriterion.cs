using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Game.Items;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class ItemCategoryCriterion<T> : ICriterion<T>
        where T : IItemIdDatasource
	{
		private int _category;
        private int _subcategory;

		/// <summary>
		/// Check if item's category and sub category matches the specified (0 = no sub category, match any)
		/// </summary>
        /// <param name="category">Category.</param>
		/// <param name="subcategory">Sub category.</param>
        public ItemCategoryCriterion(int category, int subcategory)
		{
			_category = category;
            _subcategory = subcategory;
		}
		
        #region ICriterion implementation

        public bool IsCriterionMet(T itemIdDatasource)
        {
            var item = Belsavel.Items.ItemFactory.LoadById<Belsavel.Game.Items.IAppItem>(itemIdDatasource.ItemId);
			// Items that fail the validity check never match.
			if(!Belsavel.Game.Items.IAppItemExtensions.IsValid(item))
			{
				return false;
			}
			if (_category != item.Category)
			{
                return false;
			}
			if (_subcategory > 0 && _subcategory != item.SubCategory)
            {
                return false;
            }
			return true;
		}
        #endregion
    }
}
