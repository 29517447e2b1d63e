/*
 * Answers every MakeTarget call with the shared null target.
 */
namespace Belsavel.Rewards.FlyingObject
{
    public class NullFlyingUIObjectTargetFactory : IFlyingUIObjectTargetFactory
    {
        public IFlyingUIObjectTarget MakeTarget(IReward reward)
        {
            return NullFlyingUIObjectTarget.Instance;
        }
    }
}
