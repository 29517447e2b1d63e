/*
 * Switches the materials of a cell's item while the user is in board design or cell edit mode.
 * Both modes share one enteredMode flag: a repeated enter does nothing, and leaving either mode
 * restores the default material state. UpdateMaterials picks the look. A selected item with valid
 * placement gets the pulse shader, and a selected item with invalid placement gets a shared
 * invalid-location material. An unselected item has its pulse turned off. SwitchShaders swaps
 * materials on the item's mesh renderers, and StateChanged broadcasts the current state key to the
 * cell's hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;

namespace Belsavel.Game {
    public class AppCellMaterialState : Belsavel.CellBoard.CellMaterialState {
        /// <summary>
        /// State name passed along with the invalid-location material, so the current state key
        /// identifies that look.
        /// </summary>
        public static string InvalidLocationName = "InvalidLocation";
        bool enteredMode;
        EditableItemEditModeHandler _editHandler;
        CellPulseEffect _pulseEffect;
        static Material _invalidLocationMaterial;
        AppCell _appCell;


        /// <summary>
        /// Shader names whose renderers may be swapped to the invalid-location material; renderers
        /// using other shaders keep their material.
        /// </summary>
        static string[] _includeShaders = new string[] {
                "Mobile/Diffuse",
                "Custom/Pulse DiffuseBRDF"
        };
        
        static HashSet<string> _shadersToInclude = null;
        
        /// <summary>
        /// Built lazily on first access from _includeShaders and then reused by every instance.
        /// </summary>
        static HashSet<string> ShadersToInclude {
            get {
                if (_shadersToInclude == null) {
                    _shadersToInclude = new HashSet<string>();
                    for (int i = 0; i < _includeShaders.Length; i++) {
                        _shadersToInclude.Add(_includeShaders[i]);
                    }
                }
                
                return _shadersToInclude;
            }
        }

        AppCell AppCell
        {
            // Caches the cast; if Cell is not an AppCell the result stays null and the cast is
            // retried on each access.
            get{ return _appCell ?? (_appCell = Cell as AppCell); }
        }

        protected override void HandleAwake() {
            base.HandleAwake();
            
            // The field is static, so the material is loaded once and shared by all instances.
            if (_invalidLocationMaterial == null) {
                _invalidLocationMaterial = (Material)Resources.Load("Material/CellInvalidLocation", typeof(Material));
            }

            _editHandler = gameObject.GetComponent<EditableItemEditModeHandler>();
            _pulseEffect = gameObject.GetOrAddComponent<CellPulseEffect>();
            
            enteredMode = false;
        }
        
        public void UserDidEnterBoardDesignMode() {
            EnterEditMode();
        }
        
        public void UserDidLeaveBoardDesignMode() {
            LeaveEditMode();
        }   
        
        public void UserDidEnterCellEditMode() {
            EnterEditMode();
        }
        
        public void UserDidLeaveCellEditMode() {
            LeaveEditMode();
        }

        void EnterEditMode() {
            if (enteredMode) {
                return;
            }
            
            enteredMode = true;
            
            UpdateMaterials();
        }
        
        /// <summary>
        /// Turns the pulse off before restoring the default, so no pulse remains on the restored
        /// materials.
        /// </summary>
        void LeaveEditMode() {
            if (!enteredMode) {
                return;
            }
            
            enteredMode = false;
            _pulseEffect.enabled = false;
            
            RestoreState(DefaultMaterialName);
        }                
        
        public void UpdateMaterials(bool ignoreEditMode = false)
        {
            // Outside edit mode the default is restored unless the caller passes ignoreEditMode to
            // force a refresh.
            if (!ignoreEditMode && !enteredMode) {
                RestoreState(DefaultMaterialName);
                return;
            }

            if (_editHandler.IsSelected)
            {
                if (AppCell.IsItemPlacementValid())
                {
                    _pulseEffect.ApplyPulseShader();
                }
                else
                {
                    ChangeMaterialAndSetState(_invalidLocationMaterial, InvalidLocationName, false, ShadersToInclude);
                }    
            }
            else
            {
                _pulseEffect.enabled = false;    
            }
        }
        
        
        protected override void SwitchShaders(Material material, bool copyTexture, HashSet<string> shaderSet) {
            // Passing true also collects renderers on inactive children.
            MeshRenderer[] children = Cell.item.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            for (int i = 0; i < children.Length; i++) {
                Texture texture = null;

                if (children[i].sharedMaterial == null) {
                    continue;
                }
                
                // A null shaderSet lets every renderer that has a material be switched.
                if (shaderSet != null && !shaderSet.Contains(children[i].sharedMaterial.shader.name)) {
                    continue;
                }

                // The texture is read before the swap, because the new shared material replaces
                // it.
                if (children[i].sharedMaterial.mainTexture != null) {
                    texture = children[i].sharedMaterial.mainTexture;
                }
                
                // switch shader
                children[i].sharedMaterial = material; 
                
                // copy back the texture
                if (copyTexture &&
                    texture != null) {
                    // Setting the texture through .material gives this renderer its own material
                    // copy, so the shared material passed in stays unchanged.
                    children[i].material.mainTexture = texture;
                }
            }
        }
        
        protected override void StateChanged() {
            // DontRequireReceiver avoids an error when no component in the hierarchy handles the
            // message.
            gameObject.BroadcastMessage("UpdateMeshBakerManagerKey", CurrentStateKey, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    
       
}
