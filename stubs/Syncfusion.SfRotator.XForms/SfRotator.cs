// Stand-in for Syncfusion.SfRotator.XForms (SfRotator): a ContentView that shows the item of ItemsSource at
// SelectedIndex through ItemTemplate and keeps its dot/navigation settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum DotPlacement { Default, OutSide, None }
    public enum NavigationDirection { Horizontal, Vertical }
    public enum NavigationStripMode { Dots, Thumbnail }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable), null,
            (r, o, n) => r.OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = Create(nameof(ItemTemplate), typeof(DataTemplate), null, (r, o, n) => r.Reset());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfRotator), 0,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfRotator)b).ShowSelected());
        /// <summary>
        /// DotPlacement, NavigationDirection, NavigationStripMode and the three dot colors are only
        /// stored in this stub, which draws no dots, thumbnails or navigation strip; Syncfusion's
        /// rotator draws its strip from these settings.
        /// </summary>
        public static readonly BindableProperty DotPlacementProperty = Create(nameof(DotPlacement), typeof(DotPlacement), DotPlacement.Default);
        public static readonly BindableProperty NavigationDirectionProperty = Create(nameof(NavigationDirection), typeof(NavigationDirection), NavigationDirection.Horizontal);
        public static readonly BindableProperty NavigationStripModeProperty = Create(nameof(NavigationStripMode), typeof(NavigationStripMode), NavigationStripMode.Dots);
        /// <summary>
        /// With no timer in this stub, NavigationDelay is read nowhere, while Syncfusion's rotator
        /// waits this delay between auto-play moves.
        /// </summary>
        public static readonly BindableProperty NavigationDelayProperty = Create(nameof(NavigationDelay), typeof(int), 2000);
        public static readonly BindableProperty EnableAutoPlayProperty = Create(nameof(EnableAutoPlay), typeof(bool), false);
        public static readonly BindableProperty EnableLoopingProperty = Create(nameof(EnableLooping), typeof(bool), true);
        /// <summary>
        /// This stub handles no touch, so EnableSwiping changes nothing and items move only through
        /// SelectedIndex, Next or Previous, while Syncfusion's rotator follows the user's swipes
        /// when this is true.
        /// </summary>
        public static readonly BindableProperty EnableSwipingProperty = Create(nameof(EnableSwiping), typeof(bool), true);
        public static readonly BindableProperty SelectedDotColorProperty = Create(nameof(SelectedDotColor), typeof(Color), Color.Default);
        public static readonly BindableProperty UnselectedDotColorProperty = Create(nameof(UnselectedDotColor), typeof(Color), Color.Default);
        public static readonly BindableProperty DotsBorderColorProperty = Create(nameof(DotsBorderColor), typeof(Color), Color.Default);

        private static BindableProperty Create(string name, Type type, object defaultValue, Action<SfRotator, object, object> changed = null)
        {
            return BindableProperty.Create(name, type, typeof(SfRotator), defaultValue,
                propertyChanged: changed == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => changed((SfRotator)b, o, n)));
        }

        private readonly Dictionary<object, View> views = new Dictionary<object, View>();
        private INotifyCollectionChanged observed;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public DotPlacement DotPlacement { get => (DotPlacement)GetValue(DotPlacementProperty); set => SetValue(DotPlacementProperty, value); }
        public NavigationDirection NavigationDirection { get => (NavigationDirection)GetValue(NavigationDirectionProperty); set => SetValue(NavigationDirectionProperty, value); }
        public NavigationStripMode NavigationStripMode { get => (NavigationStripMode)GetValue(NavigationStripModeProperty); set => SetValue(NavigationStripModeProperty, value); }
        public int NavigationDelay { get => (int)GetValue(NavigationDelayProperty); set => SetValue(NavigationDelayProperty, value); }
        /// <summary>Kept only: the stand-in moves on when SelectedIndex is set (or Next/Previous), never by a timer.</summary>
        public bool EnableAutoPlay { get => (bool)GetValue(EnableAutoPlayProperty); set => SetValue(EnableAutoPlayProperty, value); }
        public bool EnableLooping { get => (bool)GetValue(EnableLoopingProperty); set => SetValue(EnableLoopingProperty, value); }
        public bool EnableSwiping { get => (bool)GetValue(EnableSwipingProperty); set => SetValue(EnableSwipingProperty, value); }
        public Color SelectedDotColor { get => (Color)GetValue(SelectedDotColorProperty); set => SetValue(SelectedDotColorProperty, value); }
        public Color UnselectedDotColor { get => (Color)GetValue(UnselectedDotColorProperty); set => SetValue(UnselectedDotColorProperty, value); }
        public Color DotsBorderColor { get => (Color)GetValue(DotsBorderColorProperty); set => SetValue(DotsBorderColorProperty, value); }

        private object[] Items => ItemsSource?.Cast<object>().ToArray() ?? new object[0];

        /// <summary>What a swipe forward does: the next item (wrapping when EnableLooping).</summary>
        public void Next() => Move(1);

        /// <summary>What a swipe back does: the previous item (wrapping when EnableLooping).</summary>
        public void Previous() => Move(-1);

        private void Move(int step)
        {
            int count = Items.Length;
            if (count == 0)
                return;
            int index = SelectedIndex + step;
            if (index < 0 || index >= count)
            {
                if (!EnableLooping)
                    return;
                index = (index + count) % count;
            }
            SelectedIndex = index;
        }

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (observed != null)
                observed.CollectionChanged -= OnCollectionChanged;
            observed = newSource as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnCollectionChanged;
            Reset();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Dispatcher != null && Dispatcher.IsInvokeRequired)
                Dispatcher.BeginInvokeOnMainThread(ShowSelected);
            else
                ShowSelected();
        }

        private void Reset()
        {
            views.Clear();
            ShowSelected();
        }

        private void ShowSelected()
        {
            var items = Items;
            int index = SelectedIndex;
            if (index < 0 || index >= items.Length || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var item = items[index];
            if (item == null || !views.TryGetValue(item, out var view))
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template?.CreateContent();
                view = content is ViewCell cell ? cell.View : content as View;
                if (view != null)
                    view.BindingContext = item;
                if (item != null)
                    views[item] = view;
            }
            Content = view;
        }
    }
}
