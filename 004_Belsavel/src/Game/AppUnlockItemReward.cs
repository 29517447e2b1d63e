/*
 * An unlock reward that shows the UI image prefab of the app item loaded by _itemId; everything
 * else is inherited from UnlockItemReward.
 */
using Belsavel.Game.Items;
using Belsavel.Items;
using Belsavel.Rewards;

namespace Belsavel.Game
{
    public class AppUnlockItemReward : UnlockItemReward
    {
        public AppUnlockItemReward(int itemId) : base(itemId)
        {
        }
        
        public override string DisplayPrefabName()
        {
            IAppItem appItem = ItemFactory.LoadById<IAppItem>(_itemId);
            return appItem.UIImagePrefabName;
        }

    }
}
