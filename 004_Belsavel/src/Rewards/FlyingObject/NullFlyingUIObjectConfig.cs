/*
 * Provides the config used when no real one can be made: one shared NullFlyingUIObjectConfig whose
 * getters return null, zero or empty vectors. Every MakeConfig overload of the null factory
 * returns that instance whatever the reward or position, and its null prefabName makes IsValid
 * false.
 */
namespace Belsavel.Rewards.FlyingObject
{
    using System;
    using UnityEngine;

    public class NullFlyingUIObjectConfig : IFlyingUIObjectConfig
    {
        /// <summary>
        /// Created on first access and then shared.
        /// </summary>
        private static NullFlyingUIObjectConfig _instance;

        public static NullFlyingUIObjectConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NullFlyingUIObjectConfig();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Setters discard their value, so anything written to the shared instance reads back as
        /// the default and no caller's changes reach another caller.
        /// </summary>
        public string prefabName { get { return null; } set { } }
        public string imageUrl { get { return null; } set { } }
        public string imagePrefabName { get { return null; } set { } }
        public string text { get { return null; } set { } }
        public Vector2 startWorldPosition { get { return new Vector2(); } set { } }
        public Vector2 targetWorldPosition { get { return new Vector2(); } set { } }
        public Vector2? startSize { get { return null; } set { } }
        public Vector2? targetSize { get { return null; } set { } }
        public float? duration { get { return null; } set { } }
        public int count { get { return 0; } set { } }
        public float delay { get { return 0f; } set { } }

        /// <summary>
        /// Callbacks always read as null, so CallAllCallbacks on this config does nothing.
        /// </summary>
        public Action viewLoadedCallback { get { return null; } set { } }
        public Action completionCallback { get { return null; } set { } }
        public Action<int> progressCallback { get { return null; } set { } }
    }

    public class NullFlyingUIObjectConfigFactory : IFlyingUIObjectConfigFactory
    {
        public IFlyingUIObjectConfig MakeConfig(IReward reward, RectTransform source)
        {
            return NullFlyingUIObjectConfig.Instance;
        }

        public IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Bounds bounds)
        {
            return NullFlyingUIObjectConfig.Instance;
        }

        public IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Vector2? size)
        {
            return NullFlyingUIObjectConfig.Instance;
        }
    }
}
