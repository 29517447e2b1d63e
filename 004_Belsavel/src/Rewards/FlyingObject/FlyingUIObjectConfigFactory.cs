namespace Belsavel.Rewards.FlyingObject
{
    using UnityEngine;

    /// <summary>
    /// Makes the flight of a reward: its image, prefab and text, from where it is shown to the
    /// target the target factory gives it (where it is, when it has none). The caller names the
    /// prefab that flies, which makes the flight valid.
    /// </summary>
    public class FlyingUIObjectConfigFactory : IFlyingUIObjectConfigFactory
    {
        public IFlyingUIObjectConfig MakeConfig(IReward reward, RectTransform source)
        {
            return source == null ? MakeConfig(reward, Vector3.zero) : MakeConfig(reward, source.position, source.rect.size);
        }

        public IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Bounds bounds)
        {
            return MakeConfig(reward, worldPosition, (Vector2)bounds.size);
        }

        public IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Vector2? size = null)
        {
            IFlyingUIObjectTarget target = FlyingUIObjectTargetFactoryManager.GetFactory().MakeTarget(reward);
            return new FlyingUIObjectConfig
            {
                imageUrl = reward.DisplaySpriteName(),
                imagePrefabName = reward.DisplayPrefabName(),
                text = reward.DisplayText(),
                startWorldPosition = worldPosition,
                startSize = size,
                targetWorldPosition = target.IsValid() ? target.Position : (Vector2)worldPosition,
                targetSize = target.IsValid() ? target.Size : size,
                count = 1
            };
        }
    }
}
