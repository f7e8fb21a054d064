using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.ViewModel
{
    /// <summary>
    /// This class controls the order in which the side effect notifications are shown.
    /// Notification must both implement <see cref="ISideEffectViewModel"/> and use
    /// this <see cref="BubbleNotificationOrder"/> to order themselves.
    ///
    /// The notification that should be shown is the first notification in LIFO order
    /// that is subscibed via <see cref="SideEffectViewModel"/> base class, visible and not hidden.
    /// </summary>
    internal class BubbleNotificationOrder
    {
        /// <summary>
        /// Each event is (show, type): true moves the type to the top, false removes it.
        /// </summary>
        private readonly Subject<Tuple<bool, SideEffectType>> notificationChanges =
            new Subject<Tuple<bool, SideEffectType>>();

        private readonly IObservable<SideEffectType?> currentlyVisibleNotification;

        public BubbleNotificationOrder()
        {
            this.currentlyVisibleNotification = this.notificationChanges
                .Scan(new SideEffectType[0], (lastOrder, sideEffect) =>
                {
                    // Copy so the array handed to the next event is never modified. Removing
                    // before inserting keeps each type in the list at most once.
                    var order = lastOrder.ToList();

                    // remove from list (for both hide and show)
                    order.Remove(sideEffect.Item2);

                    // show means we add it back to the start
                    if (sideEffect.Item1)
                        order.Insert(0, sideEffect.Item2);

                    // Example: [A, B] then ShowOnTop(B) gives [B, A]. Hide(B) then gives [A].
                    // Hiding a type not in the list leaves it unchanged.
                    return order.ToArray();
                })
                // most recent side effect is in the array first
                .Select(x => x.Length == 0 ? (SideEffectType?)null : x[0])
                .Publish()
                .RefCount();
        }

        public void ShowOnTop(SideEffectType sideEffect) =>
            this.notificationChanges.OnNext(Tuple.Create(true, sideEffect));

        public void Hide(SideEffectType sideEffect) =>
            this.notificationChanges.OnNext(Tuple.Create(false, sideEffect));

        public IObservable<SideEffectType?> CurrentlyVisibleNotification => this.currentlyVisibleNotification;
    }
}
