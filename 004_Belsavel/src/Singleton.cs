using UnityEngine;

/// <summary>
/// One live instance of T: Instance finds the one in the scene, or puts a new one on a GameObject
/// of its own on first use. A destroyed instance is replaced on the next read.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	public static bool IsInstantiated()
	{
		return _instance != null;
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
