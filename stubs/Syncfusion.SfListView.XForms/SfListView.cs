// Stand-in for Syncfusion.SfListView.XForms (Syncfusion.ListView.XForms.SfListView): a ContentView whose scroll view
// holds the header, one view per item of ItemsSource made through ItemTemplate (placed by its LayoutManager), the
// footer and the load-more view; it follows collection changes, raises ItemTapped and SelectionChanged, runs LoadMoreCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// This stub makes and keeps one view for every item in ItemsSource, and it rebuilds all of
    /// them on a reset. The library's SfListView builds views only for the items in sight and
    /// reuses them as the list scrolls, so here a long list costs one live view per item.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable), null,
            (l, o, n) => l.OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = Create(nameof(ItemTemplate), typeof(DataTemplate), null, (l, o, n) => l.ResetItems());
        public static readonly BindableProperty HeaderTemplateProperty = Create(nameof(HeaderTemplate), typeof(DataTemplate), null,
            (l, o, n) => l.Replace(ref l.headerView, (DataTemplate)n, 0));
        public static readonly BindableProperty FooterTemplateProperty = Create(nameof(FooterTemplate), typeof(DataTemplate), null,
            (l, o, n) => l.Replace(ref l.footerView, (DataTemplate)n, l.body.Children.IndexOf(l.itemsGrid) + 1));
        public static readonly BindableProperty LoadMoreTemplateProperty = Create(nameof(LoadMoreTemplate), typeof(DataTemplate), null, (l, o, n) => l.ShowLoadMore());
        public static readonly BindableProperty RightSwipeTemplateProperty = Create(nameof(RightSwipeTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty LayoutManagerProperty = Create(nameof(LayoutManager), typeof(LayoutBase), null,
            (l, o, n) => l.OnLayoutManagerChanged((LayoutBase)o, (LayoutBase)n), _ => new LinearLayout());
        public static readonly BindableProperty OrientationProperty = Create(nameof(Orientation), typeof(Orientation), Orientation.Vertical,
            (l, o, n) => l.OnOrientationChanged());
        public static readonly BindableProperty ItemSpacingProperty = Create(nameof(ItemSpacing), typeof(Thickness), default(Thickness),
            (l, o, n) => l.ArrangeItems());
        /// <summary>
        /// ItemSize and AutoFitMode are only stored in this stub. ArrangeItems gives every line an
        /// Auto size, so each item takes the height (or width, when horizontal) that its view asks
        /// for. In the library's SfListView, AutoFitMode None keeps each item at ItemSize.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty = Create(nameof(ItemSize), typeof(double), 40d);
        public static readonly BindableProperty AutoFitModeProperty = Create(nameof(AutoFitMode), typeof(AutoFitMode), AutoFitMode.None);
        public static readonly BindableProperty IsScrollBarVisibleProperty = Create(nameof(IsScrollBarVisible), typeof(bool), true,
            (l, o, n) => l.scrollView.VerticalScrollBarVisibility = l.scrollView.HorizontalScrollBarVisibility = (bool)n ? ScrollBarVisibility.Default : ScrollBarVisibility.Never);
        /// <summary>
        /// IsScrollingEnabled is only stored here, and the inner ScrollView still scrolls when it
        /// is false. The library's SfListView stops the user's scrolling when it is false.
        /// </summary>
        public static readonly BindableProperty IsScrollingEnabledProperty = Create(nameof(IsScrollingEnabled), typeof(bool), true);
        /// <summary>
        /// No swipe gesture is attached in this stub, so a swipe view opens only through a call to
        /// SwipeItem. SwipeOffset is kept but unused, since the view is laid over the whole item.
        /// In the library, the user's swipe reveals the template over a width of SwipeOffset.
        /// </summary>
        public static readonly BindableProperty AllowSwipingProperty = Create(nameof(AllowSwiping), typeof(bool), false);
        public static readonly BindableProperty SwipeOffsetProperty = Create(nameof(SwipeOffset), typeof(double), 0d);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView),
            null, BindingMode.TwoWay);
        /// <summary>
        /// IsBusy here only keeps OnScrolled from asking for more items and shows nothing. The
        /// library's SfListView shows a busy indicator in the load-more area while it is true.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = Create(nameof(IsBusy), typeof(bool), false);
        public static readonly BindableProperty LoadMoreOptionProperty = Create(nameof(LoadMoreOption), typeof(LoadMoreOption), LoadMoreOption.None,
            (l, o, n) => { if (((LoadMoreOption)o == LoadMoreOption.None) != ((LoadMoreOption)n == LoadMoreOption.None)) l.ShowLoadMore(); });
        public static readonly BindableProperty LoadMoreCommandProperty = Create(nameof(LoadMoreCommand), typeof(ICommand), null);
        public static readonly BindableProperty LoadMoreCommandParameterProperty = Create(nameof(LoadMoreCommandParameter), typeof(object), null);

        private static BindableProperty Create(string name, Type type, object defaultValue,
            Action<SfListView, object, object> changed = null, Func<SfListView, object> creator = null)
        {
            return BindableProperty.Create(name, type, typeof(SfListView), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfListView)b, o, n)),
                defaultValueCreator: creator == null ? null : (BindableProperty.CreateDefaultValueDelegate)(b => creator((SfListView)b)));
        }

        private readonly ScrollView scrollView;
        private readonly StackLayout body;
        private readonly Grid itemsGrid;
        private readonly List<ListViewItem> itemViews = new List<ListViewItem>();
        private View headerView, footerView, loadMoreView;
        private INotifyCollectionChanged observed;
        private bool loadQueued;

        public SfListView()
        {
            itemsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            body = new StackLayout { Spacing = 0, Children = { itemsGrid } };
            scrollView = new ScrollView { Content = body };
            scrollView.Scrolled += OnScrolled;
            Content = scrollView;
            LayoutManager.ListView = this;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public DataTemplate LoadMoreTemplate { get => (DataTemplate)GetValue(LoadMoreTemplateProperty); set => SetValue(LoadMoreTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public LayoutBase LayoutManager { get => (LayoutBase)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
        public bool IsScrollingEnabled { get => (bool)GetValue(IsScrollingEnabledProperty); set => SetValue(IsScrollingEnabledProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public double SwipeOffset { get => (double)GetValue(SwipeOffsetProperty); set => SetValue(SwipeOffsetProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }

        /// <summary>The scroll view that holds the header, items, footer and load-more view.</summary>
        internal ScrollView ScrollView => scrollView;

        /// <summary>
        /// No tap gesture is attached to the item views in this stub, so ItemTapped and
        /// SelectionChanged come only from TapItem. In the library's SfListView, a user's tap on an
        /// item raises them.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        /// <summary>
        /// What a tap on an item does: raises ItemTapped, then, when the item is not the selected one already,
        /// selects it (SelectedItem) and raises SelectionChanged.
        /// </summary>
        public void TapItem(object itemData)
        {
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(itemData));
            if (Equals(SelectedItem, itemData))
                return;
            SelectedItem = itemData;
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
        }

        /// <summary>What reaching the end of the list does: runs LoadMoreCommand with LoadMoreCommandParameter when it can.</summary>
        public void LoadMore()
        {
            var command = LoadMoreCommand;
            if (command != null && command.CanExecute(LoadMoreCommandParameter))
                command.Execute(LoadMoreCommandParameter);
        }

        /// <summary>What a swipe on an item does: shows RightSwipeTemplate's view over the item's view.</summary>
        public View SwipeItem(object itemData)
        {
            var template = RightSwipeTemplate;
            var holder = itemViews.FirstOrDefault(v => Equals(v.ItemData, itemData));
            if (!AllowSwiping || template == null || holder == null)
                return null;
            var view = CreateView(template, itemData);
            holder.ShowSwipeView(view);
            return view;
        }

        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
            var holder = itemViews.FirstOrDefault(v => Equals(v.ItemData, item));
            if (holder != null)
                scrollView.ScrollToAsync(holder, ToForms(position), animated);
        }

        internal void ScrollToIndex(int index, ScrollToPosition position, bool animated)
        {
            if (index >= 0 && index < itemViews.Count)
                scrollView.ScrollToAsync(itemViews[index], ToForms(position), animated);
        }

        private static Xamarin.Forms.ScrollToPosition ToForms(ScrollToPosition position) =>
            position == ScrollToPosition.Start ? Xamarin.Forms.ScrollToPosition.Start : Xamarin.Forms.ScrollToPosition.MakeVisible;

        /// <summary>
        /// Loaded is raised once, after the list first enters a tree: queued on the main thread, so handlers that the
        /// page adds right after building itself get it too.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && !loadQueued)
            {
                loadQueued = true;
                Device.BeginInvokeOnMainThread(() => Loaded?.Invoke(this, new ListViewLoadedEventArgs(this)));
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if (LoadMoreOption != LoadMoreOption.Auto && LoadMoreOption != LoadMoreOption.AutoOnScroll || IsBusy)
                return;
            bool atEnd = Orientation == Orientation.Horizontal
                ? e.ScrollX + scrollView.Width >= scrollView.ContentSize.Width - 1
                : e.ScrollY + scrollView.Height >= scrollView.ContentSize.Height - 1;
            if (atEnd)
                LoadMore();
        }

        private void OnOrientationChanged()
        {
            var horizontal = Orientation == Orientation.Horizontal;
            scrollView.Orientation = horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            body.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            ArrangeItems();
        }

        private void OnLayoutManagerChanged(LayoutBase oldLayout, LayoutBase newLayout)
        {
            if (oldLayout != null)
                oldLayout.ListView = null;
            if (newLayout != null)
            {
                newLayout.ListView = this;
                SetInheritedBindingContext(newLayout, BindingContext);
            }
            ArrangeItems();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (LayoutManager != null)
                SetInheritedBindingContext(LayoutManager, BindingContext);
        }

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (observed != null)
                observed.CollectionChanged -= OnCollectionChanged;
            observed = newSource as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnCollectionChanged;
            ResetItems();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Dispatcher != null && Dispatcher.IsInvokeRequired)
            {
                Dispatcher.BeginInvokeOnMainThread(() => OnCollectionChanged(sender, e));
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0 && e.NewStartingIndex <= itemViews.Count:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        InsertItem(e.NewStartingIndex + i, e.NewItems[i]);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= itemViews.Count:
                    for (int i = 0; i < e.OldItems.Count; i++)
                        RemoveItemAt(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0 && e.NewStartingIndex + e.NewItems.Count <= itemViews.Count:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        RemoveItemAt(e.NewStartingIndex + i);
                        InsertItem(e.NewStartingIndex + i, e.NewItems[i]);
                    }
                    break;
                case NotifyCollectionChangedAction.Move when e.OldItems.Count == 1 && e.OldStartingIndex >= 0 && e.OldStartingIndex < itemViews.Count
                        && e.NewStartingIndex >= 0 && e.NewStartingIndex < itemViews.Count:
                    var moved = itemViews[e.OldStartingIndex];
                    itemViews.RemoveAt(e.OldStartingIndex);
                    itemViews.Insert(e.NewStartingIndex, moved);
                    break;
                default:
                    ResetItems();
                    return;
            }
            ArrangeItems();
        }

        private void ResetItems()
        {
            foreach (var view in itemViews)
                itemsGrid.Children.Remove(view);
            itemViews.Clear();
            var source = ItemsSource;
            if (source != null)
            {
                foreach (var item in source.Cast<object>().ToList())
                    InsertItem(itemViews.Count, item);
            }
            ArrangeItems();
        }

        private void InsertItem(int index, object item)
        {
            var holder = new ListViewItem(item, CreateView(ItemTemplate, item));
            itemViews.Insert(index, holder);
            itemsGrid.Children.Add(holder);
        }

        private void RemoveItemAt(int index)
        {
            var holder = itemViews[index];
            itemViews.RemoveAt(index);
            itemsGrid.Children.Remove(holder);
            if (Equals(SelectedItem, holder.ItemData) && !(ItemsSource?.Cast<object>().Contains(holder.ItemData) ?? false))
                SelectedItem = null;
        }

        /// <summary>Makes a view from a template (a selector picks one for the item); a ViewCell gives its View.</summary>
        private View CreateView(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template?.CreateContent();
            if (content is ViewCell cell)
                return cell.View;
            return content as View;
        }

        /// <summary>Puts each item view in its row and column: SpanCount columns (rows when horizontal).</summary>
        internal void ArrangeItems()
        {
            int span = LayoutManager?.Span ?? 1;
            bool horizontal = Orientation == Orientation.Horizontal;
            int lines = (itemViews.Count + span - 1) / span;
            itemsGrid.RowDefinitions.Clear();
            itemsGrid.ColumnDefinitions.Clear();
            for (int i = 0; i < span; i++)
            {
                if (horizontal) itemsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                else itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            for (int i = 0; i < lines; i++)
            {
                if (horizontal) itemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                else itemsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int i = 0; i < itemViews.Count; i++)
            {
                var holder = itemViews[i];
                holder.Padding = ItemSpacing;
                Grid.SetRow(holder, horizontal ? i % span : i / span);
                Grid.SetColumn(holder, horizontal ? i / span : i % span);
            }
        }

        /// <summary>The load-more view goes last, after the footer, while LoadMoreOption is not None.</summary>
        private void ShowLoadMore()
        {
            Replace(ref loadMoreView, LoadMoreOption == LoadMoreOption.None ? null : LoadMoreTemplate, int.MaxValue);
        }

        /// <summary>Puts the template's view at index of the body (header, items, footer, load-more), in place of the old one.</summary>
        private void Replace(ref View view, DataTemplate template, int index)
        {
            if (view != null)
                body.Children.Remove(view);
            view = null;
            if (template == null)
                return;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(BindingContext, this);
            var content = template.CreateContent();
            view = content is ViewCell cell ? cell.View : content as View;
            if (view != null)
                body.Children.Insert(Math.Min(index, body.Children.Count), view);
        }
    }
}

namespace Syncfusion.SfListView.XForms
{
    /// <summary>Holds one item's view, with the item as its BindingContext, and an open swipe view over it.</summary>
    public class ListViewItem : Grid
    {
        private View swipeView;

        public ListViewItem(object itemData, View view)
        {
            ItemData = itemData;
            BindingContext = itemData;
            View = view;
            if (view != null)
                Children.Add(view);
        }

        public object ItemData { get; }

        public View View { get; }

        internal void ShowSwipeView(View view)
        {
            if (swipeView != null)
                Children.Remove(swipeView);
            swipeView = view;
            if (view != null)
                Children.Add(view);
        }
    }
}
