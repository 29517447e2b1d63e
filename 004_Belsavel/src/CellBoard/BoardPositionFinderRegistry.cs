/*
 * Keeps one IBoardPositionFinder per type, creates it by reflection on first request and reuses it
 * afterwards. When creation throws, an error is logged and a NullBoardPositionFinder is cached for
 * that type instead.
 */
namespace Belsavel.CellBoard
{
    using System;
    using System.Collections.Generic;
    using S8Debug = Belsavel.Core.Debug;
    using Belsavel.CellBoard.PositionFinders;

    public static class BoardPositionFinderRegistry
    {
        private static Dictionary<Type, IBoardPositionFinder> _finders;

        static BoardPositionFinderRegistry()
        {
            _finders = new Dictionary<Type, IBoardPositionFinder>();
        }

        public static IBoardPositionFinder GetFinder<T>()
        {
            return GetFinder(typeof(T));
        }
        
        public static IBoardPositionFinder GetFinder(Type type)
        {
            // Caching also covers the fallback finder, so a failing type is logged only once.
            if(!_finders.ContainsKey(type))
            {
                _finders[type] = MakeFinder(type);
            }
            return _finders[type];
        }

        public static IBoardPositionFinder GetNullFinder()
        {
            return GetFinder(typeof(NullBoardPositionFinder));
        }

        private static IBoardPositionFinder MakeFinder(Type type)
        {
            // The null finder is the default; it is kept when Activator.CreateInstance throws or
            // the cast fails.
            IBoardPositionFinder result = new NullBoardPositionFinder();
            try
            {
                result = (IBoardPositionFinder)Activator.CreateInstance(type);
            }
            catch (Exception)
            {
                S8Debug.LogError("{0} cannot be instantiated. Default position finder will be used!", type.FullName);
            }
            return result;
        }
    }
}
