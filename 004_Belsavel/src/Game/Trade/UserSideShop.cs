/*
 * Counts the stall's sales whose scheduled time has come, from data held by a nested game context
 * model. The event is raised when that data updates and when Update sees the finished count
 * change.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game.Trade
{
	/// <summary>
	/// The user's stall at the trading post ("SideShop"): the items put up for sale, each sold at
	/// its scheduled time. OnUserSideShopUpdated is raised when the stall's data changes and when a
	/// sale finishes.
	/// </summary>
	public class UserSideShop : Singleton<UserSideShop>, IGameContextModel
	{
		public const string kSideShopPropertyName = "SideShop";

		/// <summary>
		/// The empty delegate lets the event be raised without a null check.
		/// </summary>
		public static event Action OnUserSideShopUpdated = delegate { };

		private SideShop _sideShop;
		private int _finishedSales;

		public bool HasSaleItemsReadyToCollect()
		{
			return FinishedSales() > 0;
		}

		public void InitGameContextModel(IGameContextController gcController)
		{
			_sideShop = new SideShop();
			_sideShop.PropertyName = kSideShopPropertyName;
			_sideShop.Optional = true;
			_sideShop.InitGameContextModel(gcController);
			_sideShop.CacheType = CacheDataType.User;
		}

		private int FinishedSales()
		{
			// Before InitGameContextModel runs, or while no data or sale list exists, the count is
			// 0.
			SideShopMessage message = _sideShop == null ? null : _sideShop.Message;
			int finished = 0;
			if (message != null && message.saleItems != null)
			{
				long now = TimeUtils.Now;
				foreach (SaleItemMessage saleItem in message.saleItems)
				{
					// Only a time above zero that is already reached counts: with now at 150, a
					// time of 100 counts, while 0 or 200 does not.
					if (saleItem.scheduledSoldTime > 0 && saleItem.scheduledSoldTime <= now)
					{
						finished++;
					}
				}
			}
			return finished;
		}

		private void Update()
		{
			int finished = FinishedSales();
			// A change either way raises the event, e.g. 1 to 2 when another sale comes due, or 2
			// to 0.
			if (finished != _finishedSales)
			{
				_finishedSales = finished;
				OnUserSideShopUpdated();
			}
		}

		protected override void OnDestroy()
		{
			if (_sideShop != null)
			{
				_sideShop.Dispose();
			}
			base.OnDestroy();
		}

		private class SideShop : GameContextModel<SideShopMessage>
		{
			public SideShopMessage Message
			{
				get { return Data; }
			}

			protected override void HandleDataUpdated(SideShopMessage data)
			{
				OnUserSideShopUpdated();
			}
		}
	}
}
