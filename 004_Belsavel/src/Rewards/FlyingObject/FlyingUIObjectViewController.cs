namespace Belsavel.Rewards.FlyingObject
{
	using System.Collections;
	using Belsavel.Core;
	using UnityEngine;

	/// <summary>
	/// Shows one flying object: the config's prefab moves from its start to its target, then each
	/// of its count lands and the completion is called. A config that names no prefab is not
	/// shown; its callbacks all run at once.
	/// </summary>
	public class FlyingUIObjectViewController
	{
		private const float kDefaultDuration = 1f;

		private readonly IFlyingUIObjectConfig _config;

		public FlyingUIObjectViewController(IFlyingUIObjectConfig config)
		{
			_config = config;
		}

		public static void Present(FlyingUIObjectViewController controller)
		{
			IFlyingUIObjectConfig config = controller._config;
			if (!config.IsValid())
			{
				config.CallAllCallbacks();
				return;
			}
			GameObject flyingObject = Object.Instantiate(Resources.Load<GameObject>(config.prefabName));
			if (config.viewLoadedCallback != null)
			{
				config.viewLoadedCallback();
			}
			CoroutineHelper.StartCoroutine(controller.Fly(flyingObject));
		}

		private IEnumerator Fly(GameObject flyingObject)
		{
			yield return new WaitForSeconds(_config.delay);
			float duration = _config.duration ?? kDefaultDuration;
			for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
			{
				flyingObject.transform.position = Vector2.Lerp(_config.startWorldPosition, _config.targetWorldPosition, elapsed / duration);
				yield return null;
			}
			flyingObject.transform.position = _config.targetWorldPosition;
			for (int i = 0; i < _config.count && _config.progressCallback != null; i++)
			{
				_config.progressCallback(i);
			}
			if (_config.completionCallback != null)
			{
				_config.completionCallback();
			}
			Object.Destroy(flyingObject);
		}
	}
}
