/*
 * Queues the order complete dialog through the presentation manager and subscribes to its events;
 * on dismissal it runs the optional callback and removes its ShowView entry from the queue.
 */
using System;
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game {
public class TimedOrderSetOrderCompleteViewController : IViewEventSubscriber, IViewDismissSubscriber {
    public TimedOrderSetOrderCompleteViewController(Action onViewDismiss = null) {
        _onViewDismiss = onViewDismiss;
    }

    public static void Present(TimedOrderSetOrderCompleteViewController controller, 
        ViewPresentation mode)
    {
        ViewPresentationManager.Instance.Push(controller.ShowView, mode);
    }
    
    private void ShowView() {
        ViewManagerRegistry.MainViewManager.Create<Dialog>("BoardwalkOrderCompleteDialog", dialog => {
            dialog.SubscribeToViewEvents(this);
            dialog.Show();
        });
    }

    public void OnViewDismiss(GameObject view){
        // The callback is optional, so a null one is skipped.
        if (_onViewDismiss != null) {
            _onViewDismiss();
        }
        ViewPresentationManager.Instance.Remove(ShowView);
    }

    private Action _onViewDismiss;
}
}
