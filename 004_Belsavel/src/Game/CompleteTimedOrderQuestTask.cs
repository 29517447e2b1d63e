/*
 * Quest task that counts completed single timed orders. While attached, it listens on the shared
 * order-completed event and adds one to its progress for each event without inspecting it. It
 * never sends a change event for that progress.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.EntityComponentSystem;
using Belsavel.Quests;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Game
{
public class CompleteTimedOrderQuestTask : QuestTask
{
    public CompleteTimedOrderQuestTask(QuestTaskMessage message, IQuest quest) : base( message, quest ) {}

    /**
     * Listens to the single-order event; the order-set task listens to TimedOrdersetCompleteOrdersetEvent.
     */
    public override void AttachToEvents()
    {
        EventManager.AttachListenerToEvent(TimedOrdersetCompleteOrderEvent.GetSharedEvent(), this);
    }

    public override void DetachFromEvents()
    {
        EventManager.DetachListenerForEvent(TimedOrdersetCompleteOrderEvent.GetSharedEvent(), this);
    }

    protected override bool HandleReceivedEvent(IEvent eventReceived)
    {
        // The event carries no data, so each delivery counts as exactly one completed order.
        SetProgress(GetProgress() + 1);
        return true;
    }

    public override QuestTaskType GetTaskType()
    {
        return QuestTaskType.QuestTaskCompleteTimedOrder;
    }

    protected override void SetSendChangeEventMode()
    {
        _sendCEMode = SendQTChangeEventMode.NeverSend;
    }
}

}
