/*
 * A lazily created singleton that sets the app's frame rate, vsync and anti-aliasing, and maps
 * asset names to quality-tiered names. Initialization stores a client frame rate, subscribes to
 * game-context updates and applies the settings. Any later "AppConstants" update applies them
 * again. A positive client rate overrides the server constants and the device tier.
 */
using UnityEngine;
using Belsavel.Core.GameContext;
using Belsavel.Core.AppConstants;

namespace Belsavel.Core
{ 
	public class AssetRegistry
	{
		private AssetQuality _currentDeviceTier = AssetQuality.High;
		private int _targetFrameRateFromServer = 0;
		private int _targetFrameRateFromClient = 0;
		
		private static AssetRegistry _instance;
		
		private AssetRegistry ()
		{
		}
		
	
		public static AssetRegistry Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new AssetRegistry();
				}
				return _instance;
			
			}
		}
		
		public void Initialize()
		{
			InitializeWithTargetFrameRate(0);
		}
	
		public void InitializeWithTargetFrameRate(int targetFrameRate)
		{
			_targetFrameRateFromClient = targetFrameRate;
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
			RefreshQualityLevel();
		}
		
		/// <summary>
		/// Gets the name of the asset associated to the asset tier.
		/// </summary>
		/// <returns>The asset name.</returns>
		/// <param name="assetName">Asset name.</param>
		public string GetAssetName(string assetName)
		{
			string mappedAssetName;
			// On a miss, TryGetValue leaves mappedAssetName null, so unmapped names return null.
			SharedConstants.Instance.QualityTieredAssets.TryGetValue(assetName, out mappedAssetName);
			
			return mappedAssetName;
		}
	
		/// <summary>
		/// Refreshing the asset quality level.
		/// </summary>
		private void RefreshQualityLevel()
		{
			// If the client sets a target framerate then ignore currentDeviceTier.
			if (_targetFrameRateFromClient > 0)
			{
				Application.targetFrameRate = _targetFrameRateFromClient;
				SetVSyncCountIfNecessary();
				return;
			}
			
			// Without SharedConstants, the tier defaults to High and the server rate keeps its
			// last value.
			AssetQuality newDeviceTier = AssetQuality.High;
			int newTargetFrameRate = _targetFrameRateFromServer;
			if( SharedConstants.IsAvailable() )
			{
				newTargetFrameRate = SharedConstants.Instance.TargetFrameRate;
				newDeviceTier = SharedConstants.Instance.DeviceTier;

				QualitySettings.antiAliasing = SharedConstants.Instance.AntiAliasing;
			}
	
			// Nothing to do when neither the tier nor the server frame rate changed.
			if(_currentDeviceTier.Equals(newDeviceTier) && _targetFrameRateFromServer == newTargetFrameRate )
			{
				// On a first call without SharedConstants, the starting values High and 0 match,
				// so Application.targetFrameRate is left untouched.
				return;
			}
			
			_targetFrameRateFromServer = newTargetFrameRate;
			// An undefined tier value is ignored and the previous tier is kept.
			if( System.Enum.IsDefined(typeof(AssetQuality),newDeviceTier ) )
			{
				_currentDeviceTier = newDeviceTier;
			}

			// For example, server rate 45 gives 45 on any tier. Rate 0 gives 30 on Low or Medium
			// and 60 otherwise.
			if( _targetFrameRateFromServer > 0 )
			{
				Application.targetFrameRate = _targetFrameRateFromServer;
			}
			else if(_currentDeviceTier == AssetQuality.Low)
			{
				Application.targetFrameRate = 30;
			}
			else if(_currentDeviceTier == AssetQuality.Medium)
			{
				Application.targetFrameRate = 30;
			}
			else
			{
				Application.targetFrameRate = 60;
			}

			SetVSyncCountIfNecessary();
		}
		
		private void HandleOnGameContextUpdated(System.Collections.Generic.Dictionary<string, object> updatedKeys)
		{
			if( updatedKeys.ContainsKey("AppConstants") )
			{
				RefreshQualityLevel();
			}
		}

		private void SetVSyncCountIfNecessary()
		{
			// For example, 60 or more gives vSyncCount 1, while 30 turns vsync off.
			if (Application.targetFrameRate >= 60)
			{
				QualitySettings.vSyncCount = 1;
			}
			else
			{
				QualitySettings.vSyncCount = 0;
			}
		}
	}
}
