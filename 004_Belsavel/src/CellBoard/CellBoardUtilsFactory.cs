/*
 * Hands out one shared ICellBoardUtils. The first call to GetCellBoardUtils creates the type
 * chosen in the serialized _cellBoardUtilsType field with its parameterless constructor. It falls
 * back to a cached CellBoardUtils when no type is set or the created object is not an
 * ICellBoardUtils. The result is cached, so later changes to the field have no effect.
 */
using UnityEngine;
using System;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    public class CellBoardUtilsFactory : Singleton<CellBoardUtilsFactory>
    {
        [TypeReferences.ClassExtends(typeof(ICellBoardUtils))]
        [SerializeField]
        TypeReferences.ClassTypeReference _cellBoardUtilsType;
        
        private ICellBoardUtils _cellBoardUtils;
        private ICellBoardUtils _defaultCellBoardUtils;

        public CellBoardUtilsFactory() { }

        public ICellBoardUtils GetCellBoardUtils() 
        {
            if (_cellBoardUtils == null)
            {
                if (_cellBoardUtilsType != null && _cellBoardUtilsType.Type != null) {
                    _cellBoardUtils = Activator.CreateInstance(_cellBoardUtilsType.Type) as ICellBoardUtils;
                }
                if (_cellBoardUtils == null) {
                    _cellBoardUtils = GetDefaultCellBoardUtils();
                }
            }
            return _cellBoardUtils;
        }

        public ICellBoardUtils GetDefaultCellBoardUtils() 
        {
            if (_defaultCellBoardUtils == null) {
                _defaultCellBoardUtils = new CellBoardUtils();
            }
            return _defaultCellBoardUtils;
        }

    }
}
