/*
 * Registers with the change event factory which wrapper type stands for each change event message
 * type. Five message types share the cell change event wrapper: tap on constructed cell, city hall
 * upgrade complete, and the three container slot messages. Order manager completion, regular
 * citizen and timed orderset completion each get their own wrapper type. These mappings are only
 * in place once Init has run.
 */
using Belsavel.CellBoard;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.Game.ChangeEvents {
    public static class AppChangeEventFactoryInit
    {
        /// <summary>
        /// Used to initialize any object factories that needs to intialize NPC objects from ChangeEvents.
        /// </summary>
        public static void Init()
        {
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(TapOnConstructedCellChangeEventMessage), typeof(CellChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(CityHallUpgradeCompleteChangeEventMessage), typeof(CellChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(OrderManagerCompleteOrderChangeEventMessage), typeof(OrderManagerCompleteOrderChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(RegularCitizenChangeEventMessage), typeof(RegularCitizenChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(ContainerAddCellToSlotChangeEventMessage), typeof(CellChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(ContainerRemoveItemFromSlotsChangeEventMessage), typeof(CellChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(ContainerUnlockSlotChangeEventMessage), typeof(CellChangeEvent));
            ChangeEventFactory.RegisterChangeEventWrapper(typeof(TimedOrderCompleteOrdersetChangeEventMessage), typeof(TimedOrderCompleteOrdersetChangeEvent));
        }
    }
}
