/*
 * Stands in for an asset load that starts later. Callers hold this object, and once
 * DelayedLoadRequest is assigned, error, progress, completion and asset reads are forwarded to it.
 * Cancelling overrides everything: the request then reports finished, with a fixed error and no
 * asset.
 */
using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Core
{
	public class DelayedAssetLoadRequest : AssetLoadRequest
	{
		private const string kCancelError = "Error: Canceled before delayed load request started";

		private bool _canceled;
		private string _assetName;
		private Type _assetType;

		public DelayedAssetLoadRequest(string assetName, Type assetType)
		{
			_assetName = assetName;
			_assetType = assetType;
		}

		public string AssetName
		{
			get
			{
				return _assetName;
			}
		}

		public Type AssetType
		{
			get
			{
				return _assetType;
			}
		}

		/// <summary>
		/// Assigned when the real load begins; while null, the request is unfinished, with zero
		/// progress, no error and no asset.
		/// </summary>
		public AssetLoadRequest DelayedLoadRequest
		{
			get;
			set;
		}

		public override string Error
		{
			get
			{
				if (_canceled)
				{
					return kCancelError;
				}
				if (DelayedLoadRequest != null)
				{
					return DelayedLoadRequest.Error;
				}
				return null;
			}
		}

		public override bool IsFinished
		{
			get
			{
				return _canceled || (DelayedLoadRequest != null && DelayedLoadRequest.IsFinished);
			}
		}

		public override float Progress
		{
			get
			{
				if (_canceled || DelayedLoadRequest == null)
				{
					return 0;
				}
				return DelayedLoadRequest.Progress;
			}
		}

		public override T Asset<T>()
		{
			if (!_canceled && DelayedLoadRequest != null)
			{
				return DelayedLoadRequest.Asset<T>();
			}
			return null;
		}

		public void CancelRequest()
		{
			_canceled = true;
		}
	}
}
