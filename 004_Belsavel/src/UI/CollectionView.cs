using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Makes one cell per element of its data provider, from the prefab the provider names for it
	/// (Resources.Load), as its children; the callback subscriber fills each cell as it is made and
	/// is told before it goes. Once laid out, the ICollectionViewCallbackSubscriber components on
	/// this object are told.
	/// </summary>
	public class CollectionView : MonoBehaviour, ICollectionView
	{
		/// <summary>
		/// The cell objects by index; null where the cell could not be made.
		/// </summary>
		private readonly List<GameObject> _elements = new List<GameObject>();
		private readonly CollectionElementSelector _elementSelector = new CollectionElementSelector();
		private readonly CollectionSpatialHandler _spatialHandler = new CollectionSpatialHandler();

		public ICollectionElementCallbackSubscriber ElementCallbackSubscriber { get; set; }

		public ICollectionViewDataProvider DataProvider { get; set; }

		public CollectionElementSelector ElementSelector
		{
			get { return _elementSelector; }
		}

		public CollectionSpatialHandler SpatialHandler
		{
			get { return _spatialHandler; }
		}

		/// <summary>
		/// Takes the cells away and makes them again from the data provider.
		/// </summary>
		public void ReloadData()
		{
			Cleanup();
			if (DataProvider == null)
			{
				return;
			}
			int count = DataProvider.GetElementsCount();
			for (int i = 0; i < count; i++)
			{
				_elements.Add(MakeElement(i));
			}
			LayoutElements();
		}

		/// <summary>
		/// Makes the cell at the index again.
		/// </summary>
		public void ReloadIndex(int index)
		{
			if (DataProvider == null || !_elements.ContainsIndex(index))
			{
				return;
			}
			RemoveElement(_elements[index]);
			_elements[index] = MakeElement(index);
			LayoutElements();
		}

		/// <summary>
		/// Takes every cell away, telling the callback subscriber first.
		/// </summary>
		public void Cleanup()
		{
			List<GameObject> elements = new List<GameObject>(_elements);
			_elements.Clear();
			foreach (GameObject element in elements)
			{
				RemoveElement(element);
			}
		}

		private GameObject MakeElement(int index)
		{
			string prefabName = DataProvider.GetElementName(index);
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			if (prefab == null)
			{
				UnityEngine.Debug.LogError("There is no collection element prefab named " + prefabName);
				return null;
			}
			GameObject obj = Instantiate(prefab, transform);
			ICollectionViewElement element = obj.GetComponent<ICollectionViewElement>();
			if (element == null)
			{
				UnityEngine.Debug.LogError("The collection element prefab " + prefabName + " has no ICollectionViewElement");
				Destroy(obj);
				return null;
			}
			element.Index = index;
			ISelectableElement selectable = obj.GetComponent<ISelectableElement>();
			if (selectable != null)
			{
				_elementSelector.Add(selectable, index);
			}
			if (ElementCallbackSubscriber != null)
			{
				ElementCallbackSubscriber.OnSetupElement(element);
			}
			return obj;
		}

		private void RemoveElement(GameObject obj)
		{
			if (obj == null)
			{
				return;
			}
			ISelectableElement selectable = obj.GetComponent<ISelectableElement>();
			if (selectable != null)
			{
				_elementSelector.Remove(selectable);
			}
			if (ElementCallbackSubscriber != null)
			{
				ElementCallbackSubscriber.OnCleanupElement(obj.GetComponent<ICollectionViewElement>());
			}
			Destroy(obj);
		}

		private void LayoutElements()
		{
			_spatialHandler.Layout(_elements, DataProvider);
			foreach (ICollectionViewCallbackSubscriber subscriber in GetComponents<ICollectionViewCallbackSubscriber>())
			{
				subscriber.OnCollectionLayoutComplete(this);
			}
		}
	}

	/// <summary>
	/// Which cells of a collection view are selected. A cell the player selects becomes
	/// SelectedIndex and, unless AllowMultiselection, the others are deselected; deselecting the
	/// selected cell is undone unless AllowDeselection.
	/// </summary>
	public class CollectionElementSelector
	{
		private readonly Dictionary<ISelectableElement, int> _elements = new Dictionary<ISelectableElement, int>();
		private int _selectedIndex = -1;

		public bool AllowDeselection { get; set; }

		public bool AllowMultiselection { get; set; }

		/// <summary>
		/// The selected cell's index, -1 for none; setting it selects that cell.
		/// </summary>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value;
				foreach (KeyValuePair<ISelectableElement, int> pair in new List<KeyValuePair<ISelectableElement, int>>(_elements))
				{
					if (pair.Value == value)
					{
						pair.Key.Selected = true;
					}
					else if (!AllowMultiselection)
					{
						pair.Key.Selected = false;
					}
				}
			}
		}

		internal void Add(ISelectableElement element, int index)
		{
			_elements[element] = index;
			element.Selected = index == _selectedIndex;
			element.OnElementSelected = HandleElementSelected;
		}

		internal void Remove(ISelectableElement element)
		{
			_elements.Remove(element);
			element.OnElementSelected = null;
		}

		private void HandleElementSelected(ISelectableElement element, bool selected)
		{
			int index;
			if (!_elements.TryGetValue(element, out index))
			{
				return;
			}
			if (selected)
			{
				SelectedIndex = index;
			}
			else if (index == _selectedIndex)
			{
				if (AllowDeselection)
				{
					_selectedIndex = -1;
				}
				else
				{
					element.Selected = true;
				}
			}
		}
	}

	/// <summary>
	/// Places the cells of a collection view in a row, each as wide as the data provider's size
	/// for it, and scrolls the row.
	/// </summary>
	public class CollectionSpatialHandler
	{
		private readonly List<float> _starts = new List<float>();
		private List<GameObject> _elements = new List<GameObject>();
		private float _scroll;

		/// <summary>
		/// Scrolls the row so that the cell at the index starts at the view's origin.
		/// </summary>
		public void MoveToIndex(int index)
		{
			if (!_starts.ContainsIndex(index))
			{
				return;
			}
			_scroll = -_starts[index];
			Place();
		}

		internal void Layout(List<GameObject> elements, ICollectionViewDataProvider dataProvider)
		{
			_elements = elements;
			_starts.Clear();
			float start = 0;
			for (int i = 0; i < elements.Count; i++)
			{
				_starts.Add(start);
				start += dataProvider.GetElementSize(i).width;
			}
			Place();
		}

		private void Place()
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				if (_elements[i] != null)
				{
					_elements[i].transform.localPosition = new Vector3(_starts[i] + _scroll, 0, 0);
				}
			}
		}
	}
}
