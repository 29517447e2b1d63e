using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Core.AssetManagement
{
	/// <summary>
	/// A queue of downloads of which at most maxActiveDownloads run at once. StartNextDownload
	/// starts queued downloads, first come first served, while fewer are running; while any runs,
	/// each frame the finished ones make room for queued ones, unless the download manager is
	/// paused.
	/// </summary>
	public class DownloadsContainer
	{
		private readonly int _maxActiveDownloads;
		private readonly Queue<Download> _queuedDownloads = new Queue<Download>();
		private readonly List<Download> _activeDownloads = new List<Download>();
		private CoroutineHelper _updateRoutine;

		public DownloadsContainer(int maxActiveDownloads)
		{
			_maxActiveDownloads = maxActiveDownloads;
		}

		public DownloadRequest<T> QueueDownload<T>(Download download) where T : class
		{
			_queuedDownloads.Enqueue(download);
			return new DownloadRequest<T>(download);
		}

		public void StartNextDownload()
		{
			_activeDownloads.RemoveAll(download => download.IsFinished);
			while (_activeDownloads.Count < _maxActiveDownloads && _queuedDownloads.Count > 0)
			{
				Download download = _queuedDownloads.Dequeue();
				download.StartRequest();
				_activeDownloads.Add(download);
			}
			if (_activeDownloads.Count > 0 && (_updateRoutine == null || !_updateRoutine.IsRunning()))
			{
				_updateRoutine = CoroutineHelper.StartCoroutine(UpdateLoop());
			}
		}

		/// <summary>
		/// Cancels every queued and running download, so whoever waits on one gets the cancel error.
		/// </summary>
		public void Cleanup()
		{
			foreach (Download download in _queuedDownloads)
			{
				download.CancelRequest();
			}
			foreach (Download download in _activeDownloads)
			{
				download.CancelRequest();
			}
			_queuedDownloads.Clear();
			_activeDownloads.Clear();
		}

		private IEnumerator UpdateLoop()
		{
			while (_activeDownloads.Count > 0)
			{
				yield return null;
				_activeDownloads.RemoveAll(download => download.IsFinished);
				if (!Singleton<DownloadManager>.IsInstantiated() || !DownloadManager.Instance.IsPaused)
				{
					StartNextDownload();
				}
			}
		}
	}
}
