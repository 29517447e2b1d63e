using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// What a VerticalTableView shows: its rows, each made from a prefab and configured once made.
	/// </summary>
	public interface IVerticalTableViewDataSource
	{
		int NumberOfRows();
		string PrefabNameForRow(int row);
		Vector2 SizeOfRow(int row);
		void ConfigureRow(GameObject rowObject, int row);
	}

	/// <summary>
	/// A column of rows, the first at the top, made under this object from the data source's
	/// prefabs each time a data source is set.
	/// </summary>
	public class VerticalTableView : MonoBehaviour
	{
		private readonly List<GameObject> _rows = new List<GameObject>();
		private IVerticalTableViewDataSource _dataSource;

		public IVerticalTableViewDataSource DataSource
		{
			get { return _dataSource; }
			set
			{
				_dataSource = value;
				ReloadData();
			}
		}

		private void ReloadData()
		{
			foreach (GameObject row in _rows)
			{
				Destroy(row);
			}
			_rows.Clear();
			float top = 0;
			for (int i = 0; _dataSource != null && i < _dataSource.NumberOfRows(); i++)
			{
				int index = i;
				float y = top;
				PrefabLoader.InstantiateOnObject(gameObject, _dataSource.PrefabNameForRow(index), rowObject =>
				{
					rowObject.transform.localPosition = new Vector3(0, -y, 0);
					_rows.Add(rowObject);
					_dataSource.ConfigureRow(rowObject, index);
				});
				top += _dataSource.SizeOfRow(index).y;
			}
		}
	}
}
