using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core
{
	/// <summary>
	/// Loading sprites into images by name or URL, setting toggles from code, showing and hiding
	/// camera layers, and number formats.
	/// </summary>
	public static class UnityExtensions
	{
		/// <summary>
		/// Toggles being set from code (SetIsOn) right now; a change seen while set from code was no
		/// touch.
		/// </summary>
		private static readonly HashSet<Toggle> _togglesSetFromCode = new HashSet<Toggle>();

		/// <summary>
		/// Shows the sprite of that name (as Resources holds it) and calls back with whether it was
		/// found. hideUntilLoaded hides the image until a sprite arrives; keepSpriteIfMissing keeps
		/// the current sprite when none is found, else the image is left blank.
		/// </summary>
		public static void AsyncLoadSprite(this Image image, string spriteName, Action<bool> onComplete = null, bool hideUntilLoaded = false, bool keepSpriteIfMissing = false)
		{
			if (hideUntilLoaded)
			{
				image.enabled = false;
			}
			Sprite sprite = LoadSprite(spriteName);
			if (sprite != null || !keepSpriteIfMissing)
			{
				image.sprite = sprite;
			}
			if (sprite != null)
			{
				image.enabled = true;
			}
			if (onComplete != null)
			{
				onComplete(sprite != null);
			}
		}

		/// <summary>
		/// The SpriteRenderer form of AsyncLoadSprite(Image, ...).
		/// </summary>
		public static void AsyncLoadSprite(this SpriteRenderer renderer, string spriteName, Action<bool> onComplete = null, bool hideUntilLoaded = false, bool keepSpriteIfMissing = false)
		{
			if (hideUntilLoaded)
			{
				renderer.enabled = false;
			}
			Sprite sprite = LoadSprite(spriteName);
			if (sprite != null || !keepSpriteIfMissing)
			{
				renderer.sprite = sprite;
			}
			if (sprite != null)
			{
				renderer.enabled = true;
			}
			if (onComplete != null)
			{
				onComplete(sprite != null);
			}
		}

		/// <summary>
		/// Downloads the image at the URL and shows it once it has arrived; calls back with whether
		/// it did.
		/// </summary>
		public static void AsyncLoadSpriteFromURL(this Image image, string url, Action<bool> onComplete = null)
		{
			CoroutineHelper.StartCoroutine(DownloadSprite(image, url, onComplete));
		}

		/// <summary>
		/// True for an absolute http or https URL.
		/// </summary>
		public static bool CheckValidURL(this string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// The number shortened with K, M or B past a thousand, e.g. 1,500 gives 1.5K.
		/// </summary>
		public static string FormatInBMK(this int value)
		{
			if (Math.Abs(value) >= 1000000000)
			{
				return (value / 1000000000.0).ToString("0.#") + "B";
			}
			if (Math.Abs(value) >= 1000000)
			{
				return (value / 1000000.0).ToString("0.#") + "M";
			}
			if (Math.Abs(value) >= 1000)
			{
				return (value / 1000.0).ToString("0.#") + "K";
			}
			return value.ToString();
		}

		/// <summary>
		/// Lets the camera draw the named layer.
		/// </summary>
		public static void LayerCullingShow(this Camera camera, string layerName)
		{
			camera.cullingMask |= LayerMask.GetMask(layerName);
		}

		/// <summary>
		/// Stops the camera drawing the named layer.
		/// </summary>
		public static void LayerCullingHide(this Camera camera, string layerName)
		{
			camera.cullingMask &= ~LayerMask.GetMask(layerName);
		}

		/// <summary>
		/// Sets the toggle from code: its change is not taken for a touch (see WasTouched).
		/// </summary>
		public static void SetIsOn(this Toggle toggle, bool isOn)
		{
			_togglesSetFromCode.Add(toggle);
			try
			{
				toggle.isOn = isOn;
			}
			finally
			{
				_togglesSetFromCode.Remove(toggle);
			}
		}

		/// <summary>
		/// False while the toggle is being set from code through SetIsOn, so a value-changed handler
		/// can tell a touch from a change made by code.
		/// </summary>
		public static bool WasTouched(this Toggle toggle)
		{
			return !_togglesSetFromCode.Contains(toggle);
		}

		private static Sprite LoadSprite(string spriteName)
		{
			return string.IsNullOrEmpty(spriteName) ? null : Resources.Load<Sprite>(spriteName);
		}

		private static IEnumerator DownloadSprite(Image image, string url, Action<bool> onComplete)
		{
			WWW www = new WWW(url);
			yield return www;
			Texture2D texture = www.error == null ? www.textureNonReadable : null;
			bool loaded = texture != null && image != null;
			if (loaded)
			{
				image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			if (onComplete != null)
			{
				onComplete(loaded);
			}
		}
	}
}
