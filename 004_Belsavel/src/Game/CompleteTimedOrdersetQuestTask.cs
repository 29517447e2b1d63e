/*
 * Quest task that counts completed timed order sets. It listens on the shared order-set-completed
 * event, adds one to its progress per event, and never sends a change event.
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
public class CompleteTimedOrdersetQuestTask : QuestTask
{
    public CompleteTimedOrdersetQuestTask(QuestTaskMessage message, IQuest quest) : base( message, quest ) {}

    public override void AttachToEvents()
    {
        // Attach and detach both go through GetSharedEvent, so they always refer to the same event
        // instance.
        EventManager.AttachListenerToEvent(TimedOrdersetCompleteOrdersetEvent.GetSharedEvent(), this);
    }

    public override void DetachFromEvents()
    {
        EventManager.DetachListenerForEvent(TimedOrdersetCompleteOrdersetEvent.GetSharedEvent(), this);
    }

    protected override bool HandleReceivedEvent(IEvent eventReceived)
    {
        SetProgress(GetProgress() + 1);
        return true;
    }

    public override QuestTaskType GetTaskType()
    {
        return QuestTaskType.QuestTaskCompleteTimedOrderset;
    }

    protected override void SetSendChangeEventMode()
    {
        _sendCEMode = SendQTChangeEventMode.NeverSend;
    }

}

}
