using Belsavel.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
  /// <summary>
  /// Saves and restores named material sets for a cell's item, with "Default" as the base state.
  /// </summary>
  public class CellMaterialState : MonoBehaviour
  {
    public const string DefaultMaterialName = "Default";

    public string CurrentStateKey {
      get { return _currentStateKey; }
      protected set {
        _currentStateKey = value;
        // Every assignment calls StateChanged, even when the key is the same.
        StateChanged();
      }
    }

    public MaterialCache MaterialCache
    {
      // Built on first use from the item object; Cell and its item must exist by then.
      get { return _materialCache ?? (_materialCache = new MaterialCache(Cell.item.gameObject)); }
    }

    public Cell Cell
    {
      get { return _cell ?? (_cell = this.gameObject.GetComponent<Cell>()); }
    }

    private MaterialCache _materialCache;

    private Cell _cell;

    private string _currentStateKey = DefaultMaterialName;


    private void Awake()
    {
      this.Cell.CellItemRefreshed += this.HandleCellItemRefreshed;
      this.HandleAwake();
    }

    private void OnDestroy()
    {
      this.HandleOnDestroy();
      this.Cell.CellItemRefreshed -= this.HandleCellItemRefreshed;
    }


    protected virtual void HandleAwake()
    {
    }

    protected virtual void HandleOnDestroy()
    {
    }

    private void HandleCellItemRefreshed(Cell sender)
    {
      this.ClearCurrentMaterialState();
    }

    public void ClearCurrentMaterialState()
    {
      // Puts the default materials back before the cache is cleared, or they would be lost.
      if(!DefaultMaterialName.Equals(this.CurrentStateKey) && this.HasState(DefaultMaterialName))
      {
        this.RestoreState(DefaultMaterialName);
      }

      // Saved states describe the old item's renderers, so they are dropped after a refresh.
      this.MaterialCache.Clear();
      this.CurrentStateKey = DefaultMaterialName;
    }


    public bool HasState(string stateKey)
    {
      return this.MaterialCache.Exists(stateKey);
    }

    public void ChangeMaterialAndSetState(Material material, string stateKey, bool copyTexture, HashSet<string> shaderSet = null)
    {
      // If this doesnt have a child yet, just quit now
      if(this.Cell.item.LoadedItem == null)
      {
        return;
      }
      
      // If the current state is not saved, save it.
      if(!this.HasState(this.CurrentStateKey))
      {
        // Saves the current materials before the first switch so they can be restored later.
        this.MaterialCache.Save(this.CurrentStateKey, true);
      }

      // If we already have this state, switch to it.
      if(this.HasState(stateKey))
      {
        this.RestoreState(stateKey);
      }
      // We need to switch shaders.
      else
      {
        this.SwitchShaders(material, copyTexture, shaderSet);
        // Save is given stateKey itself, so the order only decides that StateChanged runs before
        // the save.
        this.CurrentStateKey = stateKey;
        this.MaterialCache.Save(stateKey, false);
      }
    }

    public void RestoreState(string stateKey)
    {
      // If we don't know the key, stop
      if(string.IsNullOrEmpty(stateKey) || !this.MaterialCache.Exists(stateKey))
      {
        return;
      }
      
      // Already in this state; restoring again would just rewrite the same materials.
      if(stateKey.Equals(this.CurrentStateKey))
      {
        return;
      }
      
      // Restore
      this.MaterialCache.Restore(stateKey);
      this.CurrentStateKey = stateKey;
    }

    protected virtual void SwitchShaders(Material material, bool copyTexture, HashSet<string> shaderSet)
    {
      // Includes inactive children, so hidden parts switch too.
      Renderer[] renderers = this.Cell.item.gameObject.GetComponentsInChildren<Renderer>(true);
      for(int i = 0; i < renderers.Length; ++i)
      {
        Texture lastTexture = null;

        // If the shared material is null, this renderer doesn't actually have a material
        if(renderers[i].sharedMaterial == null)
        {
          continue;
        }

        // If we have a shader set and the shader name is not in this set, go to the next one
        if(shaderSet != null && !shaderSet.Contains(renderers[i].sharedMaterial.shader.name))
        {
          continue;
        }

        // If this material has a texture, save it before we switch
        if(renderers[i].sharedMaterial.mainTexture != null)
        {
          lastTexture = renderers[i].sharedMaterial.mainTexture;
        }

        renderers[i].sharedMaterial = material;

        if(copyTexture && lastTexture != null)
        {
          // Reading .material makes a per-renderer copy of the shared material, so the copied
          // texture does not change the shared one.
          renderers[i].material.mainTexture = lastTexture;
        }
      }
    }


    protected virtual void StateChanged()
    {
    }
  }
}
