using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// Shows a 3D model (a prefab made as a child) in the UI, with the image on the same object
	/// under it or in its place.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class UI3DImage : MonoBehaviour
	{
		private GameObject _model;

		/// <summary>
		/// Shows the model of that prefab and loads the image; with imageIsFallback the image is
		/// loaded only when there is no such prefab.
		/// </summary>
		public void Setup(string prefabName, string imageName, bool imageIsFallback = false)
		{
			Cleanup();
			GameObject prefab = string.IsNullOrEmpty(prefabName) ? null : Resources.Load<GameObject>(prefabName);
			if (prefab != null)
			{
				_model = Instantiate(prefab, transform);
			}
			if (prefab == null || !imageIsFallback)
			{
				GetComponent<Image>().AsyncLoadSprite(imageName);
			}
		}

		/// <summary>
		/// Takes the model away.
		/// </summary>
		public void Cleanup()
		{
			if (_model != null)
			{
				Destroy(_model);
				_model = null;
			}
		}
	}
}
