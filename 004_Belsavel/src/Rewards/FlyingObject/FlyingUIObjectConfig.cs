/*
 * Describes one flying UI object animation as a plain set of properties. A static manager returns
 * the registered config factory, or a lazily created null factory if none is set. The extensions
 * check that a config names a prefab and fire all of its callbacks at once.
 */
namespace Belsavel.Rewards.FlyingObject
{
    using System;
    using UnityEngine;

    public class FlyingUIObjectConfig : IFlyingUIObjectConfig
    {
        public string prefabName { get; set; }
        public string imageUrl { get; set; }
        public string imagePrefabName { get; set; }
        public string text { get; set; }
        public Vector2 startWorldPosition { get; set; }
        public Vector2 targetWorldPosition { get; set; }
        public Vector2? startSize { get; set; }
        public Vector2? targetSize { get; set; }
        public float? duration { get; set; }
        public int count { get; set; }
        public float delay { get; set; }
        public Action viewLoadedCallback { get; set; }
        public Action completionCallback { get; set; }
        public Action<int> progressCallback { get; set; }
    }

    public static class FlyingUIObjectConfigFactoryManager
    {
        private static IFlyingUIObjectConfigFactory _instance;

        public static IFlyingUIObjectConfigFactory GetFactory()
        {
            if (_instance == null)
            {
                _instance = new NullFlyingUIObjectConfigFactory();
            }

            return _instance;
        }

        public static void SetFactory(IFlyingUIObjectConfigFactory factory)
        {
            _instance = factory;
        }
    }

    public static class IFlyingUIObjectConfigExtensions
    {
        /// <summary>
        /// The null config returns a null prefabName, so it always reports invalid.
        /// </summary>
        public static bool IsValid(this IFlyingUIObjectConfig config)
        {
            return !string.IsNullOrEmpty(config.prefabName);
        }

        /// <summary>
        /// Fires viewLoaded, then completion, then progress once for each step of count in
        /// ascending order: a count of 3 gives progress(0), progress(1) and progress(2), and a
        /// count of 0 or less gives no progress calls. Callbacks that are not set are skipped.
        /// </summary>
        public static void CallAllCallbacks(this IFlyingUIObjectConfig config)
        {
            if (config.viewLoadedCallback != null)
            {
                config.viewLoadedCallback();
            }

            if (config.completionCallback != null)
            {
                config.completionCallback();
            }

            if (config.progressCallback != null)
            {
                for (var i = 0; i < config.count; ++i)
                {
                    config.progressCallback(i);
                }
            }
        }
    }

}
