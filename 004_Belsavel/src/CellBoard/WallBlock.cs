/*
 * Component for one wall tile, set up through InitWithData with its server message, placement,
 * item id, listener and data sources. WallEditModeOnObjectTapEnded can swap the tile for another
 * item; this builds a new WallBlock from the same message and position and passes both blocks to
 * the listener. A wall holds at most one WallDecoBlock. Adding or removing one keeps these in
 * step: the decoration's wall link, the message's decoration field, its IWallDecoration components
 * and the listener.
 */
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.GameModes;
using Belsavel.Items;
using UnityEngine;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    [RequireComponent(typeof(Collider))]
    public class WallBlock : MonoBehaviour
    {
        private const float kWallOffsetMultiplier = -0.5f;
        public const string kLayerName = "Walls";

        private IWallListener _listener;
        protected IWallDataSource _dataSource;
        private IWallDecoDataSource _decoDataSource;
        private WallMessage _wallMessage;
        private int _tileId;       // Id of the object in our DB.
        private Vector3 _position;

        public WallDecoBlock decorBlock;

        public int TileId { get { return _tileId; } }

        public WallOrientation Orientation
        {
            // Any nonzero local y rotation, such as 90 or 270 degrees, counts as vertical.
            get { return base.gameObject.transform.localRotation.eulerAngles.y != 0 ? WallOrientation.Vertical : WallOrientation.Horizontal; }
        }

        public void InitWithData(WallMessage wallMessage, Vector3 inPosition, Quaternion rotation, int itemId, IWallListener listener, IWallDataSource dataSource, IWallDecoDataSource decoDataSource)
        {
            _tileId = itemId;
            _wallMessage = wallMessage;
            _position = inPosition;

            gameObject.transform.localPosition = _position;
            gameObject.transform.localRotation = rotation;
            gameObject.name = string.Format("Wall x:{0} z:{1}", _wallMessage.ServerX, _wallMessage.ServerZ);

            // This is applied in world space after the local placement, so forward already follows
            // the given rotation and the wall moves half a unit backward.
            gameObject.transform.position += (gameObject.transform.forward * kWallOffsetMultiplier);
            gameObject.layer = LayerMask.NameToLayer(kLayerName);

            _listener = listener;
            _dataSource = dataSource;
            _decoDataSource = decoDataSource;
        }

        private void Awake()
        {
            // Makes sure the wall can be tapped and can take part in deselection, with taps
            // reported to this GameObject.
            TappableObject tappableObject = gameObject.GetOrAddComponent<TappableObject>();
            tappableObject.listener = gameObject;
            gameObject.GetOrAddComponent<DeselectionTrigger>();
        }

        public void DestroyBlock()
        {
            Destroy(this.gameObject);
        }

        public virtual bool WallEditModeOnObjectTapEnded(TappableObject tapObject)
        {
            // The replacement tile comes from the static WallEditMode.tileId, and the data source
            // decides whether this tile may switch to it.
            int newTileId = WallEditMode.tileId;
            if (_dataSource.CanSwitchWallTile(newTileId, _tileId))
            {
                SwitchWallTile(newTileId, _dataSource.GetItemInstantiator());
                return true;
            }
            return false;
        }

        public void SwitchWallTile(int tileId, ItemInstantiator instantiator = null)
        {
            // attempt to get the default instantiator if null
            if (instantiator == null)
            {
                instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
            }

            // The message gets the new id before the item loads, and the new block reuses that
            // message with the same position and rotation. This block is not destroyed here; it is
            // passed to the listener together with its replacement.
            _wallMessage.itemId = tileId;

            instantiator.InstantiateItem(tileId, (newObject) =>
            {
                newObject.transform.SetParent(this.transform.parent, false);

                WallBlock newWallBlock = newObject.GetOrAddComponent<WallBlock>();
                newWallBlock.InitWithData(_wallMessage, _position, gameObject.transform.localRotation, tileId, _listener, _dataSource, _decoDataSource);

                if (_listener != null)
                {
                    _listener.WallTileSwitched(this, newWallBlock);
                }
            });
        }



        // Only allow one decoration per wall block.
        public bool HasDecoration()
        {
            return decorBlock != null;
        }

        public WallDecoBlock GetDecoration()
        {
            return decorBlock;
        }

        public void RemoveDecoration(bool destroy = true)
        {
            if (decorBlock != null)
            {
                // Each IWallDecoration component is told it is leaving this wall before the block
                // may be destroyed.
                IWallDecoration[] decorFunctionalities = decorBlock.GetComponents<IWallDecoration>();
                for (int i = 0; i < decorFunctionalities.Length; ++i)
                {
                    decorFunctionalities[i].OnDeparentDecoration(this);
                }
                
                if (destroy)
                {
                    decorBlock.DestroyBlock();
                }

                // Kept so the listener still receives the removed block after decorBlock is
                // cleared.
                WallDecoBlock oldDecoBlock = decorBlock;

                // Clear current decoration
                decorBlock.SetWall(null);
                decorBlock = null;
                _wallMessage.decoration = null;

                _listener.WallDecoRemoved(oldDecoBlock);
            }            
        }

        public void AddDecoration(WallDecoBlock inDecorBlock)
        {
            if (inDecorBlock == null || inDecorBlock.gameObject == null)
            {
                return;
            }

            // Remove Decoration if we are already decorated and if the object is different.
            if (decorBlock != null && decorBlock != inDecorBlock)
            {
                // A different current decoration is destroyed; passing the current decoration
                // again keeps it.
                RemoveDecoration();
            }

            // If Decor block is currently child of a wall, have the wall remove the decoration (without destroying, of course)
            if (inDecorBlock.Wall != null)
            {
                // The block is detached from its old wall without being destroyed. If that wall is
                // this one, the listener sees a removal followed by a fresh add.
                inDecorBlock.Wall.RemoveDecoration(false);
            }

            inDecorBlock.gameObject.transform.parent = gameObject.transform;
            inDecorBlock.gameObject.transform.localPosition = Vector3.zero;
            inDecorBlock.gameObject.transform.localRotation = Quaternion.identity;
            inDecorBlock.SetWall(this);

            // Shifts the decoration along local x by its size. A horizontal one 3 wide moves (3 -
            // 1) / 2 = 1, a vertical one 3 high moves (1 - 3) / 2 = -1, and size 1 stays at 0.
            float alongWallOffset = 0.0f;
            if (Orientation == WallOrientation.Vertical)
            {
                alongWallOffset = (1 - inDecorBlock.Size.y) / 2f;
            } else
            {
                alongWallOffset = (inDecorBlock.Size.x - 1) / 2f;
            }
            inDecorBlock.gameObject.transform.localPosition = new Vector3(alongWallOffset, 0, 0);

            // Set reference to decorator.
            decorBlock = inDecorBlock;
            
            IWallDecoration[] decorFunctionalities = decorBlock.GetComponents<IWallDecoration>();
            for (int i = 0; i < decorFunctionalities.Length; ++i)
            {
                decorFunctionalities[i].OnParentDecoration(this);
            }
            // The message and listener are updated only after the decoration's components know
            // their new wall.
            _wallMessage.decoration = decorBlock.WallDecorationMessage;
            _listener.WallDecoAdded(decorBlock);
        }
    }
}
