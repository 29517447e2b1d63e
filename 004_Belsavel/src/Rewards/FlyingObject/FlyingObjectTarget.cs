/*
 * Supplies where a flying reward object lands. FlyingUIObjectTarget stores a position and an
 * optional size, and a static manager holds the active target factory, which is a null factory
 * until SetFactory is called. IsValid tells real targets apart from the null target.
 */
namespace Belsavel.Rewards.FlyingObject
{
    using UnityEngine;

    public class FlyingUIObjectTarget : IFlyingUIObjectTarget
    {
        private Vector2 _targetPosition;
        private Vector2? _targetSize;

        public FlyingUIObjectTarget(Vector2 targetPosition, Vector2? targetSize)
        {
            _targetSize = targetSize;
            _targetPosition = targetPosition;
        }

        public Vector2 Position { get { return _targetPosition; } }
        public Vector2? Size { get { return _targetSize; } }
    }

    public static class FlyingUIObjectTargetFactoryManager
    {
        private static IFlyingUIObjectTargetFactory _instance;

        public static IFlyingUIObjectTargetFactory GetFactory()
        {
            if (_instance == null)
            {
                _instance = new NullFlyingUIObjectTargetFactory();
            }
            return _instance;
        }

        public static void SetFactory(IFlyingUIObjectTargetFactory instance)
        {
            _instance = instance;
        }
    }

    public static class IFlyingObjectTargetExtensions
    {
        /// <summary>
        /// Compares the exact runtime type, so only NullFlyingUIObjectTarget itself counts as
        /// invalid.
        /// </summary>
        public static bool IsValid(this IFlyingUIObjectTarget target)
        {
            return target.GetType() != typeof(NullFlyingUIObjectTarget);
        }
    }
}
