namespace Belsavel.Core
{
	/// <summary>
	/// The object pools; every name is served by the one pool of objects made ahead of time
	/// (PrefabPooler).
	/// </summary>
	public static class ObjectPoolFactory
	{
		private static readonly ObjectPool _pool = new ObjectPool();

		public static ObjectPool GetObjectPool(string poolName)
		{
			return _pool;
		}
	}

	public class ObjectPool
	{
		/// <summary>
		/// Keeps no more than keep pooled objects of the prefab.
		/// </summary>
		public void Trim(string prefabName, int keep)
		{
			PrefabPooler.Trim(prefabName, keep);
		}
	}
}
