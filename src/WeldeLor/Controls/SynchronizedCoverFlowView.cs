/*
 * CoverFlowView that mirrors pan gestures to a bound partner and can be driven from outside. Each
 * pan this view handles through the one-argument OnPanUpdated is published on ChangedPanUpdated,
 * which binds OneWayToSource. A pan written into SyncPanUpdated is replayed on this view with
 * TotalX divided by PanMultiplier. Outside Android the view attaches its own PanGestureRecognizer,
 * which IsPanInteractionEnabled adds or removes. The static RadioCarouselHelper.ForceSelectItem
 * event sets SelectedItem through a handler that holds the view weakly and is unsubscribed in the
 * finalizer. HardSetAsync skips the base animation when IsInitAnimationEnabled is false.
 */
using System;
using System.Threading.Tasks;
using WeldeLor.Helpers;
using PanCardView;
using PanCardView.Processors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class SynchronizedCoverFlowView : CoverFlowView
    {
        public static readonly BindableProperty IsPanInteractionEnabledProperty = BindableProperty.Create(
            "IsPanInteractionEnabled",
            typeof(bool),
            typeof(CardsView),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var syncCardsView = bindable as SynchronizedCoverFlowView;
                // True re-attaches the recognizer and false removes it; the argument is inverted
                // because SetPanGesture takes a force-remove flag.
                syncCardsView?.SetPanGesture(!(bool)newValue);
            });

        public static readonly BindableProperty ChangedPanUpdatedProperty = BindableProperty.Create(
            nameof(ChangedPanUpdated),
            typeof(PanUpdatedEventArgs),
            typeof(CardsView),
            default(PanUpdatedEventArgs),
            BindingMode.OneWayToSource);

        public static readonly BindableProperty SyncPanUpdatedProperty = BindableProperty.Create(
            nameof(SyncPanUpdated),
            typeof(PanUpdatedEventArgs),
            typeof(CardsView),
            default(PanUpdatedEventArgs),
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var cardsView = bindable as SynchronizedCoverFlowView;
                if (cardsView is not null)
                {
                    var pan = newValue as PanUpdatedEventArgs;
                    if (pan is not null)
                    {
                        // Example: with PanMultiplier 2, a partner pan of TotalX 300 is replayed
                        // as 150; TotalY, status and gesture Id pass through unchanged.
                        var modifiedPanUpdatedEventArgs = new PanUpdatedEventArgs(pan.StatusType, pan.GestureId,
                            pan.TotalX / cardsView.PanMultiplier, pan.TotalY);
                        // This goes to the two-argument overload, which cannot reach this class's
                        // one-argument OnPanUpdated because that method is not an override, so a
                        // replayed pan is not published back through ChangedPanUpdated.
                        cardsView.OnPanUpdated(cardsView, modifiedPanUpdatedEventArgs);
                    }
                }
            });

        public static readonly BindableProperty PanMultiplierProperty = BindableProperty.Create(
            nameof(PanMultiplier),
            typeof(double),
            typeof(CardsView),
            0.0,
            BindingMode.OneWay);

        public static readonly BindableProperty IsInitAnimationEnabledProperty = BindableProperty.Create(
            nameof(IsInitAnimationEnabled),
            typeof(bool),
            typeof(CardsView),
            true,
            BindingMode.OneWay);

        private readonly PanGestureRecognizer _panGesture = new PanGestureRecognizer();

        public SynchronizedCoverFlowView()
        {
            // Attaches the own pan recognizer at construction; both constructors do the same
            // setup.
            SetPanGesture();
            SubscribeWeakly(this);
        }

        public SynchronizedCoverFlowView(IProcessor processor) : base(processor)
        {
            SetPanGesture();
            SubscribeWeakly(this);
        }

        private Action<object> forceSelectItemHandler;

        /// <summary>
        /// The static event holds only this delegate, and the delegate holds the view weakly, so
        /// the event does not keep the view alive.
        /// </summary>
        private static void SubscribeWeakly(SynchronizedCoverFlowView view)
        {
            var weakView = new WeakReference<SynchronizedCoverFlowView>(view);
            view.forceSelectItemHandler = selectedItem =>
            {
                if (weakView.TryGetTarget(out var target))
                    target.RadioCarouselHelper_OnForceSelectItem(selectedItem);
            };
            RadioCarouselHelper.ForceSelectItem += view.forceSelectItemHandler;
        }

        /// <summary>
        /// Runs after collection and detaches the handler so the static event drops the dead
        /// delegate.
        /// </summary>
        ~SynchronizedCoverFlowView()
        {
            RadioCarouselHelper.ForceSelectItem -= forceSelectItemHandler;
        }

        public PanUpdatedEventArgs ChangedPanUpdated
        {
            get => (PanUpdatedEventArgs)GetValue(ChangedPanUpdatedProperty);
            set => SetValue(ChangedPanUpdatedProperty, value);
        }

        public PanUpdatedEventArgs SyncPanUpdated
        {
            get => (PanUpdatedEventArgs)GetValue(SyncPanUpdatedProperty);
            set => SetValue(SyncPanUpdatedProperty, value);
        }

        public double PanMultiplier
        {
            get => (double)GetValue(PanMultiplierProperty);
            set => SetValue(PanMultiplierProperty, value);
        }

        public bool IsInitAnimationEnabled
        {
            get => (bool)GetValue(IsInitAnimationEnabledProperty);
            set => SetValue(IsInitAnimationEnabledProperty, value);
        }

        /// <summary>
        /// Publishes the pan before handling it, so a bound partner receives it through its
        /// SyncPanUpdated.
        /// </summary>
        public void OnPanUpdated(PanUpdatedEventArgs e)
        {
            ChangedPanUpdated = e;
            base.OnPanUpdated(e);
        }

        private void SetPanGesture(bool isForceRemoving = false)
        {
            // On Android this method changes nothing, so no own recognizer is attached there.
            if (Device.RuntimePlatform != Device.Android)
            {
                // Removal comes first so repeated calls never attach the handler or the recognizer
                // twice.
                _panGesture.PanUpdated -= PanGesture_OnPanUpdated;
                GestureRecognizers.Remove(_panGesture);

                if (isForceRemoving)
                    return;

                _panGesture.PanUpdated += PanGesture_OnPanUpdated;
                GestureRecognizers.Add(_panGesture);
            }
        }

        /// <summary>
        /// Pans from the own recognizer go through OnPanUpdated and so are published.
        /// </summary>
        private void PanGesture_OnPanUpdated(object sender, PanUpdatedEventArgs e) => OnPanUpdated(e);

        private void RadioCarouselHelper_OnForceSelectItem(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        #region "Overridden Animations"

        /// <summary>
        /// Override default soft viewswapping behaviour that animates the views
        /// </summary>
        protected override Task HardSetAsync()
        {
            // When the animation is disabled, views are set directly by SetAllViews(true) and the
            // task completes at once.
            if (IsInitAnimationEnabled)
                return base.HardSetAsync();
            this.SetAllViews(true);
            return Task.CompletedTask;
        }

        #endregion
    }
}
