/*
 * Wraps one WWW request with explicit start, cancel and dispose steps, and lets coroutines yield
 * on it until it finishes. State lives in a bitmask holding started and canceled flags, plus a
 * separate disposed flag. Subclasses change how the request is built by overriding CreateRequest.
 * Once the request finishes without error, GetAsset reads the result out according to the
 * requested type.
 */
using System;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Download.
	/// </summary>
	public class Download : CustomYieldInstruction, IDisposable
	{
		private const string kCanceledError = "This request was canceled";
		private const string kDisposedError = "This request has been disposed, and should not be accessed.";

		private const int kCanceledBit = 1 << 0;
		private const int kStartedBit = 1 << 1;

		private bool _disposed;
		/// <summary>
		/// Holds kStartedBit and kCanceledBit; bits are only ever set, never cleared.
		/// </summary>
		private int _requestStateMask;

		private string _url;
		private WWW _request;

		public Download(string url)
		{
			_url = url;
			_disposed = false;
		}

		public string Url
		{
			get { return _url; }
		}
		public WWW Request
		{
			get { return _request; }
		}

		/// <summary>
		/// This is useful for bandwith throttling.  For example, we may want to enqueue
		/// all small downloads (&lt; 1 Kb) in parallel, and throttle bigger downloads.
		/// </summary>
		public virtual int BytesDownloaded
		{
			get
			{
				if (Request == null)
				{
					return 0;
				}
				if (!string.IsNullOrEmpty(Error))
				{
					return 0;
				}
				return Request.bytesDownloaded;
			}
		}

		public float Progress
		{
			get
			{
				// After CancelRequest the request has been disposed and nulled, so a canceled
				// download falls through to report progress 1.
				if (Request != null)
				{
					return Request.progress;
				}
				else if (IsCanceled)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}
		public bool IsFinished
		{
			get
			{
				return IsCanceled || (Request != null && Request.isDone);
			}
		}

		public bool IsStarted
		{
			get
			{
				return (_requestStateMask & kStartedBit) != 0;
			}
		}

		public bool IsCanceled
		{
			get
			{
				return (_requestStateMask & kCanceledBit) != 0;
			}
		}

		public string Error
		{
			get
			{
				// Order matters: canceled first, then the request's own error as URL and message
				// on two lines, then the disposed message for a download that was disposed but not
				// canceled.
				if (IsCanceled)
				{
					return kCanceledError;
				}
				if (Request != null && Request.error != null)
				{
					return System.String.Format("{0}\n{1}", Request.url, Request.error);
				}
				if(_disposed)
				{
					return kDisposedError;
				}
				return null;
			}
		}

		public void StartRequest()
		{
			if (!_disposed)
			{
				_request = CreateRequest(Url);
				_requestStateMask |= kStartedBit;
			}
			else
			{
				Debug.LogWarningFormat("Trying to start a disposed download request: {0}", Url);
			}
		}

		public void CancelRequest()
		{
			// Error reports the cancel message ahead of the disposed one because it checks
			// IsCanceled first.
			Dispose();
			_requestStateMask |= kCanceledBit;
		}

		protected virtual WWW CreateRequest(string url)
		{
			return new WWW(url);
		}

		public T GetAsset<T>() where T : class
		{
			// Any error, including the disposed message, yields null, as does any type not handled
			// below; textures are returned as non-readable.
			if (!IsFinished || IsCanceled || Error != null) return null;

			Type type = typeof(T);

			if (type.Equals(typeof(AssetBundle)))
			{
				return Request.assetBundle as T;
			}
			if (type.Equals(typeof(byte[])))
			{
				return Request.bytes as T;
			}
			if (type.Equals(typeof(Texture2D)))
			{
				return Request.textureNonReadable as T;
			}
			if (type.Equals(typeof(AudioClip)))
			{
				return Request.audioClip as T;
			}
			return null;
		}

		/// <summary>
		/// A download that was never started stays unfinished, so a coroutine yielding on it waits
		/// until it is canceled.
		/// </summary>
		public override bool keepWaiting
		{
			get
			{
				return !IsFinished;
			}
		}

		/// <summary>
		/// Can be called repeatedly; later calls find _request null and only set the flag again.
		/// </summary>
		public void Dispose()
		{
			if (Request != null)
			{
				Request.Dispose();
				_request = null;
			}
			_disposed = true;
		}

	}
}
