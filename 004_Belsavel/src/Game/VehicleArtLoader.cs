/*
 * Fills a vehicle's art node with generated decoration nodes when the vehicle starts. The first
 * loader to start passes a seed taken from the current time, and later loaders pass no seed.
 * Nothing happens when no art node is assigned.
 */
using Belsavel.Core;
using Belsavel.DecorationNodes;
using UnityEngine;

namespace Belsavel.Game {

    /// <summary>
    /// Loads and attaches a vehicle art node to the provided transform.
    /// </summary>
    public class VehicleArtLoader : MonoBehaviour
    {
        [SerializeField]
        private Transform _artNode = null;
        public Transform ArtNode { get { return _artNode; } }

        private DecorationNodesLoader _decorationNodesLoader = null;

        /// <summary>
        /// Static, so the seed is passed by only one loader across all vehicles.
        /// </summary>
        private static bool randomGeneratorSeeded = false;

        private void Start()
        {
            if (_artNode != null)
            {
                ulong? seed = null;
                if (!randomGeneratorSeeded)
                {
                    seed = (ulong)TimeUtils.Now;
                    randomGeneratorSeeded = true;
                }

                _decorationNodesLoader = new DecorationNodesLoader(
                    new DecorationNodesLoader.DecorationNodesLoaderConfig(
                        _artNode.gameObject,
                        seed,
                        Singleton<AppDecorationNodeDataSource>.Instance,
                        null),
                    Singleton<AppDecorationNodeDataSource>.Instance.PrefabLoader);

                // Generation runs right after construction, in the same Start.
                _decorationNodesLoader.GenerateNodes(null);
            }
        }
    }
}
