using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
	public interface IGroundDataSource
	{
		bool CanSwitchGroundTile(int tileId, int originalTileId);
		ItemInstantiator GetItemInstantiator();
	}

	public interface IGroundListener
	{
		void GroundTileSwitched(GroundBlock block);
		void StoredGroundBlock(GroundBlock block);
	}

	/// <summary>
	/// One ground tile. GridX and GridZ are its place on the server grid; X and Z its place in its
	/// block, along the board's x and z. Tapped in the ground edit mode, it turns into the mode's
	/// tile.
	/// </summary>
	public class GroundBlock : MonoBehaviour
	{
		private IGroundListener _listener;
		private IGroundDataSource _dataSource;

		public int GridX { get; set; }

		public int GridZ { get; set; }

		public int X
		{
			get { return Mathf.RoundToInt(transform.localPosition.x); }
		}

		public int Z
		{
			get { return Mathf.RoundToInt(transform.localPosition.z); }
		}

		public int ExpansionId { get; private set; }

		public int TileID { get; private set; }

		public void InitWithListenerAndExpansionId(int tileId, IGroundListener listener, IGroundDataSource dataSource, int expansionId)
		{
			TileID = tileId;
			_listener = listener;
			_dataSource = dataSource;
			ExpansionId = expansionId;
		}

		private void Awake()
		{
			gameObject.GetOrAddComponent<TappableObject>().listener = gameObject;
		}

		public bool GroundEditModeOnObjectTapEnded(TappableObject tapObject)
		{
			int newTileId = GroundEditMode.tileId;
			if (!_dataSource.CanSwitchGroundTile(newTileId, TileID))
			{
				return false;
			}
			SwitchGroundTile(newTileId);
			return true;
		}

		/// <summary>
		/// Lays the tile in this one's place; once it has loaded, the listener records the switch and
		/// this tile goes into storage.
		/// </summary>
		public void SwitchGroundTile(int tileId)
		{
			_dataSource.GetItemInstantiator().InstantiateItem(tileId, newObject =>
			{
				newObject.transform.SetParent(transform.parent, false);
				newObject.transform.localPosition = transform.localPosition;
				newObject.name = name;
				GroundBlock newBlock = newObject.GetOrAddComponent<GroundBlock>();
				newBlock.GridX = GridX;
				newBlock.GridZ = GridZ;
				newBlock.InitWithListenerAndExpansionId(tileId, _listener, _dataSource, ExpansionId);
				_listener.GroundTileSwitched(newBlock);
				_listener.StoredGroundBlock(this);
			});
		}

		public void DestroyBlock()
		{
			Destroy(gameObject);
		}
	}
}
