using Belsavel.Core;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Extend to enforce game conformity protocols
    /// </summary>
    public class AppCellItem : CellItem
    {
        protected AppDecorationNodeBehaviour _parentDecorationNodeBehaviour;

        protected override void ItemDidLoad()
        {
            // If we need to confirm with decoration node requirements, generate nodes and then continue instantiation.
            if (this._parentDecorationNodeBehaviour != null)
            {
                // With decoration nodes, base loading finishes only after node generation
                // completes, so loaded listeners see the nodes.
                this._parentDecorationNodeBehaviour.GenerateNodes(() => {
                    base.ItemDidLoad();
                });
            }
            else
            {
                base.ItemDidLoad();
            }
        }

        public override void SetupWithCell(Cell cell)
        {
            // The decoration node lookup must happen before base setup, which may start loading
            // and reach ItemDidLoad.
            this._parentDecorationNodeBehaviour = cell.gameObject.GetComponent<AppDecorationNodeBehaviour>();
            base.SetupWithCell(cell);
        }

        protected override void OnCellItemLoaded()
        {
            // Materials are updated only after base loading has finished.
            base.OnCellItemLoaded();

            // We shouldn't update these materials until we have loaded already.
            var appCellMaterialState = _cellMaterialState as AppCellMaterialState;
            if (appCellMaterialState != null)
                appCellMaterialState.UpdateMaterials(false);
        }
    }
}
