// Stand-in for Syncfusion.SfListView.XForms: the enums, event arguments, layouts and helpers that src/ names.
using System;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum Orientation { Vertical, Horizontal }
    public enum AutoFitMode { None, Height, DynamicHeight }
    public enum LoadMoreOption { None, Manual, Auto, AutoOnScroll }
    public enum ScrollToPosition { MakeVisible, Start }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) { ItemData = itemData; }
        public object ItemData { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
        public ListViewLoadedEventArgs(SfListView listView) { ListView = listView; }
        public SfListView ListView { get; }
    }

    /// <summary>Named by a using alias in src/; the stand-in raises no scroll event.</summary>
    public class ItemsViewScrolledEventArgs : EventArgs { }

    /// <summary>The spinner a load-more template shows while the list is busy.</summary>
    public class LoadMoreIndicator : ActivityIndicator { }

    /// <summary>How the list places its items; the list re-places them when a layout property changes.</summary>
    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView { get; set; }

        protected void Invalidate() => ListView?.ArrangeItems();

        internal virtual int Span => 1;
    }

    public class LinearLayout : LayoutBase { }

    public class GridLayout : LayoutBase
    {
        public static readonly BindableProperty SpanCountProperty =
            BindableProperty.Create(nameof(SpanCount), typeof(int), typeof(GridLayout), 1,
                propertyChanged: (b, o, n) => ((GridLayout)b).Invalidate());

        public int SpanCount { get => (int)GetValue(SpanCountProperty); set => SetValue(SpanCountProperty, value); }

        internal override int Span => Math.Max(1, SpanCount);

        /// <summary>Scrolls the list to the start of this row (a row holds Span items).</summary>
        public void ScrollToRowIndex(int rowIndex, bool disableAnimation)
        {
            ListView?.ScrollToIndex(rowIndex * Span, ScrollToPosition.Start, !disableAnimation);
        }
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class SfListViewHelper
    {
        /// <summary>The scroll view that holds the header, items and footer of the list.</summary>
        public static Layout GetScrollView(SfListView listView) => listView.ScrollView;
    }
}
