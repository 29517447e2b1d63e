/*
 * Shows one crafting doober: Configure loads its sprite asynchronously and stores a delegate,
 * which the view then notifies when a tap ends and when the object is destroyed. Visibility
 * switches the whole GameObject on or off, while highlighting only enables the optional highlight
 * sprite.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
  public class CraftDooberViewConfig
  {
    public string imageUrl;
    public ICraftDooberViewDelegate viewDelegate;
  }

  public class CraftDooberView : MonoBehaviour, IConfigurable<CraftDooberViewConfig>
  {
    [SerializeField]
    private GameObject _collectParticle;
    [SerializeField]
    private SpriteRenderer _highlightImage;
    [SerializeField]
    private SpriteRenderer _craftImage;

    private ICraftDooberViewDelegate _delegate;

    public SpriteRenderer CraftImage
    {
      get
      {
        return _craftImage;
      }
    }

    void OnDestroy()
    {
      if ( _delegate != null )
      {
        // Fires on any destruction of the object, so the delegate hears about the dismissal
        // however it happens.
        _delegate.OnViewDismiss();
      }
    }

    public void Configure (CraftDooberViewConfig config)
    {
      _craftImage.AsyncLoadSprite(config.imageUrl, null, true, true);
      _delegate = config.viewDelegate;
    }

    public void SetVisible (bool visible)
    {
      gameObject.SetActive(visible);
    }

    public void SetHighlighted (bool highlighted)
    {
      if (_highlightImage != null)
      {
        _highlightImage.enabled = highlighted;
      }
    }

    public void PlayCollectionParticle ()
    {
      if (_collectParticle != null)
      {
        // Spawns a separate copy of the particle prefab at this view's position and rotation; the
        // copy is not parented to this view.
        Instantiate(_collectParticle, transform.position, transform.rotation);
      }
    }

    void OnObjectTapEnded(TappableObject tappableObject)
    {
      if ( _delegate != null )
      {
        // Forwards the end of a tap to the delegate when one has been configured.
        _delegate.DooberTapped();
      }
    }
  }
}
