/*
 * Keeps an ordered list of doobers and shows the first few of them in slots of a carousel prefab
 * that loads asynchronously. Doobers can be added before the prefab arrives, and the load callback
 * then places the ones already queued. Slots are handed out round-robin through _nextContainer,
 * and collecting a doober advances the carousel. RefreshVisibility hides every doober at or past
 * the view's MaxVisible and highlights only the one at index 0.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
  public class CarouselDooberController : IDooberController
  {
    private DooberCarouselView _view;
    private readonly List<IDoober> _doobers = new List<IDoober>();
    private IPrefabLoadRequest _loadRequest;
    private static string kPrefabName = "DooberCarousel";

    /// <summary>
    /// Index of the next carousel slot to hand out. It wraps modulo MaxVisible, so with MaxVisible
    /// 3 the slots go 0, 1, 2, 0 no matter which list index asks for one.
    /// </summary>
    private int _nextContainer;

    public CarouselDooberController(Transform container)
    {
      LoadCarousel(container);
    }

    private void CancelLoadRequest()
    {
      if (_loadRequest != null)
      {
        _loadRequest.Cancel();
        _loadRequest = null;
      }
    }

    private void LoadCarousel(Transform container)
    {
      if(container == null)
        return;
      
      // The callback runs only after the prefab is instantiated; until then _view stays null and
      // both refresh methods return early.
      _loadRequest = PrefabLoader.InstantiateOnObject(container.gameObject, kPrefabName, delegate(GameObject obj)
      {
        _view = obj.GetComponent<DooberCarouselView>();

        _view.OnReuse();

        // Create the carousel and move all current doobers into it.
        for (int i = 0; i < _doobers.Count; ++i)
        {
          RefreshDooberContainer(_doobers[i], i);
        }

        RefreshVisibility();
      }, string.Empty, string.Empty);
    }

    public void Add(IDoober doober)
    {
      _doobers.Add(doober);
      doober.Controller = this;

      RefreshDooberContainer(doober, _doobers.Count - 1);

      RefreshVisibility();
    }

    public void Collect(IDoober doober)
    {
      if (_doobers.Contains(doober))
      {
        // Only doobers that are in the list are removed and advance the carousel; unknown doobers
        // are ignored.
        _doobers.Remove(doober);

        if (_view != null)
          _view.AdvanceCarousel();

        RefreshVisibility();
      }
    }

    /// <summary>
    /// Collect the first doober in the stack.
    /// </summary>
    public void CollectNext()
    {
      if (!_doobers.IsEmpty())
        _doobers[0].Collect();
    }

    public void RemoveAll()
    {
      // Cleans up each doober but leaves the carousel view alone; Cleanup handles the view
      // separately.
      for(int i=0; i<_doobers.Count; i++)
      {
        _doobers[i].Cleanup();
      }
      _doobers.Clear();
    }

    public void RefreshContainer(Transform container)
    {
      if(null == _view)
      {
        // With no view yet, any pending load is cancelled before a new one starts, so two load
        // callbacks cannot both assign _view.
        CancelLoadRequest();
        LoadCarousel(container);
      }
      else
      {
        // Passing false keeps the view's local position, rotation and scale relative to the new
        // parent.
        _view.transform.SetParent(container, false);
      }
    }

    public void Cleanup()
    {
      CancelLoadRequest();
      if (_view != null)
      {
        _view.OnStore();

        PrefabLoader.DestroyObject(_view.gameObject, kPrefabName, 8);
        _view = null;
      }
    }

    private void RefreshDooberContainer(IDoober doober, int index)
    {
      if (_view == null)
        return;

      // Doobers at or past MaxVisible get no slot here; RefreshVisibility gives them one once they
      // move into the visible range.
      if (index < _view.MaxVisible)
      {
        doober.IsVisible = true;
        doober.RefreshContainer(_view.GetContainer(_nextContainer));

        _nextContainer = (_nextContainer + 1) % _view.MaxVisible;
      }
    }

    private void RefreshVisibility()
    {
      if (_view == null)
        return;

      for (int d = 0; d < _doobers.Count; d++)
      {
        IDoober doober = _doobers[d];

        if (d < _view.MaxVisible)
        {
          // Only doobers not yet visible take a new slot, so existing assignments are kept.
          // Example: with MaxVisible 3, after index 0 is collected the old index 3 becomes index
          // 2, is not visible, and takes the slot named by _nextContainer.
          if(!doober.IsVisible)
          {
            RefreshDooberContainer(doober, d);
          }
        }
        else
        {
          doober.IsVisible = false;
        }

        // The first doober is always the highlighted one.
        doober.IsHighlighted = (d == 0);
      }
    }
  }
}
