namespace Belsavel.Game
{
	/// <summary>
	/// Shows an item the user has in storage where it can be placed: the market, in its board
	/// editing mode, open at the item with an arrow pointing at it.
	/// </summary>
	public class GameActionShowItemInEditMode
	{
		private readonly int _itemId;

		public GameActionShowItemInEditMode(int itemId)
		{
			_itemId = itemId;
		}

		public void Execute()
		{
			new GameActionHighlightItemInMarket(_itemId, true).Execute();
		}
	}
}
