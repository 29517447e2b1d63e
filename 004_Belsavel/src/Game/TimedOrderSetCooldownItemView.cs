/*
 * A single cooldown grid cell. The controller picks its order by Index, and Configure starts an
 * asynchronous load of the named sprite into the serialized image, so the picture can appear after
 * Configure returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.CellBoard;
using Belsavel.CellBoard.Layout;
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;

namespace Belsavel.Game
{
    public class TimedOrderSetCooldownItemView : MonoBehaviour, IConfigurable<TimedOrderSetCooldownItemViewConfig>, ICollectionViewElement
    {
        #region Properties

        public int Index { get; set; }

        [SerializeField]
        Image _image;

        #endregion

        #region IConfigurable<TimedOrderSetCooldownItemViewConfig> Members

        public void Configure(TimedOrderSetCooldownItemViewConfig config)
        {
            _image.AsyncLoadSprite(config.ImageName);
        }

        #endregion
    }
}
