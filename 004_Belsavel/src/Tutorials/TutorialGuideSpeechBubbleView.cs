/*
 * Fills a guide character image and dialog text from a data source, and forwards taps on this view
 * to the tutorial manager singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Tutorials
{
    [RequireComponent(typeof(RectTransform))]
    public class TutorialGuideSpeechBubbleView : MonoBehaviour, IConfigurable<ITutorialGuideDialogDataSource>
    {
        [SerializeField]
        private Image _characterImage;

        [SerializeField]
        private FontController _dialogText;

		public void Configure (ITutorialGuideDialogDataSource data) 
		{
            _characterImage.AsyncLoadSprite(data.CharacterImageName);
            _dialogText.text = data.DialogText;
		}

		public void OnTapped()
		{
			// Hands the manager this view's transform rather than the component itself.
			TutorialManager.Instance.OnViewTapped(transform);
		}
    }
}
