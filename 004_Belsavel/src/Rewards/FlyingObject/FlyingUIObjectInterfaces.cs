namespace Belsavel.Rewards.FlyingObject
{
	using System;
	using UnityEngine;

	/// <summary>
	/// How a reward flies to the HUD: what is shown, from where to where, and who is told of its
	/// progress and landing.
	/// </summary>
	public interface IFlyingUIObjectConfig
	{
		string prefabName { get; set; }
		string imageUrl { get; set; }
		string imagePrefabName { get; set; }
		string text { get; set; }
		Vector2 startWorldPosition { get; set; }
		Vector2 targetWorldPosition { get; set; }
		Vector2? startSize { get; set; }
		Vector2? targetSize { get; set; }
		float? duration { get; set; }
		int count { get; set; }
		float delay { get; set; }
		Action viewLoadedCallback { get; set; }
		Action completionCallback { get; set; }
		Action<int> progressCallback { get; set; }
	}

	public interface IFlyingUIObjectConfigFactory
	{
		IFlyingUIObjectConfig MakeConfig(IReward reward, RectTransform source);
		IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Bounds bounds);
		IFlyingUIObjectConfig MakeConfig(IReward reward, Vector3 worldPosition, Vector2? size = null);
	}

	/// <summary>
	/// Where a reward flies to.
	/// </summary>
	public interface IFlyingUIObjectTarget
	{
		Vector2 Position { get; }
		Vector2? Size { get; }
	}

	public interface IFlyingUIObjectTargetFactory
	{
		IFlyingUIObjectTarget MakeTarget(IReward reward);
	}
}
