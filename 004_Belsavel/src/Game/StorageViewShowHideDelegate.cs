/*
 * Extends the animator show/hide delegate with an inspector-named trigger for the storage-increase
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class StorageViewShowHideDelegate : AnimatorShowHideDelegate
  {
    public string StorageIncreaseParameter = "StorageIncrease";

    public void BeginStorageIncrease()
    {
      Adapter.SetTrigger(StorageIncreaseParameter);
    }
  }
}
