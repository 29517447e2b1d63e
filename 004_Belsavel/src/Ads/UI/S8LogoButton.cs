/*
 * Plays an animated logo whose frames are downloaded from the promotion menu data, and opens the
 * promotion menu when clicked. Awake sizes one sprite slot per frame and hides the image, and
 * Start begins one download per frame. Update steps through the frames on a timer and shows only
 * frames that have arrived; a download that lands on the current frame shows it at once. OnDestroy
 * destroys the sprite slots.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Ads.UI
{
	public class S8LogoButton : MonoBehaviour
	{
		private int _currentFrame = 0;
		private float timeUntilNextFrame = 0f;

		private Sprite[] _sprites;
		private Image _image;
		private PromotionAdMenu _menu;

		private void Awake()
		{
			_menu = GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.Menu;
			
			if (!GameContextModel<PromotionAdsMessage, PromotionAds>.Instance.HasMenu)
			{
				_sprites = new Sprite[0];
			}
			else
			{
				_sprites = new Sprite[_menu.AnimationFrames.Length];
			}

			_image = GetComponentInChildren<Image>();
			_image.gameObject.SetActive(false);

        }

		private void Start()
        {
            LoadAnimationFrames();
        }

        private void LoadAnimationFrames()
        {
            // Starts at -1 so the first Update advances to frame 0.
            _currentFrame = -1;
            timeUntilNextFrame = 0f;
            if (_menu == null)
            {
                return;
            }
            var frameCount = _menu.AnimationFrames.Length;
            for (var i = 0; i < frameCount; i++)
            {
                StartCoroutine(LoadImage(i, _menu.AnimationFrames[i]));
            }
        }

        private void Update()
        {
			timeUntilNextFrame -= Time.deltaTime;
            if (timeUntilNextFrame <= 0f && _sprites.Length > 0 && _menu != null)
            {
                _currentFrame = (_currentFrame + 1) % _sprites.Length;
                
                // The last frame is held for AnimationRepeatDelay intervals rather than one. For
                // example, with an interval of 0.1 and a delay of 5, each frame shows for 0.1
                // seconds and the last for 0.5 seconds before the loop restarts.
                if (_currentFrame == _sprites.Length - 1)
                {
                    timeUntilNextFrame += _menu.AnimationRepeatDelay * _menu.NextFrameInterval;
                }
                else
                {
                    timeUntilNextFrame += _menu.NextFrameInterval;   
                }

                // A frame that is still downloading is not shown, but the timer still moves past
                // it.
                if (_sprites[_currentFrame] != null)
                {
                    _image.sprite = _sprites[_currentFrame];

                    if (!_image.IsActive())
                    {
                        _image.gameObject.SetActive(true);
                    }
                }
            }
        }

		private System.Collections.IEnumerator LoadImage(int index, string imageUrl)
		{
			DownloadRequest<Texture2D> request = Singleton<DownloadManager>.Instance.DownloadAsset<Texture2D>(imageUrl);
			yield return StartCoroutine(request);

			if (request.Error == null)
			{
				var texture = request.DownloadAsset;	
    			var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				_sprites[index] = sprite;
				// If the animation is already on this frame, the sprite is shown now instead of at
				// the next step.
				if (_currentFrame == index)
				{
					_image.sprite = sprite;
					if (!_image.IsActive())
					{
						_image.gameObject.SetActive(true);
					}
				}
			}
		}

		public void OnDestroy()
		{
			for (var i = 0; i < _sprites.Length; i++)
			{
				GameObject.Destroy(_sprites[i]);
			}

			_sprites = null;
		}

		public void OnClick()
		{
			PromotionAdMenuViewController.Present(new PromotionAdMenuViewController(), ViewPresentation.Immediate);
		}
	}
}
