/*
 * Provides the one shared target used when no real target exists, placed at the origin with no
 * size; IsValid recognizes it by its type.
 */
namespace Belsavel.Rewards.FlyingObject
{
    using UnityEngine;

    public class NullFlyingUIObjectTarget : IFlyingUIObjectTarget
    {
        private static NullFlyingUIObjectTarget _instance;
        public static NullFlyingUIObjectTarget Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NullFlyingUIObjectTarget();
                }

                return _instance;
            }
        }

        public Vector2 Position { get { return (Vector2)Vector3.zero; } }
        public Vector2? Size { get { return null; } }
    }
}
