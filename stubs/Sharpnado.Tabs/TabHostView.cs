// Stand-in for Sharpnado.Tabs' TabHostView: a row of TabItems; a tap on one selects it.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Sharpnado.Tabs
{
    public class SelectedPositionChangedEventArgs : EventArgs
    {
        public SelectedPositionChangedEventArgs(int selectedPosition) => SelectedPosition = selectedPosition;

        public int SelectedPosition { get; }
    }

    /// <summary>
    /// Shows its Tabs side by side in a Grid; SelectedIndex marks one of them selected. A tap on a
    /// tab sets SelectedIndex, which raises SelectedTabIndexChanged.
    /// </summary>
    public class TabHostView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(TabHostView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((TabHostView)b).OnSelectedIndexChanged((int)n));

        public static readonly BindableProperty TabsProperty = BindableProperty.Create(
            nameof(Tabs), typeof(ObservableCollection<TabItem>), typeof(TabHostView), null,
            propertyChanged: (b, o, n) => ((TabHostView)b).OnTabsChanged((ObservableCollection<TabItem>)o, (ObservableCollection<TabItem>)n),
            defaultValueCreator: b => ((TabHostView)b).CreateTabs());

        private readonly Grid grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };

        public TabHostView()
        {
            Content = grid;
            OnTabsChanged(null, Tabs);
        }

        public event EventHandler<SelectedPositionChangedEventArgs> SelectedTabIndexChanged;

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public ObservableCollection<TabItem> Tabs
        {
            get => (ObservableCollection<TabItem>)GetValue(TabsProperty);
            set => SetValue(TabsProperty, value);
        }

        private ObservableCollection<TabItem> CreateTabs()
        {
            var tabs = new ObservableCollection<TabItem>();
            tabs.CollectionChanged += OnTabsCollectionChanged;
            return tabs;
        }

        private void OnTabsChanged(ObservableCollection<TabItem> oldTabs, ObservableCollection<TabItem> newTabs)
        {
            if (grid == null)
                return;
            if (oldTabs != null)
                oldTabs.CollectionChanged -= OnTabsCollectionChanged;
            if (newTabs != null)
            {
                newTabs.CollectionChanged -= OnTabsCollectionChanged;
                newTabs.CollectionChanged += OnTabsCollectionChanged;
            }
            Rebuild();
        }

        private void OnTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            if (grid == null)
                return;
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            var tabs = Tabs;
            if (tabs == null)
                return;
            for (int i = 0; i < tabs.Count; i++)
            {
                var tab = tabs[i];
                // Every tab gets an equal star column in this stub, whereas Sharpnado's
                // TabHostView also has a scrollable TabType in which tabs keep their own widths.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (!HasTapOf(tab))
                {
                    var tap = new TapGestureRecognizer { ClassId = nameof(TabHostView) };
                    tap.Tapped += OnTabTapped;
                    tab.GestureRecognizers.Add(tap);
                }
                grid.Children.Add(tab, i, 0);
            }
            UpdateTabs();
        }

        private bool HasTapOf(TabItem tab)
        {
            foreach (var recognizer in tab.GestureRecognizers)
                if (recognizer is TapGestureRecognizer tap && tap.ClassId == nameof(TabHostView))
                    return true;
            return false;
        }

        /// <summary>
        /// Any tapped tab becomes selected in this stub, whereas Sharpnado's TabItem has
        /// IsSelectable, and a tap on a tab with it set to false leaves the selection as it is.
        /// </summary>
        private void OnTabTapped(object sender, EventArgs e)
        {
            var index = Tabs?.IndexOf(sender as TabItem) ?? -1;
            if (index >= 0)
                SelectedIndex = index;
        }

        private void OnSelectedIndexChanged(int index)
        {
            UpdateTabs();
            SelectedTabIndexChanged?.Invoke(this, new SelectedPositionChangedEventArgs(index));
        }

        private void UpdateTabs()
        {
            var tabs = Tabs;
            if (tabs == null)
                return;
            for (int i = 0; i < tabs.Count; i++)
                tabs[i].IsSelected = i == SelectedIndex;
        }
    }
}
