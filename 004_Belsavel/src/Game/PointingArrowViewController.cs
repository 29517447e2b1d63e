/*
 * Owns one pointing arrow. Present loads the arrow prefab under the parent, configures it with the
 * target and the current pulsing flag, and shows it. Dismiss hides it and hands the object back to
 * PrefabLoader when the hide finishes. Pulsing can be set before the load completes, because the
 * flag is stored and applied in the load callback.
 */
using System;
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
  [Serializable]
  public class PointingArrowConfig
  {
    public RectTransform target;
    public bool pulsing;
  }

  public class PointingArrowViewController
  {
    public const string kPrefabName = "PointingArrow";

    public PointingArrowViewController(GameObject parent, RectTransform target)
    {
      _parent = parent;
      _target = target;
    }

    private PointingArrowView _view;
    private GameObject _parent;
    private RectTransform _target;
    private bool _pulsing;

    public bool Pulsing
    {
      get
      {
        return _pulsing;
      }
      set
      {
        _pulsing = value;
        if ( _view != null )
        {
          _view.Pulsing = _pulsing;
        }
      }
    }

    public static void Present(PointingArrowViewController controller)
    {
      controller.ShowView();
    }

    private void ShowView()
    {
      PrefabLoader.InstantiateOnObject(_parent, kPrefabName, (GameObject go) =>
        {
          _view = go.GetComponent<PointingArrowView>();
          _view.Configure(new PointingArrowConfig(){ target = _target, pulsing = Pulsing});
          _view.Show();
        }, string.Empty, string.Empty);
    }

    public void Dismiss()
    {
      if ( _view != null )
      {
        // Keeps a local reference because _view is cleared right after, before the hide callback
        // runs.
        PointingArrowView view = _view;
        _view.Hide( () => 
        {
          OnViewDismiss(view);
        });
        _view = null;
      }
      // Parent and target are released whether or not a view was ever loaded.
      _parent = null;
      _target = null;
    }

    private void OnViewDismiss(PointingArrowView view)
    {      
      PrefabLoader.DestroyObject(view.gameObject, kPrefabName, 3);
    }
  }
}
