// Stand-in for Sharpnado.Tabs' LazyView<T>: a ContentView that builds its T the first time it is shown.
using Xamarin.Forms;

namespace Sharpnado.Tabs
{
    public interface ILazyView
    {
        bool IsLoaded { get; }

        void LoadView();
    }

    /// <summary>
    /// Holds no content until it is shown: selected by its shown ViewSwitcher, made visible in another
    /// parent, or asked for its Content. Then it builds a T with new T() and makes it its content,
    /// where it gets this view's BindingContext as any content does.
    /// </summary>
    public class LazyView<TView> : ContentView, ILazyView
        where TView : View, new()
    {
        public static readonly BindableProperty AnimateProperty = BindableProperty.Create(
            nameof(Animate), typeof(bool), typeof(LazyView<TView>), false);

        public static readonly BindableProperty UseActivityIndicatorProperty = BindableProperty.Create(
            nameof(UseActivityIndicator), typeof(bool), typeof(LazyView<TView>), false);

        public bool Animate
        {
            get => (bool)GetValue(AnimateProperty);
            set => SetValue(AnimateProperty, value);
        }

        public bool UseActivityIndicator
        {
            get => (bool)GetValue(UseActivityIndicatorProperty);
            set => SetValue(UseActivityIndicatorProperty, value);
        }

        public bool IsLoaded { get; private set; }

        /// <summary>The built view; asking for it builds it.</summary>
        public new View Content
        {
            get
            {
                LoadView();
                return base.Content;
            }
        }

        public void LoadView()
        {
            if (IsLoaded)
                return;
            IsLoaded = true;
            base.Content = new TView();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && !(Parent is ViewSwitcher) && IsVisible)
                LoadView();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsVisibleProperty.PropertyName && IsVisible && Parent != null && !(Parent is ViewSwitcher))
                LoadView();
        }
    }
}
