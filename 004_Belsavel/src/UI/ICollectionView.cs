namespace Belsavel.UI
{
	/// <summary>
	/// A cell of a collection view; Index is its place in the collection.
	/// </summary>
	public interface ICollectionViewElement
	{
		int Index { get; set; }
	}

	public delegate void ElementSelectionCallback(ISelectableElement element, bool selected);

	/// <summary>
	/// A cell that can be selected; it calls OnElementSelected when the player selects or
	/// deselects it.
	/// </summary>
	public interface ISelectableElement
	{
		bool Selected { get; set; }
		ElementSelectionCallback OnElementSelected { get; set; }
	}

	/// <summary>
	/// Fills each cell as the collection view makes it, and is told before it goes.
	/// </summary>
	public interface ICollectionElementCallbackSubscriber
	{
		void OnSetupElement(ICollectionViewElement element);
		void OnCleanupElement(ICollectionViewElement element);
	}

	/// <summary>
	/// The cells of a collection view: how many, the prefab of each (and of the stand-in shown
	/// while it loads) and their layout sizes.
	/// </summary>
	public interface ICollectionViewDataProvider
	{
		int GetElementsCount();
		string GetElementName(int index);
		string GetStandinName(int index);
		Size GetElementSize(int index);
		Size GetElementMinSize(int index);
		int GetElementFlexibleWidth(int index);
		int GetElementFlexibleHeight(int index);
	}

	/// <summary>
	/// The data shown by the cell at an index.
	/// </summary>
	public interface ICollectionElementDataProvider<T>
	{
		T GetElementData(int index);
	}

	/// <summary>
	/// A component on a collection view's object, told when the view has laid out its cells.
	/// </summary>
	public interface ICollectionViewCallbackSubscriber
	{
		void OnCollectionLayoutComplete(ICollectionView collectionView);
	}

	/// <summary>
	/// Cells made from a data provider (see CollectionView).
	/// </summary>
	public interface ICollectionView
	{
		ICollectionElementCallbackSubscriber ElementCallbackSubscriber { get; set; }
		ICollectionViewDataProvider DataProvider { get; set; }
		CollectionElementSelector ElementSelector { get; }
		void ReloadData();
		void ReloadIndex(int index);
		void Cleanup();
	}
}
