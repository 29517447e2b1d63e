/*
 * QuestConversationViewConfig carries one conversation line, which side is speaking, the two
 * character image paths and the controller. QuestConversationView applies that config and forwards
 * Next and Skip taps to the controller. Configure writes the message only to the speaking side's
 * label and shows each character image only when its path is non-empty, loading the sprite
 * asynchronously. The animation state is changed separately through RefreshAnimationState.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestConversationViewConfig
    {
        public string messageText;
        public bool leftCharacterSpeaking;
        public string leftCharacterImagePath;
        public string rightCharacterImagePath;

        public QuestConversationViewController controller;
    }
    
    public class QuestConversationView : MonoBehaviour, IConfigurable<QuestConversationViewConfig>
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private Image _leftCharacterImage;
        [SerializeField]
        private Image _rightCharacterImage;
        [SerializeField]
        private FontController _leftCharacterText;
        [SerializeField]
        private FontController _rightCharacterText;

        private QuestConversationViewController _controller;

        public void Configure(QuestConversationViewConfig config)
        {
            _controller = config.controller;

            if (config.leftCharacterSpeaking)
            {
                // The silent side's label is not cleared, so it keeps any text it already held.
                _leftCharacterText.text = config.messageText;
            }
            else
            {
                _rightCharacterText.text = config.messageText;
            }
            
            // Null and empty paths both hide the image. For example, an empty right path with a
            // set left path shows only the left character.
            var showLeftCharacter =!string.IsNullOrEmpty(config.leftCharacterImagePath);
            _leftCharacterImage.gameObject.SetActive(showLeftCharacter);
            if (showLeftCharacter)
            {
                _leftCharacterImage.AsyncLoadSprite(config.leftCharacterImagePath, null, false, false);
            }

            var showRightCharacter = !string.IsNullOrEmpty(config.rightCharacterImagePath);
            _rightCharacterImage.gameObject.SetActive(showRightCharacter);
            if (showRightCharacter)
            {
                _rightCharacterImage.AsyncLoadSprite(config.rightCharacterImagePath, null, false, false);
            }
        }

        /// <summary>
        /// Fires the LeftTalking or RightTalking trigger, so the animator controller must define
        /// both trigger names.
        /// </summary>
        public void RefreshAnimationState(bool leftTalking)
        {
            if (leftTalking)
            {
                _animator.SetTrigger("LeftTalking");
            }
            else
            {
                _animator.SetTrigger("RightTalking");
            }
        }

        public void NextTapped()
        {
            // Both tap handlers depend on Configure having run, because _controller is set only
            // there.
            _controller.MoveToNextStep();
        }

        public void SkipTapped()
        {
            _controller.SkipTapped();
        }
    }
}
