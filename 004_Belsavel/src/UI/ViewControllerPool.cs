using System.Collections.Generic;

namespace Belsavel.UI
{
	/// <summary>
	/// A controller of one cell view, kept by a ViewControllerPool: Present makes its view, Refresh
	/// redraws it, Dismiss takes it away.
	/// </summary>
	public interface IPoolableViewController
	{
		void Present();
		void Refresh();
		void Dismiss();
	}

	/// <summary>
	/// What a ViewControllerPool asks its owner: how many cells, a new controller for an index, and
	/// to point a kept controller at the data of an index.
	/// </summary>
	public interface IViewControllerPoolDelegate<T> where T : IPoolableViewController
	{
		T MakePoolableViewController(int index);
		void ConfigurePoolableViewController(T viewController, int index);
		int PoolCount { get; }
	}

	/// <summary>
	/// One cell controller per index up to the delegate's PoolCount, reused across refreshes.
	/// </summary>
	public class ViewControllerPool<T> where T : IPoolableViewController
	{
		private readonly IViewControllerPoolDelegate<T> _delegate;
		private readonly List<T> _viewControllers = new List<T>();

		public ViewControllerPool(IViewControllerPoolDelegate<T> poolDelegate)
		{
			_delegate = poolDelegate;
		}

		public T this[int index]
		{
			get { return _viewControllers[index]; }
		}

		/// <summary>
		/// Brings the pool to PoolCount: kept controllers are configured for their index and
		/// refreshed, missing ones made and presented, extra ones dismissed.
		/// </summary>
		public void Refresh()
		{
			int count = _delegate.PoolCount;
			for (int i = 0; i < count; i++)
			{
				if (i < _viewControllers.Count)
				{
					_delegate.ConfigurePoolableViewController(_viewControllers[i], i);
					_viewControllers[i].Refresh();
				}
				else
				{
					T viewController = _delegate.MakePoolableViewController(i);
					_viewControllers.Add(viewController);
					viewController.Present();
				}
			}
			while (_viewControllers.Count > count)
			{
				T extra = _viewControllers[_viewControllers.Count - 1];
				_viewControllers.RemoveAt(_viewControllers.Count - 1);
				extra.Dismiss();
			}
		}

		/// <summary>
		/// Dismisses every controller and empties the pool.
		/// </summary>
		public void Clear()
		{
			List<T> viewControllers = new List<T>(_viewControllers);
			_viewControllers.Clear();
			foreach (T viewController in viewControllers)
			{
				viewController.Dismiss();
			}
		}
	}
}
