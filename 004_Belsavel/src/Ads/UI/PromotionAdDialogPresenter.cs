/*
 * Loads the images for a full-screen promotion dialog and presents it once they are ready.
 * LoadAdDialog starts one download coroutine per sprite the Orientation needs: two for Portrait or
 * Landscape, four for both. Each finished download stores its sprite and calls
 * CheckIfFinishedLoading, which raises DialogFinishedLoading once every required sprite is set; if
 * ShowAdDialog asked for it, it first builds and presents a FullScreenPromotionAdsViewController.
 * A failed or empty download stops the other downloads and raises DialogFailedLoading. Reset stops
 * downloads, dismisses any presented controller and destroys the loaded textures, and LoadAdDialog
 * runs it before each fresh load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Ads.UI
{
	public class PromotionAdDialogPresenter
	{
		public enum DialogOrientation
		{
			LandscapeAndPortrait,
			Landscape,
			Portrait
		}

		/// <summary>
		/// When true, the presented controller is told to unload the sprite textures itself, and
		/// this presenter drops its references right after presenting, so a later Reset does not
		/// destroy textures the controller still shows.
		/// </summary>
		public bool shouldRemoveSpriteReferences;

		/// <summary>
		/// Both events start with an empty handler, so they can be raised with no subscribers.
		/// </summary>
		public event Action DialogFinishedLoading = () => { };
        public event Action DialogFailedLoading = () => { };

		public DialogOrientation Orientation { get; set; }

		private Sprite _backgroundSpritePortrait;
		private Sprite _closeButtonSpritePortrait;
		private Sprite _backgroundSpriteLandscape;
		private Sprite _closeButtonSpriteLandscape;
		private PromotionAdDialog _dialogData;
		/// <summary>
		/// Holds the coroutines of the current load; IsLoading scans it, and ClearLoadingTasks
		/// stops and empties it.
		/// </summary>
		private List<CoroutineHelper> _spriteLoadingCoroutines = new List<CoroutineHelper>();

		private FullScreenPromotionAdsViewController _controller;
		/// <summary>
		/// Set by ShowAdDialog when loading is still needed; CheckIfFinishedLoading clears it and
		/// presents the dialog once.
		/// </summary>
		private bool _showWhenLoaded;

		public PromotionAdDialogPresenter(PromotionAdDialog dialogData)
		{
			_dialogData = dialogData;
		}

		public void ShowAdDialog()
		{
            // With all sprites ready, it presents at once; otherwise the request is remembered and
            // presented when loading ends.
            if (HasFinishedLoading())
            {
                PresentViewController();
            }
            else
            {
                _showWhenLoaded = true;
                LoadAdDialog();
            }
		}

		public void LoadAdDialog()
		{
			// A load already in progress is left to finish rather than restarted, so repeated
			// calls start no duplicate downloads.
			if (IsLoading()) 
			{
				return;
			}

			// Clears the previous load's coroutines, controller and textures, so completion is
			// judged only on sprites from this load.
			Reset();

			if (_dialogData == null) 
			{
				HandleLoadFailed ();
				return;
			} 

			LoadSprites ();
		}

		public void Reset()
		{
			ClearLoadingTasks();
			if (_controller != null)
			{
				_controller.Dismiss ();
			}
			if (_backgroundSpritePortrait != null)
			{
				UnityEngine.Object.Destroy(_backgroundSpritePortrait.texture);	
			}
			if (_closeButtonSpritePortrait != null)
			{
				UnityEngine.Object.Destroy(_closeButtonSpritePortrait.texture);
			}
			if (_backgroundSpriteLandscape != null)
			{
				UnityEngine.Object.Destroy(_backgroundSpriteLandscape.texture);	
			}
			if (_closeButtonSpriteLandscape != null)
			{
				UnityEngine.Object.Destroy(_closeButtonSpriteLandscape.texture);
			}
			RemoveSpriteReferences ();
		}

		private void RemoveSpriteReferences()
		{
			_backgroundSpritePortrait = null;
			_closeButtonSpritePortrait = null;
			_backgroundSpriteLandscape = null;
			_closeButtonSpriteLandscape = null;
		}

		/// <summary>
		/// True only when every sprite the current Orientation needs is set. After a presentation
		/// with shouldRemoveSpriteReferences the references are gone, so this returns false again
		/// and ShowAdDialog loads anew.
		/// </summary>
		public bool HasFinishedLoading ()
		{
			return HasFinishedLoadingPortrait() && HasFinishedLoadingLandscape();
		}

		private bool IsLoading()
		{
			for (int i = 0; i < _spriteLoadingCoroutines.Count; i++)
			{
				if (_spriteLoadingCoroutines[i].IsRunning())
				{
					return true;
				}
			}
			return false;
		}

        private void PresentViewController()
		{
			_controller = new FullScreenPromotionAdsViewController(_dialogData, _backgroundSpritePortrait, _closeButtonSpritePortrait, 
			                                                       _backgroundSpriteLandscape, _closeButtonSpriteLandscape);
			_controller.shouldUnloadSpriteTextures = shouldRemoveSpriteReferences;
            FullScreenPromotionAdsViewController.Present(_controller, ViewPresentation.Background);
			if (shouldRemoveSpriteReferences)
			{
				RemoveSpriteReferences();
			}
		}

		private void LoadSprites()
		{
			if (_dialogData == null)
			{
				return;
			}

			PromotionAdDialog data = _dialogData;
			CoroutineHelper helper = null;

			// Portrait and LandscapeAndPortrait both need the two portrait sprites; the landscape
			// branch below mirrors this, so LandscapeAndPortrait starts four downloads.
			if (Orientation == DialogOrientation.LandscapeAndPortrait || Orientation == DialogOrientation.Portrait)
			{
				helper = CoroutineHelper.StartCoroutine(LoadImage(data.BackgroundImageUrlPortrait,
				                                                  delegate(Sprite sprite)
				{
					// Destroys any sprite object already held for this slot before replacing it;
					// the texture under it is left to Reset.
					UnityEngine.Object.Destroy(_backgroundSpritePortrait);
					_backgroundSpritePortrait = sprite;
					CheckIfFinishedLoading();
				}));
				_spriteLoadingCoroutines.Add(helper);

				helper = CoroutineHelper.StartCoroutine(LoadImage(data.CloseButtonImageUrlPortrait,
				                                                  delegate(Sprite sprite)
				{
					UnityEngine.Object.Destroy(_closeButtonSpritePortrait);
					_closeButtonSpritePortrait = sprite;
					CheckIfFinishedLoading();
				}));
				_spriteLoadingCoroutines.Add(helper);
			}

			if (Orientation == DialogOrientation.LandscapeAndPortrait || Orientation == DialogOrientation.Landscape)
			{
				helper = CoroutineHelper.StartCoroutine(LoadImage(data.BackgroundImageUrlLandscape,
				                                                  delegate(Sprite sprite)
				{
					UnityEngine.Object.Destroy(_backgroundSpriteLandscape);
					_backgroundSpriteLandscape = sprite;
					CheckIfFinishedLoading();
				}));
				_spriteLoadingCoroutines.Add(helper);

				helper = CoroutineHelper.StartCoroutine(LoadImage(data.CloseButtonImageUrlLandscape,
				                                                  delegate(Sprite sprite)
				{
					UnityEngine.Object.Destroy(_closeButtonSpriteLandscape);
					_closeButtonSpriteLandscape = sprite;
					CheckIfFinishedLoading();
				}));
				_spriteLoadingCoroutines.Add(helper);
			}
		}

		private IEnumerator LoadImage(string imageUrl, Action<Sprite> callback)
		{
			DownloadRequest<Texture2D> request = Singleton<DownloadManager>.Instance.DownloadAsset<Texture2D>(imageUrl);
			// Polls the download once per frame, at end of frame, until it completes.
			while (!request.IsFinished)
			{
				yield return new WaitForEndOfFrame();
			}
            
			// An error or a missing texture fails the whole dialog through HandleLoadFailed, not
			// just this image.
			if (request.Error != null)
			{
				HandleLoadFailed();
				yield break;
			}
			
			var texture = request.DownloadAsset;
            if (texture == null)
            {
				HandleLoadFailed();
                yield break;
            }
            
			// Wraps the whole texture in a sprite with a centred pivot.
			var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			callback(sprite);
		}

		private void ClearLoadingTasks() 
		{
			for (var i = 0; i < _spriteLoadingCoroutines.Count; i++)
			{
				_spriteLoadingCoroutines[i].Stop();
			}
			
			_spriteLoadingCoroutines.Clear();
		}

		private void HandleLoadFailed()
		{
			// Stops every other pending download, so no callback fills a slot after the failure
			// has been reported.
			ClearLoadingTasks();
            DialogFailedLoading();
		}

		private void CheckIfFinishedLoading()
		{
			// Runs after each sprite arrives, and only the call that fills the last required slot
			// gets past here. For example, with Orientation Portrait the landscape check is always
			// true, so the second portrait sprite completes the load.
			if (!HasFinishedLoadingPortrait() || !HasFinishedLoadingLandscape())
			{
				return;
			}

			if (_showWhenLoaded)
			{
				_showWhenLoaded = false;
				// Presentation is requested before DialogFinishedLoading is raised.
				PresentViewController();
			}
            DialogFinishedLoading();
		}

		private bool HasFinishedLoadingPortrait ()
		{
			if (Orientation == DialogOrientation.Landscape)
			{
				return true;
			}

			return _backgroundSpritePortrait != null && _closeButtonSpritePortrait != null;
		}

		private bool HasFinishedLoadingLandscape ()
		{
			if (Orientation == DialogOrientation.Portrait)
			{
				return true;
			}

			return _backgroundSpriteLandscape != null && _closeButtonSpriteLandscape != null;
		}
	}
}
