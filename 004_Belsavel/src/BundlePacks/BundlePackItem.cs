/*
 * Builds the display data for one item in a bundle pack. It loads the item by the id in a content
 * message, then picks a cell prefab and fills in the name and quantity labels. The setters are
 * protected, so the constructor fixes the values unless a subclass changes them.
 */
using Belsavel.Items;
using Belsavel.Core.GameContext;
using Belsavel.Core;

namespace Belsavel.BundlePacks
{
	public class BundlePackItem : IBundlePackItem
	{
		private int _itemId;
		private string _prefabName;
		private string _imagePrefabName;
		private string _fallbackSprite;
		private string _quantityLabelText;
		private string _nameLabelText;

		public int ItemId
		{
			get
			{
				return _itemId;
			}
			protected set
			{
				_itemId = value;
			}
		}

		public string PrefabName
		{
			get
			{
				return _prefabName;
			}
			protected set
			{
				_prefabName = value;
			}
		}

		public string ImagePrefabName
		{
			get
			{
				return _imagePrefabName;
			}
			protected set
			{
				_imagePrefabName = value;
			}
		}

		public string FallbackSprite
		{
			get
			{
				return _fallbackSprite;
			}
			protected set
			{
				_fallbackSprite = value;
			}
		}

		public string QuantityLabelText
		{
			get
			{
				return _quantityLabelText;
			}
			protected set
			{
				_quantityLabelText = value;
			}
		}

		public string NameLabelText
		{
			get
			{
				return _nameLabelText;
			}
			protected set
			{
				_nameLabelText = value;
			}
		}

		public BundlePackItem( BundlePackContentMessage message, bool isFeatured )
		{
			IItem item = ItemFactory.LoadById<IItem>( message.itemId );
			
			// The featured flag only selects which cell prefab is used.
			PrefabName = isFeatured?"BundlePackFeaturedItemCell":"BundlePackItemCell";
			FallbackSprite = item.Icon;
			// Without a LabelReplacement, the label is the "BUNDLEPACKS:X" string formatted with
			// the message quantity. With one, that key is formatted with the item's BonusAmount
			// shown as a long time string, and the quantity is not used.
			QuantityLabelText = item.LabelReplacement == null ? GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("BUNDLEPACKS:X", message.quantity) : GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey(item.LabelReplacement, TimeUtils.FormatLongTimeString(item.BonusAmount));
			NameLabelText = item.Name;
			// The id is taken from the loaded item, not from the message.
			ItemId = item.ItemId;
		}
	}
}
