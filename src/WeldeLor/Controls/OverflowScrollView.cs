/*
 * Pads the bottom of a scroll view so its content stays clear of the player overlay. Three
 * ReactiveUI subscriptions, one to the player's visibility on StartPageViewModel and two to its
 * height and expanded state on PlayerPageViewModel, each call OnPlayerViewChanged. That method
 * recomputes the padding from the current values on both view models, not from the value emitted.
 * The subscription lambdas reach the view only through a weak reference, so the view models'
 * subscriptions do not keep it alive, and the finalizer disposes them once it is collected.
 */
using System;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.General;
using ReactiveUI;
using Xamarin.Forms;

namespace WeldeLor.Controls
{
    public class OverflowScrollView : ScrollView
    {
        private StartPageViewModel startPageViewModel;
        private PlayerPageViewModel playerViewModel;

        private IDisposable IsPlayerViewVisibleSubscription { get; }
        private IDisposable PlayerViewHeightSubscription { get; }
        private IDisposable PlayerViewIsPlayerExpandedSubscription { get; }

        public OverflowScrollView()
        {
            startPageViewModel = ViewModelLocator.ResolveService<StartPageViewModel>();
            playerViewModel = ViewModelLocator.ResolveService<PlayerPageViewModel>();
            // Captured instead of this so the view models, which hold the subscriptions, hold no
            // strong reference to the view.
            var weakSelf = new WeakReference<OverflowScrollView>(this);
            IsPlayerViewVisibleSubscription = startPageViewModel
                .WhenAnyValue(pp => pp.IsPlayerViewVisible)
                .Subscribe(p =>
                {
                    // Once the view is collected, a notification arriving before the finalizer
                    // runs does nothing.
                    if (weakSelf.TryGetTarget(out var self))
                        self.OnPlayerViewChanged();
                });
            PlayerViewHeightSubscription = playerViewModel
                .WhenAnyValue(pp => pp.PlayerViewHeight)
                .Subscribe(p =>
                {
                    if (weakSelf.TryGetTarget(out var self))
                        self.OnPlayerViewChanged();
                });
            PlayerViewIsPlayerExpandedSubscription = playerViewModel
                .WhenAnyValue(pp => pp.IsPlayerExpanded)
                .Subscribe(p =>
                {
                    if (weakSelf.TryGetTarget(out var self))
                        self.OnPlayerViewChanged();
                });

            OnPlayerViewChanged();
        }

        /// <summary>
        /// Runs only after the view becomes unreachable, which the weak references allow; disposal
        /// stops further notifications.
        /// </summary>
        ~OverflowScrollView()
        {
            IsPlayerViewVisibleSubscription?.Dispose();
            PlayerViewHeightSubscription?.Dispose();
            PlayerViewIsPlayerExpandedSubscription?.Dispose();
        }

        private void OnPlayerViewChanged()
        {
            var padding = new Thickness();

            // Example: visible and expanded with height 200 gives a bottom padding of 260; visible
            // but not expanded gives 60; hidden gives 0 whatever the expanded state.
            if (startPageViewModel.IsPlayerViewVisible && playerViewModel.IsPlayerExpanded)
                padding = new Thickness(0, 0, 0, 60 + playerViewModel.PlayerViewHeight);
            else if (startPageViewModel.IsPlayerViewVisible)
                padding = new Thickness(0, 0, 0, 60);

            // Notifications may arrive off the main thread, and Padding is a layout property, so
            // the assignment is posted to the main thread in that case.
            if (Application.Current.Dispatcher.IsInvokeRequired)
                Application.Current.Dispatcher.BeginInvokeOnMainThread(() => Padding = padding);
            else
                Padding = padding;
        }
    }
}
