// Stand-in for PanCardView's CardsView: shows the item at SelectedIndex of ItemsSource through
// ItemTemplate; a horizontal pan past the swipe threshold moves to the next or previous item.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Threading.Tasks;
using PanCardView.Enums;
using PanCardView.EventArgs;
using PanCardView.Processors;
using Xamarin.Forms;

namespace PanCardView
{
    public delegate void CardsViewUserInteractedHandler(CardsView view, UserInteractedEventArgs args);

    /// <summary>
    /// SelectedIndex and SelectedItem follow each other. The shown item's view is the template's
    /// content (a DataTemplateSelector chooses per item) with the item as its BindingContext, or the
    /// item itself when it is a View. A swipe to the left selects the next item, to the right the
    /// previous one.
    /// </summary>
    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).OnItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null,
            propertyChanged: (b, o, n) => ((CardsView)b).Reset());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(CardsView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CardsView)b).OnSelectedIndexChanged((int)o, (int)n));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(CardsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CardsView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty IsUserInteractionEnabledProperty = BindableProperty.Create(
            nameof(IsUserInteractionEnabled), typeof(bool), typeof(CardsView), true);

        /// <summary>
        /// This value is only stored and nothing here reads it, while PanCardView's CardsView uses
        /// it to move cards under a pan.
        /// </summary>
        public static readonly BindableProperty MoveSizePercentageProperty = BindableProperty.Create(
            nameof(MoveSizePercentage), typeof(double), typeof(CardsView), 0.325);

        public static readonly BindableProperty SwipeThresholdDistanceProperty = BindableProperty.Create(
            nameof(SwipeThresholdDistance), typeof(double), typeof(CardsView), 17d);

        private double panTotalX;
        private bool panStarted;
        private bool resetting;

        public event CardsViewUserInteractedHandler UserInteracted;

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public bool IsUserInteractionEnabled { get => (bool)GetValue(IsUserInteractionEnabledProperty); set => SetValue(IsUserInteractionEnabledProperty, value); }

        /// <summary>Share of the width a pan moves a card.</summary>
        public double MoveSizePercentage { get => (double)GetValue(MoveSizePercentageProperty); set => SetValue(MoveSizePercentageProperty, value); }

        /// <summary>Distance a pan must pass to swipe to another card.</summary>
        public double SwipeThresholdDistance { get => (double)GetValue(SwipeThresholdDistanceProperty); set => SetValue(SwipeThresholdDistanceProperty, value); }

        private int ItemsCount => ItemsSource?.Count ?? 0;

        public void OnPanUpdated(PanUpdatedEventArgs e) => OnPanUpdated(this, e);

        /// <summary>Handles a pan: Started/Running track the distance, Completed/Canceled end it and swipe when far enough.</summary>
        public void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                case GestureStatus.Running:
                    if (!IsUserInteractionEnabled)
                        return;
                    if (!panStarted)
                    {
                        panStarted = true;
                        panTotalX = 0;
                        UserInteracted?.Invoke(this, new UserInteractedEventArgs(UserInteractionStatus.Started));
                    }
                    if (e.StatusType == GestureStatus.Running)
                    {
                        // Only the distance is recorded; the shown card does not follow the finger
                        // as it does in PanCardView.
                        panTotalX = e.TotalX;
                        UserInteracted?.Invoke(this, new UserInteractedEventArgs(UserInteractionStatus.Running));
                    }
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    if (!panStarted)
                        return;
                    panStarted = false;
                    var distance = panTotalX;
                    panTotalX = 0;
                    if (e.StatusType == GestureStatus.Completed && Math.Abs(distance) >= SwipeThresholdDistance && distance != 0)
                        Swipe(distance < 0);
                    UserInteracted?.Invoke(this, new UserInteractedEventArgs(UserInteractionStatus.Ended));
                    break;
            }
        }

        /// <summary>Moves to the next (or previous) item; nothing at an end.</summary>
        private void Swipe(bool toNext)
        {
            var index = SelectedIndex + (toNext ? 1 : -1);
            // The new card replaces the old one at once; PanCardView animates the swipe.
            if (index >= 0 && index < ItemsCount)
                SelectedIndex = index;
        }

        /// <summary>Shows the selected item at once.</summary>
        protected virtual Task HardSetAsync()
        {
            SetAllViews(true);
            return Task.CompletedTask;
        }

        /// <summary>Builds the view of the selected item and makes it the content.</summary>
        protected void SetAllViews(bool isHardSet)
        {
            var index = SelectedIndex;
            var item = index >= 0 && index < ItemsCount ? ItemsSource[index] : null;
            // Only the selected item's view is built; PanCardView also prepares the neighbouring
            // cards.
            Content = item == null ? null : CreateView(item);
        }

        private View CreateView(object item)
        {
            var template = ItemTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            if (template == null)
                return item as View;
            var view = template.CreateContent() as View;
            if (view != null)
                view.BindingContext = item;
            return view;
        }

        private void OnItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnItemsCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnItemsCollectionChanged;
            Reset();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Reset();

        private void Reset()
        {
            resetting = true;
            var count = ItemsCount;
            var selectedPosition = SelectedItem != null && ItemsSource != null ? ItemsSource.IndexOf(SelectedItem) : -1;
            if (selectedPosition >= 0)
                SelectedIndex = selectedPosition;
            else if (count == 0)
                SelectedIndex = -1;
            else if (SelectedIndex < 0 || SelectedIndex >= count)
                SelectedIndex = 0;
            resetting = false;
            SyncSelectedItem();
            _ = HardSetAsync();
        }

        private void OnSelectedIndexChanged(int oldIndex, int newIndex)
        {
            if (resetting)
                return;
            SyncSelectedItem();
            _ = HardSetAsync();
        }

        private void SyncSelectedItem()
        {
            var index = SelectedIndex;
            var item = index >= 0 && index < ItemsCount ? ItemsSource[index] : null;
            if (!Equals(SelectedItem, item))
                SelectedItem = item;
        }

        private void OnSelectedItemChanged(object item)
        {
            if (ItemsSource == null)
                return;
            var index = ItemsSource.IndexOf(item);
            if (index >= 0 && index != SelectedIndex)
                SelectedIndex = index;
        }
    }

    /// <summary>A CardsView whose neighbours are shifted beside the shown card.</summary>
    public class CoverFlowView : CardsView
    {
        /// <summary>
        /// This value is only stored and nothing here reads it, while PanCardView's CoverFlowView
        /// uses it to place the side cards.
        /// </summary>
        public static readonly BindableProperty PositionShiftPercentageProperty = BindableProperty.Create(
            nameof(PositionShiftPercentage), typeof(double), typeof(CoverFlowView), 0d);

        public CoverFlowView()
        {
        }

        /// <summary>
        /// The processor is ignored; in PanCardView it places and animates the cards.
        /// </summary>
        public CoverFlowView(IProcessor processor)
        {
        }

        /// <summary>Share of the width by which side cards are shifted toward the middle.</summary>
        public double PositionShiftPercentage { get => (double)GetValue(PositionShiftPercentageProperty); set => SetValue(PositionShiftPercentageProperty, value); }
    }
}

namespace PanCardView.Enums
{
    public enum UserInteractionStatus
    {
        Started,
        Running,
        Ended,
    }
}

namespace PanCardView.EventArgs
{
    using PanCardView.Enums;

    public class UserInteractedEventArgs : System.EventArgs
    {
        public UserInteractedEventArgs(UserInteractionStatus status)
        {
            Status = status;
        }

        public UserInteractionStatus Status { get; }
    }
}

namespace PanCardView.Processors
{
    /// <summary>Places the card views of a CardsView (nothing to place without a screen).</summary>
    public interface IProcessor
    {
    }
}
