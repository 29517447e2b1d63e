/*
 * Puts a shared pulsing material on a cell's item through CellMaterialState while this component
 * is enabled, and restores the earlier material state when it is disabled. Only renderers whose
 * current shader name equals shaderName are switched, and their main texture is copied onto the
 * pulse material. The component re-applies or detaches the material on each Cell.CellItemLoaded,
 * so a reloaded item is brought back in line. The pulse material is static, so the first instance
 * to build it fixes the glow, frequency and secondary textures that every instance uses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.CellBoard
{
  public class CellPulseEffect : MonoBehaviour
  {

    [SerializeField]
    private SecondaryTextureData[] _secondaryTextureData;

    [SerializeField]
    public string shaderName = "Unlit/Texture";

    [SerializeField]
    private float kPulseFrequency = 100;

    [SerializeField]
    private float kPulseMaxGlow = .07f;

    [SerializeField]
    public string pulseShaderName = "Custom/Pulse";

    /// <summary>
    /// Shared by all instances; later instances' pulse settings and textures are not applied once
    /// it exists.
    /// </summary>
    private static Material pulseMaterial;
    private string _stateKeyToRestoreTo;
    private bool _disabled = false;
    private CellMaterialState _cellMaterialState;
    public CellMaterialState CellMaterialState
    {
      get { return _cellMaterialState ?? (_cellMaterialState = gameObject.GetComponent<CellMaterialState>()); }
    }

    // Shaders to switch to
    private HashSet<string> _shadersToInclude;
    /// <summary>
    /// Built from shaderName on first use; a later change to shaderName does not update the set.
    /// </summary>
    private HashSet<string> ShadersToInclude
    {
      get
      {
        if(_shadersToInclude == null)
        {
          _shadersToInclude = new HashSet<string>();
          _shadersToInclude.Add(shaderName);
        }
        return _shadersToInclude;
      }
    }
    
    void OnEnable()
    {
      Cell cell = GetComponent<Cell>();
      if(cell)
      {
        cell.CellItemLoaded += Refresh;
      }
      
      ApplyPulseShader();
      _disabled = false;
    }
    
    void OnDisable()
    {
      Cell cell = GetComponent<Cell>();
      if(cell)
      {
        cell.CellItemLoaded -= Refresh;
      }
      DetachPulseShader();
      _disabled = true;
    }

    /// <summary>
    /// Reapplying after a reload matters because the new item object does not carry the pulse
    /// material yet.
    /// </summary>
    void Refresh(Cell cell)
    {
      if(_disabled)
      {
        DetachPulseShader();
      }
      else
      {
        ApplyPulseShader();
      }
    }
    
    public void ApplyPulseShader()
    {
      _disabled = false;
      // Add a shared pulse material to the gameobject.
      // We can't access the item directly, so we need to use the
      // cell's gameObject
      if(CellMaterialState != null)
      {
        // Unity's null check means a destroyed material is built again on the next apply.
        if(!pulseMaterial)
        {
          pulseMaterial = new Material(Shader.Find(pulseShaderName));
          pulseMaterial.SetFloat("_MaxGlow", kPulseMaxGlow);
          pulseMaterial.SetFloat("_Frequency", kPulseFrequency);

          if (_secondaryTextureData != null)
          {
            for (int i = 0; i < _secondaryTextureData.Length; i++)
            {
              SecondaryTextureData textureData = _secondaryTextureData[i];
              // Texture entries whose property does not exist on the pulse shader are skipped.
              if (pulseMaterial.HasProperty(textureData.MaterialPropertyName))
              {
                pulseMaterial.SetTexture(textureData.MaterialPropertyName, textureData.Texture);
              }
            }
          }
        }
        
        // The key to restore is recorded only when not already pulsing, so repeated applies do not
        // overwrite it with "Pulsing".
        if(CellMaterialState.CurrentStateKey != "Pulsing")
        {
          _stateKeyToRestoreTo = CellMaterialState.CurrentStateKey;
        }
        CellMaterialState.ChangeMaterialAndSetState(pulseMaterial, "Pulsing", true, ShadersToInclude);
      }
    }
    
    private void DetachPulseShader()
    {
      if(CellMaterialState != null)
      {
        // Falls back to the default state when no earlier state was recorded.
        CellMaterialState.RestoreState(_stateKeyToRestoreTo ?? CellMaterialState.DefaultMaterialName);
      }
    }

    /// <summary>
    /// Inspector-set pair of a material property name and the texture assigned to it on the pulse
    /// material.
    /// </summary>
    [System.Serializable]
    private class SecondaryTextureData
    {
      [SerializeField]
      private string _materialPropertyName;
      [SerializeField]
      private Texture _texture;

      public string MaterialPropertyName
      {
        get { return _materialPropertyName; }
      }

      public Texture Texture
      {
        get { return _texture; }
      }
    }
  }
}
