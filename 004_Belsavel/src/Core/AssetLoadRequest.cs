using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// The load of one asset through AssetManager; yield it to wait until it has finished. While
	/// the asset's bundle downloads, the progress is the download's.
	/// </summary>
	public class AssetLoadRequest : CustomYieldInstruction, IAsyncRequest
	{
		private IAsyncRequest _download;
		private Object _asset;
		private string _error;
		private bool _isFinished;

		public AssetLoadRequest()
		{
		}

		public AssetLoadRequest(IAsyncRequest download)
		{
			_download = download;
		}

		public virtual string Error
		{
			get { return _error; }
		}

		public virtual bool IsFinished
		{
			get { return _isFinished; }
		}

		public virtual float Progress
		{
			get
			{
				if (_isFinished)
				{
					return 1;
				}
				return _download != null ? _download.Progress : 0;
			}
		}

		public virtual T Asset<T>() where T : class
		{
			return _asset as T;
		}

		public override bool keepWaiting
		{
			get { return !IsFinished; }
		}

		/// <summary>
		/// Ends the request with the loaded asset, or with null and the error.
		/// </summary>
		public void Finish(Object asset, string error)
		{
			_asset = asset;
			_error = error;
			_isFinished = true;
		}
	}
}
