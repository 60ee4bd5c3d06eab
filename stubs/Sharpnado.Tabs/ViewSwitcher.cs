// Stand-in for Sharpnado.Tabs' ViewSwitcher: a Grid that keeps all its children and shows only the one at SelectedIndex.
using Xamarin.Forms;

namespace Sharpnado.Tabs
{
    /// <summary>
    /// Children share one cell; the child at SelectedIndex is visible and every other one hidden,
    /// also when a child's own IsVisible binding shows it. Visibility is set as a renderer would, so
    /// those bindings stay (and can hide the selected child).
    /// A LazyView child builds its view when it is selected while the switcher is shown.
    /// </summary>
    public class ViewSwitcher : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(ViewSwitcher), 0, BindingMode.OneWay,
            propertyChanged: (b, o, n) => ((ViewSwitcher)b).UpdateChildren());

        public static readonly BindableProperty AnimateProperty = BindableProperty.Create(
            nameof(Animate), typeof(bool), typeof(ViewSwitcher), false);

        public ViewSwitcher()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public bool Animate
        {
            get => (bool)GetValue(AnimateProperty);
            set => SetValue(AnimateProperty, value);
        }

        /// <summary>The child shown now, or null when SelectedIndex points at no child.</summary>
        private View SelectedView => SelectedIndex >= 0 && SelectedIndex < Children.Count ? Children[SelectedIndex] : null;

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            child.PropertyChanged += OnChildPropertyChanged;
            UpdateChildren();
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            child.PropertyChanged -= OnChildPropertyChanged;
            UpdateChildren();
        }

        /// <summary>A child that is not selected and gets shown (e.g. by its own binding) is hidden again.</summary>
        private void OnChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName && sender is View child && child.IsVisible && Children.IndexOf(child) != SelectedIndex)
                ((IElementController)child).SetValueFromRenderer(IsVisibleProperty, false);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            LoadSelected();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsVisibleProperty.PropertyName && IsVisible)
                LoadSelected();
        }

        private void UpdateChildren()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];
                bool selected = i == SelectedIndex;
                if (child.IsVisible != selected)
                    ((IElementController)child).SetValueFromRenderer(IsVisibleProperty, selected);
            }
            LoadSelected();
        }

        /// <summary>
        /// Builds the selected LazyView when this switcher is shown: it and all its parents visible.
        /// While the tree is still being built (not yet under a Page), the check waits for the main
        /// loop, so a nested switcher that its parent switcher hides builds nothing.
        /// </summary>
        private void LoadSelected()
        {
            if (!(SelectedView is ILazyView lazy) || lazy.IsLoaded)
                return;
            if (!IsUnderPage() && CanPostToMainThread())
            {
                if (!loadPosted)
                {
                    loadPosted = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        loadPosted = false;
                        if (IsShown() && SelectedView is ILazyView posted)
                            posted.LoadView();
                    });
                }
                return;
            }
            if (IsShown())
                lazy.LoadView();
        }

        private bool loadPosted;

        private bool IsShown()
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                    return false;
            }
            return true;
        }

        private bool IsUnderPage()
        {
            for (Element element = Parent; element != null; element = element.Parent)
            {
                if (element is Page)
                    return true;
            }
            return false;
        }

        private static bool CanPostToMainThread()
        {
            try
            {
                return Device.PlatformServices != null;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }
    }
}
