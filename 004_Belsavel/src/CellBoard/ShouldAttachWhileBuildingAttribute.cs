/*
 * Attribute that carries one boolean, ShouldAttachWhileBuilding, fixed by its constructor
 * argument, and can be placed on any kind of target.
 */
using System;

namespace Belsavel.CellBoard {
  [AttributeUsage( AttributeTargets.All )]
  public class ShouldAttachWhileBuildingAttribute : Attribute 
  {
    private bool _shouldAttachWhileBuilding;

    public ShouldAttachWhileBuildingAttribute(bool value) 
    {
      _shouldAttachWhileBuilding = value;
    }

    public bool ShouldAttachWhileBuilding 
    {
      get { return _shouldAttachWhileBuilding; }
    }
  }
}
