/*
 * Arrow view that aims a rotator at a target, fades in and out through an alpha tween, and can
 * pulse through a second tween. When no alpha tween is assigned, Show and Hide call their
 * completion callback at once, so callers still get it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
  public class PointingArrowView : MonoBehaviour, IConfigurable<PointingArrowConfig>
  {
    [SerializeField]
    private RotateTowardsRectTransform _rotator;
    [SerializeField]
    private TweenController _alphaController;
    [SerializeField]
    private TweenController _pulsingController;

    private bool _pulsing;

    public bool Pulsing
    {
      get
      {
        // Reads the tween's playing state rather than _pulsing, so the getter and the last value
        // set can differ.
        return _pulsingController.IsPlaying;
      }
      set
      {
        _pulsing = value;
        if ( _pulsing )
        {
          _pulsingController.Style = TweenControllerBase.TweenStyle.PingPong;
          _pulsingController.Play();
        }
        else
        {
          // Turning pulsing off only changes the tween style; this setter neither plays nor stops
          // the tween.
          _pulsingController.Style = TweenControllerBase.TweenStyle.OnceReverse;
        }
      }
    }

    public void Show(Action onCompleteCallback = null)
    {
      if( _alphaController != null )
      {
        _alphaController.PlayOneShot(onCompleteCallback);
      }
      else if( onCompleteCallback != null )
      {
        onCompleteCallback();
      }
    }

    public void Hide(Action onCompleteCallback = null)
    {
      if( _alphaController != null )
      {
        _alphaController.PlayOneShotReverse(onCompleteCallback);
      }
      else if( onCompleteCallback != null )
      {
        onCompleteCallback();
      }
    }

    public void Configure(PointingArrowConfig config)
    {
      _rotator.Target = config.target;
      // Goes through the property setter, so configuring starts the pulse tween when pulsing is
      // true.
      Pulsing = config.pulsing;
    }
  }
}
