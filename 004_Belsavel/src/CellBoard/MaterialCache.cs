using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Named sets of the materials on an object's renderers, to switch a look away and back.
	/// </summary>
	public class MaterialCache
	{
		private readonly GameObject _root;
		private readonly Dictionary<string, List<KeyValuePair<Renderer, Material>>> _states = new Dictionary<string, List<KeyValuePair<Renderer, Material>>>();

		public MaterialCache(GameObject root)
		{
			_root = root;
		}

		public bool Exists(string key)
		{
			return _states.ContainsKey(key);
		}

		/// <summary>
		/// Remembers the material each renderer has now under the key, inactive children included
		/// when asked.
		/// </summary>
		public void Save(string key, bool includeInactive)
		{
			var materials = new List<KeyValuePair<Renderer, Material>>();
			foreach (Renderer renderer in _root.GetComponentsInChildren<Renderer>(includeInactive))
			{
				materials.Add(new KeyValuePair<Renderer, Material>(renderer, renderer.sharedMaterial));
			}
			_states[key] = materials;
		}

		/// <summary>
		/// Puts back the materials saved under the key, on the renderers still there.
		/// </summary>
		public void Restore(string key)
		{
			foreach (KeyValuePair<Renderer, Material> saved in _states[key])
			{
				if (saved.Key != null)
				{
					saved.Key.sharedMaterial = saved.Value;
				}
			}
		}

		public void Clear()
		{
			_states.Clear();
		}
	}
}
