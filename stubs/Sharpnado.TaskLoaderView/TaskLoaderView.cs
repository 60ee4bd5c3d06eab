// Stand-in for Sharpnado.TaskLoaderView's TaskLoaderView: shows its result, loading, empty or error
// view as its notifier's state says.
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Sharpnado.TaskLoaderView
{
    /// <summary>
    /// Keeps its four views in one Grid (so they stay in the tree with their bindings) and makes one
    /// visible: LoadingView while the notifier shows its loader, ErrorView on an error, EmptyView when
    /// the load ended empty, else ResultView (also the XAML content of the element).
    /// </summary>
    [ContentProperty(nameof(ResultView))]
    public class TaskLoaderView : ContentView
    {
        public static readonly BindableProperty TaskLoaderNotifierProperty = BindableProperty.Create(
            nameof(TaskLoaderNotifier), typeof(ITaskLoaderNotifier), typeof(TaskLoaderView), null,
            propertyChanged: (b, o, n) => ((TaskLoaderView)b).OnNotifierChanged((ITaskLoaderNotifier)o, (ITaskLoaderNotifier)n));

        public static readonly BindableProperty LoadingViewProperty = CreateViewProperty(nameof(LoadingView));
        public static readonly BindableProperty ErrorViewProperty = CreateViewProperty(nameof(ErrorView));
        public static readonly BindableProperty EmptyViewProperty = CreateViewProperty(nameof(EmptyView));
        public static readonly BindableProperty ResultViewProperty = CreateViewProperty(nameof(ResultView));

        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(
            nameof(RefreshCommand), typeof(ICommand), typeof(TaskLoaderView), null);

        public static readonly BindableProperty ReloadCommandProperty = BindableProperty.Create(
            nameof(ReloadCommand), typeof(ICommand), typeof(TaskLoaderView), null);

        public static readonly BindableProperty ShowRefresherProperty = BindableProperty.Create(
            nameof(ShowRefresher), typeof(bool), typeof(TaskLoaderView), false);

        private readonly Grid container = new Grid { RowSpacing = 0, ColumnSpacing = 0 };

        public TaskLoaderView()
        {
            Content = container;
        }

        public ITaskLoaderNotifier TaskLoaderNotifier
        {
            get => (ITaskLoaderNotifier)GetValue(TaskLoaderNotifierProperty);
            set => SetValue(TaskLoaderNotifierProperty, value);
        }

        public View LoadingView { get => (View)GetValue(LoadingViewProperty); set => SetValue(LoadingViewProperty, value); }

        public View ErrorView { get => (View)GetValue(ErrorViewProperty); set => SetValue(ErrorViewProperty, value); }

        public View EmptyView { get => (View)GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }

        public View ResultView { get => (View)GetValue(ResultViewProperty); set => SetValue(ResultViewProperty, value); }

        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }

        public ICommand ReloadCommand { get => (ICommand)GetValue(ReloadCommandProperty); set => SetValue(ReloadCommandProperty, value); }

        public bool ShowRefresher { get => (bool)GetValue(ShowRefresherProperty); set => SetValue(ShowRefresherProperty, value); }

        private static BindableProperty CreateViewProperty(string name) => BindableProperty.Create(
            name, typeof(View), typeof(TaskLoaderView), null,
            propertyChanged: (b, o, n) => ((TaskLoaderView)b).OnViewChanged((View)o, (View)n));

        private void OnViewChanged(View oldView, View newView)
        {
            if (oldView != null)
                container.Children.Remove(oldView);
            if (newView != null)
                container.Children.Add(newView);
            UpdateState();
        }

        private void OnNotifierChanged(ITaskLoaderNotifier oldNotifier, ITaskLoaderNotifier newNotifier)
        {
            if (oldNotifier != null)
                oldNotifier.PropertyChanged -= OnNotifierPropertyChanged;
            if (newNotifier != null)
                newNotifier.PropertyChanged += OnNotifierPropertyChanged;
            UpdateState();
        }

        /// <summary>The notifier may change on a worker thread; the views change on the main thread.</summary>
        private void OnNotifierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsInvokeRequired())
                Device.BeginInvokeOnMainThread(UpdateState);
            else
                UpdateState();
        }

        private static bool IsInvokeRequired()
        {
            try
            {
                return Device.IsInvokeRequired;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }

        private void UpdateState()
        {
            var notifier = TaskLoaderNotifier;
            View shown;
            if (notifier == null)
                shown = ResultView;
            else if (notifier.ShowLoader)
                shown = LoadingView;
            else if (notifier.ShowError)
                shown = ErrorView;
            else if (notifier.IsCompleted && notifier.ShowEmptyState)
                shown = EmptyView;
            else if (notifier.IsCompleted || notifier.ShowRefresher)
                shown = ResultView;
            else
                shown = null;

            // If the view for the current state was never set, this stub shows no view at all,
            // whereas Sharpnado's TaskLoaderView falls back to its own built-in loading and error
            // views.
            foreach (var view in new[] { LoadingView, ErrorView, EmptyView, ResultView })
            {
                if (view != null && view.IsVisible != (view == shown))
                    ((IElementController)view).SetValueFromRenderer(IsVisibleProperty, view == shown);
            }
        }
    }
}
