/*
 * Carries the title, message and controller a quest intro view is configured with.
 */
namespace Belsavel.Game
{
    public class QuestIntroViewConfig
    {
        public string title;
        public IntroViewMessage message;
        public QuestIntroViewController controller;
    }
}
