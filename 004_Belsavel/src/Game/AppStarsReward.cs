/*
 * A mastery star reward whose text is localized and whose display value key is always the mastery
 * stars key.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Rewards;

namespace Belsavel.Game
{
    public class AppStarsReward : StarsReward
    {
        public AppStarsReward(int count) : base(count){}

        public override string DisplayText()
        {
            // The localized string for the mastery stars key is given _stars as an extra argument.
            return GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("REWARDS:MASTERY_STARS", _stars);
        }

        public override string DisplayValueKey()
        {
            return AppDisplayValueManager.kMasteryStarsKey;
        }
    }
}
