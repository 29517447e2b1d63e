/*
 * Fills the quest intro dialog from a config: it keeps the controller, starts an async sprite load
 * for the message image, and sets the title and description text. The close button hands off to
 * the controller.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestIntroView : MonoBehaviour, IConfigurable<QuestIntroViewConfig>
	{
		private QuestIntroViewController _controller;

		[SerializeField]
		private Image _guideImage;
		
		[SerializeField]
		private FontController _questTitleLabel;
		[SerializeField]
		private FontController _questDescriptionLabel;
		
		public void Configure(QuestIntroViewConfig config)
		{
			_controller = config.controller;

			UnityEngine.Debug.Log("config.message.image = " + config.message.image);
			_guideImage.AsyncLoadSprite(config.message.image);
			
			_questTitleLabel.text = config.title;			
			// Description text
			_questDescriptionLabel.text = config.message.text;
		}
		
		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}
	}
};
