/*
 * Merges server, client and optional streaming-assets asset manifests into one map from asset key
 * to metadata, then derives from it a map from bundle name to resolved location, marking each
 * bundle's cached copy as used along the way. Callers build it with a dependency manifest and call
 * UpdateLocationManifest to rebuild both maps. After that they query metadata, bundle locations,
 * dependencies and hashes. The editor subclass replaces only the no-streaming merge, with a
 * server-first merge where client entries always win.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Basic asset manifest.</summary>
	public class AssetManifest
	{
		/// <summary>
		/// Source of bundle dependencies and hashes; when null, dependency queries return an empty
		/// array and hash queries a default Hash128.
		/// </summary>
		protected AssetBundleManifest _dependencyManifest;
		/// <summary>
		/// Maps each asset key to its metadata; while null, CreateBundleLocationDictionary leaves
		/// the bundle location map empty.
		/// </summary>
		protected Dictionary<string, AssetMetaInfoMessage> _locationManifest;
		/// <summary>
		/// Rebuilt from _locationManifest on every update; when several assets share a bundle, the
		/// last one visited sets that bundle's location.
		/// </summary>
		protected Dictionary<string, string> _bundleLocationMap;

		public AssetManifest(AssetBundleManifest manifest, Dictionary<string, AssetMetaInfoMessage> assetLocationManifest = null)
		{
			_dependencyManifest = manifest;
			_locationManifest = assetLocationManifest;
			CreateBundleLocationDictionary();
		}

		/// <summary>
		/// An empty streaming dictionary is treated the same as null. The bundle location map is
		/// rebuilt after either merge so it always matches the new location manifest.
		/// </summary>
		public virtual void UpdateLocationManifest(Dictionary<string, AssetMetaInfoMessage> serverManifest, Dictionary<string, AssetMetaInfoMessage> clientManifest, Dictionary<string, AssetMetaInfoMessage> clientStreamingAssetsManifest = null)
		{
			if (clientStreamingAssetsManifest == null || clientStreamingAssetsManifest.Count == 0)
			{
				UpdateLocationManifestNoStreamingAssets(serverManifest, clientManifest);
			}
			else
			{
				UpdateLocationManifestWithStreamingAssets(serverManifest, clientManifest, clientStreamingAssetsManifest);	
			}
			CreateBundleLocationDictionary();
		}

		public virtual void UpdateLocationManifestWithStreamingAssets(Dictionary<string, AssetMetaInfoMessage> serverManifest, Dictionary<string, AssetMetaInfoMessage> clientManifest, 
		                                                              Dictionary<string, AssetMetaInfoMessage> clientStreamingAssetsManifest)
		{
			// Client entries form the base, and the loop skips every key the client already has,
			// so in this path a client entry is kept even when its MD5 differs from the server's.
			_locationManifest = new Dictionary<string, AssetMetaInfoMessage>(clientManifest);

			var keyList = serverManifest.Keys.ToList();
			foreach (var key in keyList)
			{
				if (clientManifest.ContainsKey(key)) continue;

				if (clientStreamingAssetsManifest.ContainsKey(key))
				{
					var clientStreamMeta = clientStreamingAssetsManifest[key];
					var serverMeta = serverManifest[key];
					
					// The streaming copy wins only when both MD5s exist and match byte for byte;
					// if either MD5 is null, the server entry is used.
					bool useClientVersion = clientStreamMeta.md5 != null &&
					                        serverMeta.md5 != null &&
					                        clientStreamMeta.md5.SequenceEqual(serverMeta.md5);
					
					if (useClientVersion)
					{
						_locationManifest[key] = clientStreamMeta;
					}
					else
					{
						_locationManifest[key] = serverMeta;
					}
				}
				else
				{
					_locationManifest[key] = serverManifest[key];
				}
			}
			
			// Add any client new ones
			var clientStreamKeyList = clientStreamingAssetsManifest.Keys.ToList();
			// Adds keys that exist only in the streaming manifest, since neither loop above visits
			// them.
			for (int i = 0; i < clientStreamKeyList.Count; i++)
			{
				var key = clientStreamKeyList[i];
				if (clientManifest.ContainsKey(key) || serverManifest.ContainsKey(key)) continue;
				_locationManifest[key] = clientStreamingAssetsManifest[key];
			}
		}

		public virtual void UpdateLocationManifestNoStreamingAssets(Dictionary<string, AssetMetaInfoMessage> serverManifest, Dictionary<string, AssetMetaInfoMessage> clientManifest)
		{
			// Start with the client version of the manifest, as this
			// holds any references to assets we might point to in StreamingAssets.
			_locationManifest = new Dictionary<string, AssetMetaInfoMessage>(clientManifest);

			// Add the server version of the manifest where either the client doesn't
			// hold a reference or the MD5s differ or either is missing.
			var keyList = serverManifest.Keys.ToList();
			for (int i = 0; i < keyList.Count; i++)
			{
				var key = keyList[i];
				
				if (clientManifest.ContainsKey(key))
				{
					AssetMetaInfoMessage clientMeta = clientManifest[key];
					AssetMetaInfoMessage serverMeta = serverManifest[key];
					
					bool useClientVersion = clientMeta.md5 != null &&
					       serverMeta.md5 != null &&
					       clientMeta.md5.SequenceEqual(serverMeta.md5);
					
					if (useClientVersion)
					{
						_locationManifest[key] = clientMeta;
					}
					else
					{
						_locationManifest[key] = serverMeta;
					}
				}
				else
				{
					_locationManifest[key] = serverManifest[key];
				}
			}
		}

		protected void CreateBundleLocationDictionary()
		{
			// Recreated on every call, so a null location manifest yields an empty map rather than
			// leaving stale entries behind.
			_bundleLocationMap = new Dictionary<string, string>();
			
			if (_locationManifest == null) return;

			var keyList = _locationManifest.Keys.ToList();

			// Ensures Caching.MarkAsUsed runs once per bundle even when many assets point at the
			// same bundle.
			var cachedBundleNames = new HashSet<string>();
			
			// Mark bundles as used as well as cache their locations.
			for (int i = 0; i < keyList.Count; i++)
			{	
				AssetMetaInfoMessage meta = _locationManifest[keyList[i]];
				// Locations with the streaming-assets prefix become platform paths here; every
				// other location passes through unchanged.
				var location = AssetMetaInfoExtensions.GetAssetBundleLocation(meta.bundleLocation);
				_bundleLocationMap[meta.bundleName] = location;
				
				// The "Resources" bundle still gets a location entry above, but it is never marked
				// in the cache.
				if (!meta.bundleName.Equals("Resources") && !cachedBundleNames.Contains(meta.bundleName))
				{
					Caching.MarkAsUsed(location, AssetBundleHash(meta.bundleName));
					cachedBundleNames.Add(meta.bundleName);
				}
			}
		}

		/// <summary>
		/// Returns every transitive dependency from the bundle manifest, or an empty array when
		/// there is no manifest.
		/// </summary>
		public string[] AssetBundleDependencies(string assetBundleName)
		{
			if (_dependencyManifest == null)
			{
				return new string[0];
			}
			return _dependencyManifest.GetAllDependencies(assetBundleName);
		}

		/// <summary>
		/// A null or empty name also yields a default Hash128 instead of querying the manifest.
		/// </summary>
		public Hash128 AssetBundleHash(string assetBundleName)
		{
			if (_dependencyManifest == null || string.IsNullOrEmpty(assetBundleName))
			{
				return new Hash128();
			}
			return _dependencyManifest.GetAssetBundleHash(assetBundleName);
		}

		public AssetMetaInfoMessage AssetMetaInfoForAssetKey(string assetKey)
		{
			// A null or empty key and a key not in the manifest both return null.
			if (!String.IsNullOrEmpty(assetKey) && _locationManifest.ContainsKey(assetKey))
			{
				return _locationManifest[assetKey];
			}
			return null;
		}

		public string AssetBundleLocationForAssetBundleName(string assetBundleName)
		{
			if (!String.IsNullOrEmpty(assetBundleName) && _bundleLocationMap.ContainsKey(assetBundleName))
			{
				return _bundleLocationMap[assetBundleName];
			}
			return null;
		}
	}

	/// <summary>
	/// The asset manifest editor is just like the parent object, except that it starts from the server
	/// manifest and lets every client entry override it.
	/// </summary>
	public class AssetManifestEditor : AssetManifest
	{
		public AssetManifestEditor(AssetBundleManifest bundleManifest)
			: base(bundleManifest, null)
		{
		}
		
		/// <summary>
		/// Copies the server manifest and then overwrites every key the client also has, ignoring
		/// MD5s, so the client always wins on shared keys. The location map is rebuilt here, and it
		/// is rebuilt again when UpdateLocationManifest called this method.
		/// </summary>
		public override void UpdateLocationManifestNoStreamingAssets(Dictionary<string, AssetMetaInfoMessage> serverManifest, Dictionary<string, AssetMetaInfoMessage> clientManifest)
		{
			_locationManifest = new Dictionary<string, AssetMetaInfoMessage>(serverManifest);
			foreach (var assetKey in clientManifest.Keys)
			{
				_locationManifest[assetKey] = clientManifest[assetKey];
			}
			CreateBundleLocationDictionary();
		}

	}

}
